using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2COrganizationList
    {
        private string msg;
        

        public MsgS2COrganizationList(string msg, OrganizationDataManager _organizationManager)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
