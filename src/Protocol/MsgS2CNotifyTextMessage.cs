using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CNotifyTextMessage
    {
        private string msg;
        public MessageInfo message;

        public MsgS2CNotifyTextMessage(string msg, string userName)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
