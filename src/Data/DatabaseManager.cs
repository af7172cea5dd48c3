using System;
using System.Data.SQLite;
using System.IO;

using GALSATOR.ET.UM.UM001.Data;
using System.Windows.Forms;


namespace GALSATOR.ET.UM.UM001.Data
{
    class DataBaseManager
    {
        /// <summary>
        /// Created on the first getInstance call; no other code here assigns it.
        /// </summary>
        private static DataBaseManager instance = null;

        /// <summary>
        /// A relative path, so File.Exists, CreateFile and the connection all resolve it against
        /// the process working directory.
        /// </summary>
        private string DbFile = "RenvaZoDBV1.sqlite";
        /// <summary>
        /// openDb deletes this file once the current file is open.
        /// </summary>
        private string OldDbFile = "RenvaZoDB.sqlite"; //old Db			

        /// <summary>
        /// Shared by every method and overwritten by each statement, so a command returned by
        /// sqlSelectedCommand is replaced here by the next call.
        /// </summary>
        private SQLiteCommand cmd = null;
        /// <summary>
        /// Stays null until isExistsDb or createDbFile runs; openDb depends on createDbFile setting
        /// it before the connection is built.
        /// </summary>
        string ConnectionString = null;

        public SQLiteConnection sqliteConn = null;

        /// <summary>
        /// Holds the transaction from the latest beginTransaction; commit and rollback act on it
        /// and do nothing while it is null.
        /// </summary>
        private System.Data.Common.DbTransaction trans = null;

        /// <summary>
        /// Public, so callers can build managers besides the one getInstance returns; each opens
        /// its own connection to the same file.
        /// </summary>
        public DataBaseManager()
        {
            openDb();
        }

        public static DataBaseManager getInstance()
        {
            if (instance == null)
            {
                instance = new DataBaseManager();
            }

            

            return instance;
        }

        /// <summary>
        /// Only checks that the file exists, not that it holds the tables; any exception from
        /// File.Exists leaves the result false. It also sets ConnectionString as a side effect.
        /// </summary>
        public bool isExistsDb()
        {
            bool result = false;
            ConnectionString = string.Format("Data Source={0};Version=3;", DbFile);

            try
            {
                if (File.Exists(DbFile))
                {
                    result = true;
                }

            }
            catch(Exception e)
            {
            }

            return result;
        }
        /// <summary>
        /// Creates an empty file only when none exists, and always records the connection string
        /// that openDb needs; any exception is silently discarded.
        /// </summary>
        public void createDbFile() {
            ConnectionString = string.Format("Data Source={0};Version=3;", DbFile);

            try
            {            
                if (!File.Exists(DbFile))
                {
                    SQLiteConnection.CreateFile(DbFile);
                }

            }
            catch(Exception e)
            {
            }   
        }

        public void openDb()
        {
            createDbFile();

            // Each call replaces sqliteConn with a new connection; the previous one is closed first.
            if (sqliteConn != null)
            {
                sqliteConn.Dispose();
            }
            sqliteConn = new SQLiteConnection(ConnectionString);

            // A newly constructed connection starts closed, so this branch runs on every call. IF
            // NOT EXISTS means tables are created only when missing, and a leftover file with the
            // old name is deleted.
            if (sqliteConn.State != System.Data.ConnectionState.Open)
            {
                sqliteConn.Open();
                createDbTable();

				if (File.Exists(OldDbFile)) File.Delete(OldDbFile);
			}

            // Switches the file to write-ahead logging; SQLite keeps this mode in the database
            // file, so repeating it on each open only re-confirms it.
            string query = "pragma journal_mode = WAL";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }

        public void closeDb()
        {
            // Leaves sqliteConn closed but still assigned; only openDb replaces it with an open
            // connection.
            sqliteConn.Close();
        }

        /// <summary>
        /// Runs each CREATE TABLE IF NOT EXISTS in turn; none is caught, so an SQL error stops the
        /// sequence and propagates out of openDb and the constructor.
        /// </summary>
        public void createDbTable()
        {
            createOrgDeptTable();
            createOrgUserTable();
            createOrgTable();
            createMylistGroup();
            createMylistUser();

            createChatRoomTable();
        }

        private void createOrgDeptTable() //부서정보테이블
        {
            string query = "CREATE TABLE IF NOT EXISTS " +
                DatabaseColumn.TOrgDept.TABLE_NAME + " (" +
                DatabaseColumn.TOrgDept.deptCd + " VARCHAR(30) PRIMARY KEY, " +
                DatabaseColumn.TOrgDept.deptName + " VARCHAR(255) , " +
                DatabaseColumn.TOrgDept.fullDeptName + " VARCHAR(255) , " +
                DatabaseColumn.TOrgDept.parentDeptCd + " VARCHAR(30)  , " +
                DatabaseColumn.TOrgDept.deptLevel + " VARCHAR(30)  , " +
                DatabaseColumn.TOrgDept.displayOrder + " INT  , " +
                DatabaseColumn.TOrgDept.updateDate + " VARCHAR(20)  )";
            // SQLite does not enforce the VARCHAR lengths declared here or in the other tables;
            // they only give the column text affinity.
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }

        private void createOrgUserTable() //사용자조직테이블
        {
            string query = "CREATE TABLE IF NOT EXISTS " +
                DatabaseColumn.TOrgUser.TABLE_NAME + " (" +
                DatabaseColumn.TOrgUser.userName + " VARCHAR(30) PRIMARY KEY, " +
                DatabaseColumn.TOrgUser.nickName + " VARCHAR(255) , " +
                DatabaseColumn.TOrgUser.phoneNum + " VARCHAR(30)  , " +
                DatabaseColumn.TOrgUser.corpPhone + " VARCHAR(30)  , " +
                DatabaseColumn.TOrgUser.corpMobile + " VARCHAR(30)  , " +
                DatabaseColumn.TOrgUser.rank + " VARCHAR(100) , " +
                DatabaseColumn.TOrgUser.virtualUser + " INT , " +
                DatabaseColumn.TOrgUser.realUser + " VARCHAR(30) , " +
                DatabaseColumn.TOrgUser.entComYear + " VARCHAR(30) , " +
                DatabaseColumn.TOrgUser.rankCd + " VARCHAR(30) , " +
                DatabaseColumn.TOrgUser.deptCd + " VARCHAR(30) , " +
                DatabaseColumn.TOrgUser.selDeptLevel + " VARCHAR(20) , " +
                DatabaseColumn.TOrgUser.picturlUrl + " VARCHAR(255) , " +
                DatabaseColumn.TOrgUser.picturlPath + " VARCHAR(255) , " +
                DatabaseColumn.TOrgUser.presence + " INT , " +
                DatabaseColumn.TOrgUser.online + " INT , " +
                DatabaseColumn.TOrgUser.accountStatus + " INT , " +
                DatabaseColumn.TOrgUser.updateDate + " VARCHAR(20) , " +
                DatabaseColumn.TOrgUser.pictureUpdateDate + " VARCHAR(20)  )";

            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }

        private void createOrgTable() //조직테이블
        {
            string query = "CREATE TABLE IF NOT EXISTS " +
                DatabaseColumn.TOrg.TABLE_NAME + " (" +
                DatabaseColumn.TOrg.deptCd + " VARCHAR(30) NOT NULL , " +
                DatabaseColumn.TOrg.userName + " VARCHAR(30) NOT NULL , " +
                DatabaseColumn.TOrg.displayOrder + " INT  , " +
                DatabaseColumn.TOrg.useYn + " INT  , " +
                DatabaseColumn.TOrg.rooName + " VARCHAR(255)  , " +
                DatabaseColumn.TOrg.rooCd + " VARCHAR(30) , " +
                DatabaseColumn.TOrg.updateDate + " VARCHAR(20) , " +
                DatabaseColumn.TOrg.mammYn + " INT ," +
              "PRIMARY KEY(" + DatabaseColumn.TOrg.deptCd + "," + DatabaseColumn.TOrg.userName + "))";

            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }

        private void createMylistGroup() // My리스트 그룹
        {
            // The declared type Long matches none of SQLite's INT, CHAR, CLOB, TEXT, BLOB, REAL,
            // FLOA or DOUB rules, so these columns get NUMERIC affinity.
            string query = "CREATE TABLE IF NOT EXISTS " +
                DatabaseColumn.TMyListGroup.TABLE_NAME + " (" +
                DatabaseColumn.TMyListGroup.group_Id + " Long NOT NULL, " +
                DatabaseColumn.TMyListGroup.ownerId +" VARCHAR(30) NOT NULL, "+
                DatabaseColumn.TMyListGroup.group_Name + " VARCHAR(255) , " +
                DatabaseColumn.TMyListGroup.updateDate + " VARCHAR(20) , " +
              " PRIMARY KEY(" + DatabaseColumn.TMyListGroup.group_Id + "," + DatabaseColumn.TMyListGroup.ownerId + "))";

            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }

        private void createMylistUser()
        {
            string query = "CREATE TABLE IF NOT EXISTS " +
                DatabaseColumn.TMyListUser.TABLE_NAME + " (" +
                DatabaseColumn.TMyListUser.group_user_Id + " Long NOT NULL, " +
                DatabaseColumn.TMyListUser.ownerId + " VARCHAR(30) NOT NULL, " +
                DatabaseColumn.TMyListUser.group_Id + " Long , " +
                DatabaseColumn.TMyListUser.userName + " VARCHAR(30) , " +
                DatabaseColumn.TMyListUser.updateDate + " VARCHAR(20) , PRIMARY KEY(" + DatabaseColumn.TMyListUser.group_user_Id + "," + DatabaseColumn.TMyListUser.ownerId + "))";

            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }

        private void createChatRoomTable()
        {
            // Counters and type codes default to 0, so an insert that omits them stores 0 rather
            // than NULL.
            string query = "CREATE TABLE IF NOT EXISTS " +
                DatabaseColumn.TChatRoom.TABLE_NAME + " (" +
                DatabaseColumn.TChatRoom.chatRoom_Id + " VARCHAR(100) NOT NULL , " +
                DatabaseColumn.TChatRoom.ownerId + " VARCHAR(30) NOT NULL, " +
                DatabaseColumn.TChatRoom.chatRoom_Name + " TEXT, " +
                DatabaseColumn.TChatRoom.local_chatRoom_Id + " VARCHAR(30), " +
                DatabaseColumn.TChatRoom.participant_list + " TEXT, " +
                DatabaseColumn.TChatRoom.participant_count + " INT DEFAULT 0, " +
                DatabaseColumn.TChatRoom.last_message_content + " TEXT, " +
                DatabaseColumn.TChatRoom.last_message_type + " INT DEFAULT 0, " +
                DatabaseColumn.TChatRoom.last_message_command + " INT DEFAULT 0, " +
                DatabaseColumn.TChatRoom.last_message_time + " VARCHAR(20), " +
                DatabaseColumn.TChatRoom.new_message_count + " INT DEFAULT 0, " +
                DatabaseColumn.TChatRoom.chatRoom_type + " INT DEFAULT 0, " +
                "PRIMARY KEY(" + DatabaseColumn.TChatRoom.chatRoom_Id + "," + DatabaseColumn.TChatRoom.ownerId +"))";

            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// Runs any non-query statement and returns ExecuteNonQuery's count. Any exception is
        /// swallowed and the result stays -1, so that value is the only sign of failure.
        /// </summary>
        public int sqlCommandExecute(string command)
        {
            int result = -1;

            try
            {
                cmd = new SQLiteCommand(command, sqliteConn);
                result = cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
            }

            return result;
        }


        /// <summary>
        /// Executes nothing; the caller runs the returned command, which is bound to the connection
        /// current at this moment.
        /// </summary>
        public SQLiteCommand sqlSelectedCommand(string command)
        {
            cmd = new SQLiteCommand(command, sqliteConn);
            return cmd;
        }

        public void beginTransaction()
        {
            // Stores the new transaction in trans, replacing any earlier reference, so commit or
            // rollback then act only on this latest one.
            trans = sqliteConn.BeginTransaction();
        }

        public void commit()
        {
            if (trans != null)
            {
                trans.Commit();
            }
        }

        public void rollback()
        {
            if (trans != null)
            {
                trans.Rollback();
            }
        }

        /// <summary>
        /// Clears only the chat room table; other tables keep their rows.
        /// </summary>
        public void clearChatRoomDB()
        {
            // Reopening first makes sure the tables exist, but it also replaces sqliteConn and
            // drops any transaction begun on the old connection.
            openDb();

            string query = "DELETE FROM " + DatabaseColumn.TChatRoom.TABLE_NAME + "";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Empties all six tables but keeps their schemas. The statements run one by one outside
        /// any transaction and are not caught, so an error partway leaves earlier tables empty and
        /// later ones untouched.
        /// </summary>
        public void allDeleteDB()
        {
            openDb();

            string query = "DELETE FROM " + DatabaseColumn.TOrgDept.TABLE_NAME + "";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

            query = "DELETE FROM " + DatabaseColumn.TOrgUser.TABLE_NAME + "";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

            query = "DELETE FROM " + DatabaseColumn.TOrg.TABLE_NAME + "";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

            query = "DELETE FROM " + DatabaseColumn.TMyListGroup.TABLE_NAME + "";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

            query = "DELETE FROM " + DatabaseColumn.TMyListUser.TABLE_NAME + "";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

            query = "DELETE FROM " + DatabaseColumn.TChatRoom.TABLE_NAME + "";
            cmd = new SQLiteCommand(query, sqliteConn);
            cmd.ExecuteNonQuery();

        }
    }
}
