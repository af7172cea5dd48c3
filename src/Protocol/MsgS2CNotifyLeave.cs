using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CNotifyLeave
    {
        private string msg;
        public string ci, unm;

        public MsgS2CNotifyLeave(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
