using System;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001
{
    static class Program
    {
        /// <summary>
        /// The start: the Login form creates the one CoreManager and opens the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Login());
        }
    }
}
