using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CUserProfileUpdate
    {
        private string msg;
        

        public MsgS2CUserProfileUpdate(string msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            return false;
        }
    }
}
