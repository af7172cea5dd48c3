using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    public class Login : Form
    {
        public void loginResult(int kmxErrorCode) { }
        public void loginDataResult() { }
    }
}
