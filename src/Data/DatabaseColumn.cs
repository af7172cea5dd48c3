/*
 * Gathers the SQLite table and column names that DataBaseManager uses, one nested static class per
 * table. Each class has a TABLE_NAME and one string per column, and each string's value equals its
 * field name. DataBaseManager pastes these strings straight into CREATE TABLE and DELETE
 * statements, so each value becomes the literal identifier in the SQL. Tables are created with IF
 * NOT EXISTS, so changing a value affects only database files that do not yet have that table;
 * existing files keep their old column names.
 */
namespace GALSATOR.ET.UM.UM001.Data
{
    class DatabaseColumn
    {
        /// <summary>
        /// Nothing here needs an instance; all members are reached through the static nested
        /// classes.
        /// </summary>
        public DatabaseColumn() { }

        /// <summary>
        /// Columns of the department table; deptCd is its single primary key, so there is one row
        /// per department code.
        /// </summary>
        public static class TOrgDept
        {
            public static string TABLE_NAME = "T_OrgDept";
            public static string deptCd = "deptCd";
            public static string deptName = "deptName";
            public static string fullDeptName = "fullDeptName";
            public static string parentDeptCd = "parentDeptCd";
            public static string deptLevel = "deptLevel";
            public static string displayOrder = "displayOrder";
            public static string useYn = "useYn";
            public static string updateDate = "updateDate";
        }

        /// <summary>
        /// Columns of the user table, keyed by userName alone, so each user name has at most one
        /// row.
        /// </summary>
        public static class TOrgUser
        {
            public static string TABLE_NAME = "T_OrgUser";
            public static string userName = "userName";
            public static string nickName = "nickName";
            public static string phoneNum = "phoneNum";
            public static string corpPhone = "corpPhone";
            public static string corpMobile = "corpMobile";
            public static string rank = "rank";
            public static string virtualUser = "virtualUser";
            public static string realUser = "realUser";
            public static string entComYear = "entComYear";
            public static string rankCd = "rankCd";
            public static string deptCd = "deptCd";
            public static string selDeptLevel = "selDeptLevel";
            public static string picturlUrl = "picturlUrl";
            public static string picturlPath = "picturlPath";
            public static string presence = "presence";
            public static string online = "online";
            public static string updateDate = "updateDate";
            public static string pictureUpdateDate = "pictureUpdateDate";
            public static string accountStatus = "accountStatus";
        }

        /// <summary>
        /// Columns of a table pairing a department code with a user name; the key is the pair, so
        /// one user name can appear under several deptCd values but only once per department.
        /// </summary>
        public static class TOrg
        {
            public static string TABLE_NAME = "T_Org";
            public static string deptCd = "deptCd";
            public static string userName = "userName";
            public static string displayOrder = "displayOrder";
            public static string rooCd = "rooCd";
            public static string rooName = "rooName";
            public static string useYn = "useYn";
            public static string updateDate = "updateDate";
            public static string mammYn = "mammYn";
        }

        /// <summary>
        /// Keyed by group_Id together with ownerId, so the same group_Id may exist under different
        /// owners.
        /// </summary>
        public static class TMyListGroup
        {
            public static string TABLE_NAME = "T_MyListGroup";
            public static string group_Id = "group_Id";
            public static string ownerId = "ownerId";
            public static string group_Name = "group_Name";
            public static string updateDate = "updateDate";
        }

        /// <summary>
        /// Keyed by group_user_Id together with ownerId; group_Id and userName are plain columns
        /// with no declared constraint.
        /// </summary>
        public static class TMyListUser
        {
            public static string TABLE_NAME = "T_MyListUser";
            public static string group_user_Id = "group_user_Id";
            public static string ownerId = "ownerId";
            public static string group_Id = "group_Id";
            public static string userName = "userName";
            public static string updateDate = "updateDate";
        }

        /// <summary>
        /// Keyed by chatRoom_Id together with ownerId, so a room appears once per owner.
        /// </summary>
        public static class TChatRoom
        {
            public static string TABLE_NAME = "T_ChatRoom";
            public static string chatRoom_Id = "chatRoom_Id";
            public static string chatRoom_Name = "chatRoom_Name";
            public static string local_chatRoom_Id = "local_chatRoom_Id";
            public static string participant_list = "participant_list";
            public static string participant_count = "participant_count";
            public static string last_message_content = "last_message_content";
            public static string last_message_type = "last_message_type";
            public static string last_message_command = "last_message_command";
            public static string last_message_time = "last_message_time";
            public static string new_message_count = "new_message_count";
            public static string chatRoom_type = "chatRoom_type";
            public static string ownerId = "ownerId";
        }
    }
}
