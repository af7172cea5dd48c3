using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CCreateChatRoom
    {
        private string msg;
        public string ci; public int crt;

        public MsgS2CCreateChatRoom(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
