/*
 * Flat profile record for one user, covering name, nickname, rank, department, phone numbers,
 * status text, and picture address and update date as strings.
 */
namespace GALSATOR.ET.UM.UM001.Data
{
    public class UserProfileData
    {
        public string userName { get; set; }
        public string nickName { get; set; }
        public string rank { get; set; }
        public string rooName { get; set; }
        public string deptName { get; set; }
        public string phoneNum { get; set; }
        public string corpPhone { get; set; }
        public string corpMobile { get; set; }
        public string statusMsg { get; set; }
        /// <summary>
        /// autoReply, presence and online are plain integers, and this class gives their values no
        /// fixed meaning.
        /// </summary>
        public int autoReply { get; set; }
        public string picturlUrl { get; set; }
        public string pictureUpdateDate { get; set; }
        public int presence { get; set; }
        public int online { get; set; }
    }
}
