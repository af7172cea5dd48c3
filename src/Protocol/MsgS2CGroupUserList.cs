using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CGroupUserList
    {
        private string msg;
        public void processHttp() { }

        public MsgS2CGroupUserList(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
