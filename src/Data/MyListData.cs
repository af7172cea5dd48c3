/*
 * Holds group and user fields for one personal list row; getPresence folds the raw presence and
 * online values into one status code.
 */
using GALSATOR.ET.UM.UM001.Callback;
using GALSATOR.ET.UM.UM001.Chat;
using System.Windows.Forms;

namespace GALSATOR.ET.UM.UM001.Data
{
    public class MyListData
    {
        public long group_Id { get; set; }
        public long group_user_Id { get; set; }
        public string group_Name { get; set; }
        public string deptName { get; set; }
        public string userName { get; set; }
        public string nickName { get; set; }
        public string rank { get; set; }
        public string updateDate { get; set; }
        public int isGroup = 0;
        public int isDelete = 0;
        public int count = 0;
        public int presence = 0;
        public int online = 0;
        public string picturlPath = "";
        public string picturlUrl = "";

        /// <summary>
        /// The checks run in order: presence 1 gives 0 and presence 8 gives 5 whatever online is,
        /// while presence 2 or 3 depend on online being exactly 1 or 0. For example, presence 3
        /// with online 1 returns 3, and a fresh object with presence 0 falls through to 6.
        /// </summary>
        public int getPresence()
        {
            /*
             값의 의미가 백그라운드에서(presence:2,online:1) ,포그라운드에서(presence:3,online:1) ,비행기모드(presence:2,online:0), 오프라인(online:0)
             */
            if (presence == 1) // offline
            {
                return 0;

            }
            else if (presence == 2 && online == 1) // background
            {
                return 1;
            }
            else if (presence == 2 && online == 0) // 비행기모드
            {
                return 2;

            }
            else if (presence == 3 && online == 1) //foreground
            {
                return 3;
            }
            else if (presence == 3 && online == 0) //알수 없음
            {
                return 4;
            }
            else if (presence == 8) //다른 단말기에서 사용중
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
