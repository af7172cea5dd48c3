using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CSafList
    {
        private string msg;
        public string ci; public int cnt;

        public MsgS2CSafList(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
