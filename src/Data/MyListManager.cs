/*
 * Reads and writes the current owner's personal groups and their member entries in the local
 * SQLite store through the DataBaseManager singleton, and returns read results in the shared
 * myListData list. Each read method clears and refills that one list, so a list returned earlier
 * changes when any later read runs on the same instance. userName must be set before the
 * owner-filtered queries run, because they embed it after escapeSql doubles its single quotes.
 * Writes go through addGroup and addUser, which update or insert a row keyed by id and owner, or
 * delete it when isDelete is set. Rows become MyListData through getGroupData (isGroup 1) or
 * getUserData (isGroup 0).
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using GALSATOR.ET.UM.UM001.Data;

namespace GALSATOR.ET.UM.UM001.Data
{
    class MyListManager
    {
        /// <summary>
        /// Owner id used as the ownerId filter in selects, updates and deletes, and written into
        /// the ownerId column of every inserted row.
        /// </summary>
        public string userName;
        /// <summary>
        /// Shared result buffer; the read methods clear it instead of reallocating, so a caller
        /// holding the returned reference sees it refilled by the next read.
        /// </summary>
        public List<MyListData> myListData;

        public MyListManager()
        {
            myListData = new List<MyListData>();
        }

        /// <summary>
        /// Returns only groups that have at least one member still present in t_orguser, through
        /// the HAVING clause in getGroupHaveUserList.
        /// </summary>
        public List<MyListData> getMyHaveUserList()
        {
            getGroupHaveUserList();
            return myListData;
        }
        /// <summary>
        /// A groupId of 0 selects the group list, and any other value loads the members of that
        /// group. For example, getMyList(0) returns groups and getMyList(42) returns the members of
        /// group 42.
        /// </summary>
        public List<MyListData> getMyList(long groupId)
        {
            if (groupId == 0)
            {
                getGroupList();
            }
            else
            {
                getUserList(groupId);
            }
            return myListData;
        }

        /// <summary>
        /// Lists every group owned by userName with a member count. The left outer join keeps
        /// groups with no members, giving them groupcount 0. The inner subquery keeps only mylist
        /// entries whose userName has a t_orguser row, so a member missing from the organization
        /// table is not counted.
        /// </summary>
        public void getGroupList()
        {

            // myListData is public and can be set to null from outside, so it is recreated here
            // before Add is called.
            if (myListData == null)
            {
                myListData = new List<MyListData>();
            }
            else
            {
                myListData.Clear();
            }
            string query = "select  A.group_name ,A.group_id, count(B.group_id)  as groupcount  from t_mylistgroup as A left outer join " +
               " (select group_Id  from t_mylistuser as BB left join t_orguser as C on BB.userName = c.userName where  c.userName is not null) as B " +
               " on A.group_id = B.group_Id " +
               " where A.ownerId = '" + escapeSql(userName) + "' group by  A.group_Name, A.group_id";
            SQLiteCommand cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
            SQLiteDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                MyListData data = getGroupData(rdr);
                myListData.Add(data);
            }
            rdr.Close();
        }


        /// <summary>
        /// Runs the same query as getGroupList plus HAVING count &gt; 0, so empty groups and groups
        /// whose members all lack a t_orguser row are left out.
        /// </summary>
        public void getGroupHaveUserList()
        {

            if (myListData == null)
            {
                myListData = new List<MyListData>();
            }
            else
            {
                myListData.Clear();
            }
            string query = "select  A.group_name ,A.group_id, count(B.group_id)  as groupcount  from t_mylistgroup as A left outer join " +
               " (select group_Id  from t_mylistuser as BB left join t_orguser as C on BB.userName = c.userName where  c.userName is not null) as B " +
               " on A.group_id = B.group_Id " +
               " where A.ownerId = '" + escapeSql(userName) + "' group by  A.group_Name, A.group_id having  count(B.group_id) > 0";
            SQLiteCommand cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
            SQLiteDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                MyListData data = getGroupData(rdr);
                myListData.Add(data);
            }
            rdr.Close();
        }
        /// <summary>
        /// Loads the members of one group. The correlated recursive CTE starts at the user's deptcd
        /// and follows parentdeptcd upward, collecting each level's deptname, and GROUP_CONCAT
        /// joins the names with '/' into deptname. UNION rather than UNION ALL discards repeated
        /// rows, so a loop in the parent links still ends. Grouping by username collapses several
        /// entries for the same user into one row, and the rows are sorted by nickname and then by
        /// rankcd.
        /// </summary>
        public void getUserList(long groupId)
        {
            if (myListData == null)
            {
                myListData = new List<MyListData>();
            }
            else
            {
                myListData.Clear();
            }
            string query = "select t_orguser.username , t_orguser.nickname," +
               "\tt_orguser.picturlUrl , t_orguser.picturlPath,"+
               "  t_orguser.presence , t_orguser.online , t_orguser.rank, " +
                "(with rdept(cd, name) as ( " +
                "select parentdeptcd, deptname" +
                "  from t_orgdept" +
                " where deptcd = t_orguser.deptcd " +
                " union " +
                " select parentdeptcd,deptname" +
                " from t_orgdept, rdept" +
                "    where t_orgdept.deptcd=rdept.cd" +
                "  ) select " +
                " GROUP_CONCAT(name ,'/') AS name" +
                " from rdept) as deptname "+
                " from T_OrgUser , t_mylistuser "+ 
               " where T_OrgUser.userName = t_mylistuser.username " +
               " and " + DatabaseColumn.TMyListUser.ownerId + " = '" + escapeSql(userName) + "'" +
               " and t_mylistuser.group_Id = " + groupId +
               " group by t_orguser.username order by " +
               " t_orguser.nickname, t_orguser.rankcd ";
            SQLiteCommand cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
            SQLiteDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                MyListData data = getUserData(rdr);
                // getUserData does not read group_Id, so the requested id is set on each row here.
                // Rows from getMyListSearchData keep the default value.
                data.group_Id = groupId;
                myListData.Add(data);
            }
            rdr.Close();
        }


        /// <summary>
        /// Counts groups with exactly this name in the whole t_mylistgroup table, with no ownerId
        /// filter, and returns true when the count is above zero. ExecuteScalar yields the single
        /// count value.
        /// </summary>
        public bool duplicationGroup(string groupName)
        {
            bool duplication = false;
                string query = "select count(group_name) from t_mylistgroup where group_name = '" + escapeSql(groupName) + "'";

                SQLiteCommand cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
                int result = Convert.ToInt32(cmd.ExecuteScalar());

                duplication = result > 0;
                Console.WriteLine("mylist getGroupLastDate = " + result);
            return duplication;
        }

        /// <summary>
        /// Builds one combined result. Members whose nickname contains searchData come first, with
        /// the same columns and department path as getUserList, taken across all of the owner's
        /// groups with one row per user. Groups whose name contains searchData follow. For example,
        /// searching "dev" returns users with "dev" in their nickname followed by groups with "dev"
        /// in their name.
        /// </summary>
        public List<MyListData> getMyListSearchData(string searchData)
        {
            if (myListData == null)
            {
                myListData = new List<MyListData>();
            }
            else
            {
                myListData.Clear();
            }
            string query = "select t_orguser.username , t_orguser.nickname," +
                           "\tt_orguser.picturlUrl , t_orguser.picturlPath," +
               "  t_orguser.presence , t_orguser.online , t_orguser.rank, "+
                " (with rdept(cd, name) as ( "+
                "select parentdeptcd, deptname "+
                " from t_orgdept "+
                "where deptcd =t_orguser.deptcd "+
                " union "+
                "  select parentdeptcd , deptname "+
                "from t_orgdept, rdept"+
                "    where t_orgdept.deptcd = rdept.cd "+
                " ) "+
                " select "+
                " GROUP_CONCAT(name ,'/') AS name "+
                "from rdept) as deptname "+
                " from T_OrgUser , t_mylistuser "+
                " where T_OrgUser.userName = t_mylistuser.username " +
                " and " + DatabaseColumn.TMyListUser.ownerId + " = '" + escapeSql(userName) + "'" +
                " and t_orguser.nickname like '%" + escapeSql(searchData)+"%' "+
                " group by t_orguser.username "+
                " order by "+
                " t_orguser.nickname, "+
                " t_orguser.rankcd ";

            SQLiteCommand cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
            SQLiteDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                MyListData data = getUserData(rdr);
                myListData.Add(data);
            }
            rdr.Close();


            // Unlike getGroupList, this count joins t_mylistuser directly without checking
            // t_orguser, so members missing from the organization table are counted too. The
            // column order differs, but getGroupData reads columns by name, and grouping is by
            // group_name only.
            string query2 = "select A.group_name , " +
                "count(B.group_id)  as groupcount , A.group_id " +
                " from t_mylistgroup as A left join t_mylistuser as B " +
                "on A.group_id = B.group_Id  " +
                " where A.ownerId = '" + escapeSql(userName) + "' and A.group_name like '%" + escapeSql(searchData) + "%' group by A.group_name";
            cmd = DataBaseManager.getInstance().sqlSelectedCommand(query2);
            rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                MyListData data = getGroupData(rdr);
                myListData.Add(data);
            }
            rdr.Close();
            return myListData;
        }
        /// <summary>
        /// Returns the newest updateDate among the owner's groups as text, or an empty string when
        /// the database does not exist. MAX over no rows still yields one NULL row, and ToString on
        /// that DBNull value also gives an empty string.
        /// </summary>
        public string getGroupLastDate()
        {
            if(!DataBaseManager.getInstance().isExistsDb())
            {
                return "";
            }
            string lastDate = "";
            string query = "select max(updateDate) ud from t_mylistgroup where ownerId = '" + escapeSql(userName) + "'";

            SQLiteCommand cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
            SQLiteDataReader rdr = cmd.ExecuteReader();
            // The aggregate query returns exactly one row, so this loop runs once.
            while (rdr.Read())
            {
                lastDate = rdr["ud"].ToString();
                Console.WriteLine("mylist getGroupLastDate = " + lastDate);
            }
            rdr.Close();

            return lastDate;
        }
        
        /// <summary>
        /// Same rules as getGroupLastDate, applied to the members table.
        /// </summary>
        public string getUserLastDate()
        {
            if (!DataBaseManager.getInstance().isExistsDb())
            {
                return "";
            }
            string lastDate = "";
            string query = "select max(updateDate) ud from t_mylistuser where ownerId = '" + escapeSql(userName) + "'";

            SQLiteCommand cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
            SQLiteDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                lastDate = rdr["ud"].ToString();
                Console.WriteLine("mylist getUserLastDate = " + lastDate);
            }
            rdr.Close();

            return lastDate;
        }



        /// <summary>
        /// An isDelete of 0 updates or inserts the group, and any other value deletes it by
        /// group_Id for this owner. deleteGroupInUser is the separate call that removes a group's
        /// member rows.
        /// </summary>
        public void addGroup(MyListData data)
        {
            if(data.isDelete == 0)
            {
                // 삭제가 아니면 업데이트를 먼저 해보고 실패하면 인서트
                string query = updateGroupQuery(data);
                int result = DataBaseManager.getInstance().sqlCommandExecute(query);
                // A result of 0 is taken to mean that no row exists for this id and owner, so the
                // same values are inserted as a new row.
                if(result == 0)
                {
                    query = insertGroupQuery(data);
                    DataBaseManager.getInstance().sqlCommandExecute(query);
                }
            }
            else
            {
                deleteGroup(data.group_Id);
            }
        }

        /// <summary>
        /// Removes the group row only when both the id and the owner match, so another owner's
        /// group with the same id is left untouched.
        /// </summary>
        public void deleteGroup(long groupId)
        {
            string query = "DELETE FROM " + DatabaseColumn.TMyListGroup.TABLE_NAME + " where " +
                            DatabaseColumn.TMyListGroup.group_Id + " = " + groupId + " and " +
                            DatabaseColumn.TMyListGroup.ownerId + " = '" + escapeSql(userName) + "'";
            DataBaseManager.getInstance().sqlCommandExecute(query);
        }

        /// <summary>
        /// Follows the same update, insert or delete flow as addGroup, keyed by group_user_Id
        /// instead of group_Id.
        /// </summary>
        public void addUser(MyListData data)
        {
            if (data.isDelete == 0)
            {
                // 삭제가 아니면 업데이트를 먼저 해보고 실패하면 인서트
                string query = updateUserQuery(data);
                int result = DataBaseManager.getInstance().sqlCommandExecute(query);
                if (result == 0)
                {
                    query = insertUserQuery(data);
                    DataBaseManager.getInstance().sqlCommandExecute(query);
                }
            }
            else
            {
                deleteUser(data.group_user_Id);
            }
        }

        void deleteUser(long groupUserId)
        {
            string query = "DELETE FROM " + DatabaseColumn.TMyListUser.TABLE_NAME + " where " +
                            DatabaseColumn.TMyListUser.group_user_Id + " = " + groupUserId + " and " +
                            DatabaseColumn.TMyListUser.ownerId + " = '" + escapeSql(userName) + "'";
            DataBaseManager.getInstance().sqlCommandExecute(query);
        }
        /// <summary>
        /// Deletes every member entry of the given group that belongs to this owner.
        /// </summary>
        public void deleteGroupInUser(long groupId)
        {
            string query = "DELETE FROM " + DatabaseColumn.TMyListUser.TABLE_NAME + " where " +
                            DatabaseColumn.TMyListUser.group_Id + " = " + groupId + " and " +
                            DatabaseColumn.TMyListUser.ownerId + " = '" + escapeSql(userName) + "'";
            DataBaseManager.getInstance().sqlCommandExecute(query);
        }
        /// <summary>
        /// Every value except ownerId comes from data, and ownerId is the manager's userName. Text
        /// values are quote-escaped, numeric ids are concatenated directly, and updateDate is
        /// converted to text and quoted.
        /// </summary>
        private string insertGroupQuery(MyListData data)
        {
            string query = "INSERT INTO " + DatabaseColumn.TMyListGroup.TABLE_NAME +
                   " ( " + DatabaseColumn.TMyListGroup.group_Id +
                   " , " + DatabaseColumn.TMyListGroup.ownerId +
                   " , " + DatabaseColumn.TMyListGroup.group_Name +
                   " , " + DatabaseColumn.TMyListGroup.updateDate +
                   " ) VALUES ( " + data.group_Id +
                   " ,  '" + escapeSql(userName) + "' " +
                   " ,  '" + escapeSql(data.group_Name) + "' " +
                   " ,  '" + escapeSql(Convert.ToString(data.updateDate)) + "'  " +
                   " ) ";
            return query;
        }
        private string insertUserQuery(MyListData data)
        {
            string query = "INSERT INTO " + DatabaseColumn.TMyListUser.TABLE_NAME +
                   " ( " + DatabaseColumn.TMyListUser.group_user_Id +
                   " , " + DatabaseColumn.TMyListUser.group_Id +
                   " , " + DatabaseColumn.TMyListUser.ownerId +
                   " , " + DatabaseColumn.TMyListUser.userName +
                   " , " + DatabaseColumn.TMyListUser.updateDate +
                   " ) VALUES ( " + data.group_user_Id + " , " + data.group_Id +
                   " ,  '" + escapeSql(userName) + "' " +
                   " ,  '" + escapeSql(data.userName) + "' " +
                   " ,  '" + escapeSql(Convert.ToString(data.updateDate)) + "'  " +
                   " ) ";
            return query;
        }

        /// <summary>
        /// The SET clause writes group_Id and ownerId with the same values used in the WHERE
        /// clause, so only group_Name and updateDate can actually change.
        /// </summary>
        private string updateGroupQuery(MyListData data)
        {
            string query = "UPDATE " + DatabaseColumn.TMyListGroup.TABLE_NAME +
                " SET " + DatabaseColumn.TMyListGroup.group_Id +
                " = " + data.group_Id +
                " , " + DatabaseColumn.TMyListGroup.ownerId +
                " = '" + escapeSql(userName) + "' " +
                " , " + DatabaseColumn.TMyListGroup.group_Name +
                " = '" + escapeSql(data.group_Name)  + "'" +
                " , " + DatabaseColumn.TMyListGroup.updateDate +
                " = '" + escapeSql(Convert.ToString(data.updateDate)) + "'" +
                " where " + DatabaseColumn.TMyListGroup.group_Id +
                " = " + data.group_Id + " and " + DatabaseColumn.TMyListGroup.ownerId +
                " = '" + escapeSql(userName) + "'";
            return query;
        }

        /// <summary>
        /// Matches rows by group_user_Id and owner, while group_Id and userName are overwritten, so
        /// this update can move a member entry into another group.
        /// </summary>
        private string updateUserQuery(MyListData data)
        {
            string query = "UPDATE " + DatabaseColumn.TMyListUser.TABLE_NAME +
                " SET " + DatabaseColumn.TMyListUser.group_user_Id +
                " = " + data.group_user_Id +
                " , " + DatabaseColumn.TMyListUser.ownerId +
                " = '" + escapeSql(userName) + "' " +
                " , " + DatabaseColumn.TMyListUser.group_Id +
                " = " + data.group_Id +
                " , " + DatabaseColumn.TMyListUser.userName +
                " = '" + escapeSql(data.userName) + "'" +
                " , " + DatabaseColumn.TMyListUser.updateDate +
                " = '" + escapeSql(Convert.ToString(data.updateDate)) + "'" +
                " where " + DatabaseColumn.TMyListUser.group_user_Id +
                " = " + data.group_user_Id + " and " + DatabaseColumn.TMyListUser.ownerId +
                " = '" + escapeSql(userName) + "'";
            return query;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal; for example,
        /// it's becomes it''s. A null value is returned as null.
        /// </summary>
        private static string escapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }



        /// <summary>
        /// Reads a group row by column name. group_Id is unboxed directly as long, groupcount is
        /// parsed from its text form, and isGroup 1 marks the row as a group.
        /// </summary>
        private MyListData getGroupData(SQLiteDataReader rdr)
        {
            MyListData data = new MyListData();
            data.group_Id = (long)rdr[DatabaseColumn.TMyListGroup.group_Id];
            data.group_Name = rdr[DatabaseColumn.TMyListGroup.group_Name].ToString().Trim();
            data.count = int.Parse(rdr["groupcount"].ToString().Trim());
            data.isGroup = 1;
            return data;
        }

        /// <summary>
        /// Maps a member row. Text columns are trimmed, deptname is the '/'-joined department path
        /// built by the query, online and presence are unboxed as int, and group_Id is left for the
        /// caller to set.
        /// </summary>
        private MyListData getUserData(SQLiteDataReader rdr)
        {
            MyListData data = new MyListData();
            data.userName = rdr[DatabaseColumn.TOrgUser.userName].ToString().Trim();
            data.nickName = rdr[DatabaseColumn.TOrgUser.nickName].ToString().Trim();
            data.deptName = rdr["deptname"].ToString().Trim();
            data.rank = rdr["rank"].ToString().Trim();
            data.picturlPath = rdr[DatabaseColumn.TOrgUser.picturlPath].ToString().Trim();
            data.picturlUrl = rdr[DatabaseColumn.TOrgUser.picturlUrl].ToString().Trim();
            data.online = (int)rdr[DatabaseColumn.TOrgUser.online];
            data.presence = (int)rdr[DatabaseColumn.TOrgUser.presence];
            data.isGroup = 0;
            return data;
        }
    }
}
