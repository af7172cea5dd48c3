/*
 * Holds one shared object with the current user id, the selected org id and a target form, so
 * separate parts of the program read and write common values.
 */
using GALSATOR.ET.UM.UM001;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001.Data
{
    public class ShareDataManager
    {
        private static ShareDataManager instance = null;

        public string myUserId { get; set; }
        public string selectedOrgId { get; set; }
        public Form mTargetForm { get; set; }

        /// <summary>
        /// The first call creates the instance, and later calls return that same object.
        /// </summary>
        public static ShareDataManager getInstance()
        {
            if (instance == null)
            {
                instance = new ShareDataManager();
            }

            return instance;
        }
    }
}
