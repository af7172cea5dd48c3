using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CNotifyCheckedMessage
    {
        private string msg;
        public string ci, cmi, to; public int ur;

        public MsgS2CNotifyCheckedMessage(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
