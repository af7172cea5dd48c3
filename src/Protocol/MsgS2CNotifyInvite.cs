using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CNotifyInvite
    {
        private string msg;
        public string ci, apl, pl;

        public MsgS2CNotifyInvite(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
