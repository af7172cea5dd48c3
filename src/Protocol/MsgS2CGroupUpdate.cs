using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CGroupUpdate
    {
        private string msg;
        public int rst;

        public MsgS2CGroupUpdate(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
