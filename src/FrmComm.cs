using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    public class FrmComm : Form
    {
        public void resultChatRoomList(List<ChatRoomData> list) { }
        public void addChatRoomList(ChatRoomData room) { }
        public void updateList(string ci, bool read) { }
        public void updateList(string ci, string text, long time, bool flash, bool focus, bool mine) { }
        public void notifyMessage(MessageInfo msg) { }
        public void inviteUser(string ci, string pl) { }
        public void leaveRoom(string ci) { }
        public void leaveUser(string ci, string unm) { }
        public void resultNameChange() { }
        public int getnewMessageCount() { return 0; }
        public int getresetUnreadCnt(string ci) { return 0; }
        public void reSortCommList(string ci) { }
    }
}
