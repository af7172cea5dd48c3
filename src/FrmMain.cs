using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    public class FrmMain : Form
    {
        public string _LoginUserID;
        public int _Presence = 1;
        public bool _away;
        public void newMessage(int total, int ccnt, int scnt) { }
        public int getCommMsgCount() { return 0; }
        public void setMyStatus(int presence) { }
        public void logout() { }
    }
}
