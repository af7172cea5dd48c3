using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    public class FrmCubby : Form
    {
        public void notifyMessage(MessageInfo msg) { }
        public void setImportant_yn(bool important, string smi) { }
        public void deleteMessage(string smi) { }
        public void readUserView(List<ReadRecipientData> list) { }
        public void resultCreateChatRoom(string ci) { }
    }
}
