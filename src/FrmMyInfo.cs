using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    public class FrmMyInfo : Form
    {
        public UserProfileData data;
        public string chDeptCd, chStatusMsg;
        public int chAutoReply;
        public void setUserInfo(UserProfileData data) { }
        public void updateProfile() { }
        public void resultCreateChatRoom(string ci) { }
    }
}
