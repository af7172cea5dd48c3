using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CNotifyGroupUserUpdate
    {
        private string msg;
        

        public MsgS2CNotifyGroupUserUpdate(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
