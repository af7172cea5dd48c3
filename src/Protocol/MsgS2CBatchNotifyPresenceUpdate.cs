using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CBatchNotifyPresenceUpdate
    {
        private string msg;
        public List<MyListData> psList;

        public MsgS2CBatchNotifyPresenceUpdate(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
