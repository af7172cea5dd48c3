using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CGroupAdd
    {
        private string msg;
        public int rst; public long getGroupId() { return 0; }

        public MsgS2CGroupAdd(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
