using GALSATOR.ET.UM.UM001.Data;
using System.Drawing;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// One participant of a chat window: id, name, presence index into UtilConst.StatusImage,
    /// photo and the organization row it came from.
    /// </summary>
    public class MyListuserType
    {
        public string _myID;
        public string _myName;
        public int _status;
        public Image _myPhoto;
        public string _myPhotoUrl;
        public OrganizationData OrgData;
    }
}
