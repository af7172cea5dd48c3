/*
 * Holds a department or a person from the organization data in one shape, with department fields
 * and user fields side by side. Two methods turn the stored presence and online codes into a
 * single index.
 */
namespace GALSATOR.ET.UM.UM001.Data
{
    public class OrganizationData
    {
        public string deptCd { set; get; }
        public string deptName { set; get; }
        public string parentDeptCd { set; get; }
        public string deptLevel { set; get; }
        public int displayOrder { set; get; }
        public int useYn { set; get; }
        public string updateDate { set; get; }

        public string fullDeptName { set; get; }
        public string userName { set; get; }
        public string nickName { set; get; }
        public string phoneNum { set; get; }
        public string corpPhone { set; get; }
        public string corpMobile { set; get; }
        public string rank { set; get; }
        public string rooName { set; get; }
        public int virtualUser { set; get; }
        public string realUser { set; get; }
        public string selDeptLevel { set; get; }
        public string picturlUrl { set; get; }
        public string pictureUpdateDate { set; get; }
        public string picturlPath { set; get; }
        public int presence { set; get; }
        public int online { set; get; }
        public int accountStatus { set; get; }
        public int departmentYN { set; get; }
        public int depth { set; get; }
        public string entComYear { set; get; }
        public string rankCd { set; get; }
        public string rooCd { set; get; }


        /// <summary>
        /// Maps presence and online to an index from 0 to 6. Presence 1 gives 0 whatever online is.
        /// Presence 2 gives 1 when online is 1 and 2 when it is 0, and presence 3 gives 3 or 4 the
        /// same way. Presence 8 gives 5, and every other combination gives 6, including presence 2
        /// or 3 with online outside 0 and 1. For example, presence 3 with online 0 gives 4.
        /// </summary>
        public int getPresence()
        {
            if (presence == 1)
            {
                return 0;
            }
            else if (presence == 2 && online == 1)
            {
                return 1;
            }
            else if (presence == 2 && online == 0)
            {
                return 2;
            }
            else if (presence == 3 && online == 1)
            {
                return 3;
            }
            else if (presence == 3 && online == 0)
            {
                return 4;
            }
            else if (presence == 8)
            {
                return 5;
            }
            else
            {
                return 6;
            }
        }
        /// <summary>
        /// Uses the same mapping but ignores online, so presence 2 always gives 1 and presence 3
        /// always gives 3, and indexes 2 and 4 are never returned.
        /// </summary>
        public int getMyPresence()
        {
            if (presence == 1)
            {
                return 0;
            }
            else if (presence == 2)
            {
                return 1;
            }
            else if (presence == 3)
            {
                return 3;
            }
            else if (presence == 8)
            {
                return 5;
            }
            else
            {
                return 6;
            }
        }

    }
}
