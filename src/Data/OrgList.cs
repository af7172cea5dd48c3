/*
 * Holds one row of organization listing data: a department code, a user, a display order, usage
 * flags and an update date.
 */
namespace GALSATOR.ET.UM.UM001.Data
{
    public class OrgList
    {
        public string deptCd { set; get; }
        public string userName { set; get; }
        public int displayOrder { set; get; }

        public string rooName { set; get; }
        public int useYn { set; get; }
        public string updateDate { set; get; }

        public int mammYn { set; get; }
        public string rooCd { set; get; }
    }
}
