using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CAllPresence
    {
        private string msg;
        

        public MsgS2CAllPresence(string msg, OrganizationDataManager _organizationManager)
        {
            this.msg = msg;
        }

        public int process(string userName)
        {
            return 0;
        }
    }
}
