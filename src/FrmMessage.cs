using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    // SKELETON
    public class FrmMessage : Form
    {
        public Form frm;
        public FrmMessage(string title, string description, string mode) { }
        public FrmMessage(string title, string description, string mode, string okStr, string cancelStr) { }
        public FrmMessage(string title, string titleSub, string description, string mode, string okStr, string cancelStr) { }
        public void setTextContents(string text) { }
    }
}
