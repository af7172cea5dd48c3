using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CChatRoomList
    {
        private string msg;
        

        public MsgS2CChatRoomList(string msg, string userName, OrganizationDataManager _organizationManager, ChatRoomDataManager _chatRoomDataManager)
        {
            this.msg = msg;
        }

        public bool process()
        {
            return false;
        }
    }
}
