using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CNotifyPresenceUpdate
    {
        private string msg;
        public string cu; public int ps, ol;

        public MsgS2CNotifyPresenceUpdate(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
