using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CLogin
    {
        private string msg;
        public int rst; public string username;

        public MsgS2CLogin(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
