using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    public class FrmMylist : Form
    {
        public UpdateUserListCallback updateUserList;
        public void addMyList() { }
        public void deleteGroup(long gid, int rst) { }
        public void resultCreateChatRoom(string ci) { }
    }
}
