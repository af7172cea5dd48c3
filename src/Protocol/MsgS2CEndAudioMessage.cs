using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CEndAudioMessage
    {
        private string msg;
        public MessageInfo message;

        public MsgS2CEndAudioMessage(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
