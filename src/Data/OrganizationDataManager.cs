/*
 * Keeps a local SQLite copy of an organization chart in sync and answers lookups against it. The
 * data lives in three tables: departments, users, and rows that assign a user to a department. The
 * three add methods upsert when a record is still in use and delete it otherwise. Each upsert
 * tries an UPDATE on the record's key and falls back to an INSERT when no row changed, and every
 * outcome bumps a per-table counter that cleanCnt resets and cntString reports. Read methods run
 * SQL through the shared DataBaseManager connection, use recursive CTEs to walk the department
 * tree through parentDeptCd, and map rows into OrganizationData with the private row mappers at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using GALSATOR.ET.UM.UM001.Util;

namespace GALSATOR.ET.UM.UM001.Data {
  /// <summary>
  /// Holds no connection of its own. Every command goes through DataBaseManager.getInstance(), so
  /// the database must be opened there before any method here runs.
  /// </summary>
  class OrganizationDataManager {
    /// <summary>
    /// Shared result list. getOrganizationData and getOrgSearchData clear it and return this same
    /// instance, so a caller still holding an earlier result sees it emptied and refilled by the
    /// next call.
    /// </summary>
    public List<OrganizationData> organizationData;
    /// <summary>
    /// Set by the caller. getAllOrganizationId and departmentIncludedUserCount leave this user out
    /// of their results. When it is null it is bound as "", so nobody is left out unless a user row
    /// has an empty name.
    /// </summary>
    public String userName;
    /// <summary>
    /// The nine counters only grow inside addOrgDept, addOrgUser and addOrg, and only cleanCnt puts
    /// them back to zero. The explicit "= 0" on the delete counters has the same effect as the
    /// default for the others.
    /// </summary>
    int deptAddCnt;
    int deptUpdCnt;
    int deptDelCnt = 0;
    int userAddCnt;
    int userUpdCnt;
    int userDelCnt = 0;
    int orgAddCnt;
    int orgUpdCnt;
    int orgDelCnt = 0;

    public OrganizationDataManager() {
      organizationData = new List<OrganizationData>();
    }
    /// <summary>
    /// Call this before a sync batch so that cntString afterwards reflects that batch alone.
    /// Without it, counts keep adding up across batches for the life of the instance.
    /// </summary>
    public void cleanCnt() {
      deptAddCnt = 0;
      deptUpdCnt = 0;
      deptDelCnt = 0;
      userAddCnt = 0;
      userUpdCnt = 0;
      userDelCnt = 0;
      orgAddCnt = 0;
      orgUpdCnt = 0;
      orgDelCnt = 0;
    }
    /// <summary>
    /// The text begins with a space and lists the counters in department, user, assignment order,
    /// each as name=value.
    /// </summary>
    public String cntString() {
      return " organization process count. deptAddCnt="+deptAddCnt+", deptUpdCnt="+deptUpdCnt+", deptDelCnt="+deptDelCnt+", userAddCnt="+userAddCnt
          + ", userUpdCnt="+userUpdCnt+", userDelCnt="+userDelCnt+", orgAddCnt="+orgAddCnt+", orgUpdCnt="+orgUpdCnt+", orgDelCnt="+orgDelCnt;
    }
    /// <summary>
    /// When useYn is 0 the department is upserted on deptCd; any other value deletes it. For
    /// example, with useYn 0 and a deptCd not yet stored, the UPDATE matches 0 rows, so the INSERT
    /// runs and deptAddCnt goes up by one.
    /// </summary>
    public void addOrgDept(OrganizationData data) {
      if(data.useYn == 0) {
        // The UPDATE runs first. ExecuteNonQuery returns the number of rows it changed, and that
        // number picks between counting an update and doing an insert.
        SQLiteCommand cmd = new SQLiteCommand(updateOrgDeptQuery(data), DataBaseManager.getInstance().sqliteConn);
        addOrgDeptParameters(cmd, data);
        
        int result = cmd.ExecuteNonQuery();

        if(result == 0) {
          // A fresh command is built, so the same parameter set has to be bound again. Parameters
          // belong to the command they were added to.
          cmd = new SQLiteCommand(insertOrgDeptQuery(data), DataBaseManager.getInstance().sqliteConn);
          addOrgDeptParameters(cmd, data);
          cmd.ExecuteNonQuery();
          deptAddCnt++;
        } else {
          deptUpdCnt++;
        }
      } else {
        // Only the department row is removed. User rows and assignment rows that still name this
        // deptCd are left as they are.
        String query = "DELETE FROM "+DatabaseColumn.TOrgDept.TABLE_NAME+" where "+DatabaseColumn.TOrgDept.deptCd+"=@deptCd";
        SQLiteCommand cmd = new SQLiteCommand(query, DataBaseManager.getInstance().sqliteConn);
        cmd.Parameters.AddWithValue("@deptCd", textOf(data.deptCd));
        cmd.ExecuteNonQuery();
        deptDelCnt++;
      }
    }
    /// <summary>
    /// Same update-then-insert pattern as addOrgDept, keyed on userName. The delete branch removes
    /// only the user row, not the user's assignment rows.
    /// </summary>
    public void addOrgUser(OrganizationData data) {
      // accountStatus 0 재직자 / 1 퇴사자
      if(data.accountStatus == 0) {
        SQLiteCommand cmd = new SQLiteCommand(updateOrgUserQuery(data), DataBaseManager.getInstance().sqliteConn);
        // @name is bound here rather than in addOrgUserParameters, because the query builders
        // write nickName under that parameter name. nickName must not be null: unlike the other
        // fields it skips textOf, and Trim is called on it directly.
        cmd.Parameters.Add(new SQLiteParameter("@name", data.nickName.Trim()));
        addOrgUserParameters(cmd, data);
        int result = cmd.ExecuteNonQuery();
       
        if(result == 0) {
          cmd = new SQLiteCommand(insertOrgUserQuery(data), DataBaseManager.getInstance().sqliteConn);
          // The insert needs @name added again, and before the shared parameters, just as the
          // update did.
          cmd.Parameters.Add(new SQLiteParameter("@name", data.nickName.Trim()));
          addOrgUserParameters(cmd, data);
          cmd.ExecuteNonQuery();
          userAddCnt++;
        } else {
          userUpdCnt++;
        }
      } else {
        // Deletion is keyed by userName only. Whatever the data object carries in its other fields
        // is ignored here.
        String query = "DELETE FROM "+DatabaseColumn.TOrgUser.TABLE_NAME+" where "+DatabaseColumn.TOrgUser.userName+"=@userName";
        SQLiteCommand cmd = new SQLiteCommand(query, DataBaseManager.getInstance().sqliteConn);
        cmd.Parameters.AddWithValue("@userName", textOf(data.userName));
        cmd.ExecuteNonQuery();
        userDelCnt++;
      }
        
      
    }
    /// <summary>
    /// Assignment rows are keyed on the pair (deptCd, userName), so one user can hold one row per
    /// department. Only records with useYn 0 reach the upsert, so the useYn written by this path is
    /// always 0.
    /// </summary>
    public void addOrg(OrgList data) {
      if(data.useYn == 0) {
        SQLiteCommand cmd = new SQLiteCommand(updateOrgQuery(data), DataBaseManager.getInstance().sqliteConn);
        addOrgParameters(cmd, data);
        int result = cmd.ExecuteNonQuery();
        
        if(result == 0) {
          cmd = new SQLiteCommand(insertOrgQuery(data), DataBaseManager.getInstance().sqliteConn);
          addOrgParameters(cmd, data);
          cmd.ExecuteNonQuery();
          orgAddCnt++;
        } else {
          orgUpdCnt ++;
        }
      } else {
        // The delete matches both key columns and so removes only that one department assignment.
        String query = "DELETE FROM "+DatabaseColumn.TOrg.TABLE_NAME+" where "+DatabaseColumn.TOrg.deptCd+"=@deptCd and "+DatabaseColumn.TOrg.userName+"=@userName";
        SQLiteCommand cmd = new SQLiteCommand(query, DataBaseManager.getInstance().sqliteConn);
        cmd.Parameters.AddWithValue("@deptCd", textOf(data.deptCd));
        cmd.Parameters.AddWithValue("@userName", textOf(data.userName));
        cmd.ExecuteNonQuery();
        orgDelCnt ++;
      }
    }
    /// <summary>
    /// Turns null into "" and anything else into its ToString(). A missing field is therefore
    /// stored as an empty string rather than as SQL NULL.
    /// </summary>
    private static string textOf(object value) {
      return value == null ? "" : value.ToString();
    }
    /// <summary>
    /// The parameter names must match the placeholders in updateOrgDeptQuery and
    /// insertOrgDeptQuery. displayOrder is bound as its own value, while the other fields go
    /// through textOf as text.
    /// </summary>
    private void addOrgDeptParameters(SQLiteCommand cmd, OrganizationData data) {
      cmd.Parameters.AddWithValue("@deptCd", textOf(data.deptCd));
      cmd.Parameters.AddWithValue("@deptName", textOf(data.deptName));
      cmd.Parameters.AddWithValue("@fullDeptName", textOf(data.fullDeptName));
      cmd.Parameters.AddWithValue("@parentDeptCd", textOf(data.parentDeptCd));
      cmd.Parameters.AddWithValue("@deptLevel", textOf(data.deptLevel));
      cmd.Parameters.AddWithValue("@displayOrder", data.displayOrder);
      cmd.Parameters.AddWithValue("@updateDate", textOf(data.updateDate));
    }
    private void addOrgUserParameters(SQLiteCommand cmd, OrganizationData data) {
      cmd.Parameters.AddWithValue("@userName", textOf(data.userName));
      cmd.Parameters.AddWithValue("@phoneNum", textOf(data.phoneNum));
      cmd.Parameters.AddWithValue("@corpPhone", textOf(data.corpPhone));
      cmd.Parameters.AddWithValue("@corpMobile", textOf(data.corpMobile));
      cmd.Parameters.AddWithValue("@rank", textOf(data.rank));
      cmd.Parameters.AddWithValue("@virtualUser", data.virtualUser);
      cmd.Parameters.AddWithValue("@realUser", textOf(data.realUser));
      cmd.Parameters.AddWithValue("@rankCd", textOf(data.rankCd));
      cmd.Parameters.AddWithValue("@deptCd", textOf(data.deptCd));
      cmd.Parameters.AddWithValue("@selDeptLevel", textOf(data.selDeptLevel));
      cmd.Parameters.AddWithValue("@picturlUrl", textOf(data.picturlUrl));
      cmd.Parameters.AddWithValue("@picturlPath", textOf(data.picturlPath));
      cmd.Parameters.AddWithValue("@presence", data.presence);
      cmd.Parameters.AddWithValue("@online", data.online);
      cmd.Parameters.AddWithValue("@accountStatus", data.accountStatus);
      cmd.Parameters.AddWithValue("@updateDate", textOf(data.updateDate));
      cmd.Parameters.AddWithValue("@pictureUpdateDate", textOf(data.pictureUpdateDate));
    }
    /// <summary>
    /// Binds the eight assignment placeholders shared by updateOrgQuery and insertOrgQuery.
    /// displayOrder, useYn and mammYn are bound as their own values.
    /// </summary>
    private void addOrgParameters(SQLiteCommand cmd, OrgList data) {
      cmd.Parameters.AddWithValue("@deptCd", textOf(data.deptCd));
      cmd.Parameters.AddWithValue("@userName", textOf(data.userName));
      cmd.Parameters.AddWithValue("@displayOrder", data.displayOrder);
      cmd.Parameters.AddWithValue("@rooCd", textOf(data.rooCd));
      cmd.Parameters.AddWithValue("@rooName", textOf(data.rooName));
      cmd.Parameters.AddWithValue("@useYn", data.useYn);
      cmd.Parameters.AddWithValue("@updateDate", textOf(data.updateDate));
      cmd.Parameters.AddWithValue("@mammYn", data.mammYn);
    }
    /// <summary>
    /// The text is built only from column names. Values arrive as parameters, so the same string
    /// serves every record. The SET also writes deptCd back with the same value the WHERE clause
    /// matches on.
    /// </summary>
    private string updateOrgDeptQuery(OrganizationData data) {
      String query = "UPDATE "+DatabaseColumn.TOrgDept.TABLE_NAME+" SET "
          +DatabaseColumn.TOrgDept.deptCd +" = @deptCd , "
          +DatabaseColumn.TOrgDept.deptName +" = @deptName , "
          +DatabaseColumn.TOrgDept.fullDeptName +" = @fullDeptName , "
          +DatabaseColumn.TOrgDept.parentDeptCd +" = @parentDeptCd , "
          +DatabaseColumn.TOrgDept.deptLevel +" = @deptLevel , "
          +DatabaseColumn.TOrgDept.displayOrder +" = @displayOrder , "
          +DatabaseColumn.TOrgDept.updateDate +" = @updateDate "
          +"where "+DatabaseColumn.TOrgDept.deptCd+" = @deptCd";    
      return query;
    }
    private string updateOrgUserQuery(OrganizationData data) {
      String query = "UPDATE "+DatabaseColumn.TOrgUser.TABLE_NAME+" SET "
          +DatabaseColumn.TOrgUser.userName +" = @userName , "
          +DatabaseColumn.TOrgUser.nickName +" = @name , "
          +DatabaseColumn.TOrgUser.phoneNum +" = @phoneNum , "
          +DatabaseColumn.TOrgUser.corpPhone +" = @corpPhone , "
          +DatabaseColumn.TOrgUser.corpMobile +" = @corpMobile , "
          +DatabaseColumn.TOrgUser.rank +" = @rank , "
          +DatabaseColumn.TOrgUser.virtualUser +" = @virtualUser , "
          +DatabaseColumn.TOrgUser.realUser +" = @realUser , "
          +DatabaseColumn.TOrgUser.rankCd +" = @rankCd , "
          +DatabaseColumn.TOrgUser.deptCd +" = @deptCd , "
          +DatabaseColumn.TOrgUser.selDeptLevel +" = @selDeptLevel , "      
          +DatabaseColumn.TOrgUser.picturlUrl +" = @picturlUrl , "
          +DatabaseColumn.TOrgUser.picturlPath +" = @picturlPath , "   
          +DatabaseColumn.TOrgUser.presence +" = @presence , "
          +DatabaseColumn.TOrgUser.online +" = @online , "
          +DatabaseColumn.TOrgUser.accountStatus +" = @accountStatus , "          
          +DatabaseColumn.TOrgUser.updateDate +" = @updateDate , "
          +DatabaseColumn.TOrgUser.pictureUpdateDate +" = @pictureUpdateDate"
          +" where "+DatabaseColumn.TOrgUser.userName+" = @userName";
      return query;
    }
    /// <summary>
    /// The WHERE clause needs both deptCd and userName, so a user's other department assignments
    /// are not touched.
    /// </summary>
    private string updateOrgQuery(OrgList data) {
      String query = "UPDATE "+DatabaseColumn.TOrg.TABLE_NAME+" SET "
          +DatabaseColumn.TOrg.deptCd +" = @deptCd , "
          +DatabaseColumn.TOrg.userName +" = @userName , "
          +DatabaseColumn.TOrg.displayOrder +" = @displayOrder , "
          +DatabaseColumn.TOrg.rooCd +" = @rooCd , "
          +DatabaseColumn.TOrg.rooName +" = @rooName , "
          +DatabaseColumn.TOrg.useYn +" = @useYn , "
          +DatabaseColumn.TOrg.updateDate +" = @updateDate,"
          +DatabaseColumn.TOrg.mammYn +" = @mammYn"
          +" where "+DatabaseColumn.TOrg.deptCd+" = @deptCd and "+DatabaseColumn.TOrg.userName+" = @userName";    
      return query;
    }
    /// <summary>
    /// Columns and VALUES placeholders are listed in the same order, so entries must be added or
    /// removed in both lists together.
    /// </summary>
    private string insertOrgDeptQuery(OrganizationData data) {
      String query = "INSERT INTO "+DatabaseColumn.TOrgDept.TABLE_NAME+" ( "
          +DatabaseColumn.TOrgDept.deptCd+" , "
          +DatabaseColumn.TOrgDept.deptName+" , "
          +DatabaseColumn.TOrgDept.fullDeptName+" , "
          +DatabaseColumn.TOrgDept.parentDeptCd+" , "          
          +DatabaseColumn.TOrgDept.deptLevel+" , "
          +DatabaseColumn.TOrgDept.displayOrder+" , "
          +DatabaseColumn.TOrgDept.updateDate
          +" ) VALUES ( "
          +" @deptCd , "
          +" @deptName , "
          +" @fullDeptName , "
          +" @parentDeptCd , "
          +" @deptLevel , "
          +" @displayOrder , "
          +" @updateDate "
          +" ) ";      
        return query;
    }
    private string insertOrgUserQuery(OrganizationData data) {
      String query = "INSERT INTO "+DatabaseColumn.TOrgUser.TABLE_NAME+" ( "
          +DatabaseColumn.TOrgUser.userName+" , "
          +DatabaseColumn.TOrgUser.nickName+" , "
          +DatabaseColumn.TOrgUser.phoneNum+" , "
          +DatabaseColumn.TOrgUser.corpPhone+" , "
          +DatabaseColumn.TOrgUser.corpMobile+" , "          
          +DatabaseColumn.TOrgUser.rank+" , "
          +DatabaseColumn.TOrgUser.virtualUser+" , "
          +DatabaseColumn.TOrgUser.realUser+" , "
          +DatabaseColumn.TOrgUser.rankCd+" , "
          +DatabaseColumn.TOrgUser.deptCd+" , "
          +DatabaseColumn.TOrgUser.selDeptLevel+" , "
          +DatabaseColumn.TOrgUser.picturlUrl+" , "
          +DatabaseColumn.TOrgUser.picturlPath+" , "
          +DatabaseColumn.TOrgUser.presence+" , "
          +DatabaseColumn.TOrgUser.online+" , "
          +DatabaseColumn.TOrgUser.accountStatus+" , "
          +DatabaseColumn.TOrgUser.updateDate+" , "
          +DatabaseColumn.TOrgUser.pictureUpdateDate
          +" ) VALUES ( "
          +" @userName , "
          +"@name , "
          +" @phoneNum , "
          +" @corpPhone , "
          +" @corpMobile , "
          +" @rank , "
          +" @virtualUser , "
          +" @realUser , "
          +" @rankCd , "
          +" @deptCd , "
          +" @selDeptLevel , "
          +" @picturlUrl , "
          +" @picturlPath , "
          +" @presence , "
          +" @online , "
          +" @accountStatus , "
          +" @updateDate , "
          +" @pictureUpdateDate "
          +" ) ";      
        return query;
    }
    /// <summary>
    /// Inserts one assignment row with the same eight placeholders that updateOrgQuery sets.
    /// </summary>
    private string insertOrgQuery(OrgList data) {
      String query = "INSERT INTO "+DatabaseColumn.TOrg.TABLE_NAME+" ( "
          +DatabaseColumn.TOrg.deptCd+" , "
          +DatabaseColumn.TOrg.userName+" , "
          +DatabaseColumn.TOrg.displayOrder+" , "
          +DatabaseColumn.TOrg.rooCd+" , "
          +DatabaseColumn.TOrg.rooName+" , "          
          +DatabaseColumn.TOrg.useYn+" , "
          +DatabaseColumn.TOrg.updateDate+" , "
          +DatabaseColumn.TOrg.mammYn
          +" ) VALUES ( "
          +" @deptCd , "
          +" @userName , "
          +" @displayOrder , "
          +" @rooCd , "
          +" @rooName , "
          +" @useYn , "
          +" @updateDate , "
          +" @mammYn"
          +" ) ";      
        return query;
    }
    
    /// <summary>
    /// Returns the newest updateDate found in any of the three tables, as text, or "" when
    /// DataBaseManager reports that no database exists.
    /// </summary>
    public string getLastDate() {
      if(!DataBaseManager.getInstance().isExistsDb())return "";
      
      string max = "";

      // The outer MAX takes the largest of the per-table maxima. An empty table contributes NULL,
      // which MAX skips. If all three tables are empty the result is NULL, and DBNull.ToString()
      // turns that into "". updateDate values are compared as stored, so text values compare
      // character by character.
      String query = "select max(ud) updateDate from  (select max(updateDate) ud from t_org where STRFTIME('%Y%m%d%H%M%S',datetime('now','localtime'))  "
          +" union select max(updateDate) ud from t_orgDept where STRFTIME('%Y%m%d%H%M%S',datetime('now','localtime'))  "
          +" union  select max(updateDate) ud  from t_orgUser ) org where STRFTIME('%Y%m%d%H%M%S',datetime('now','localtime')) ";

      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      var rdr = cmd.ExecuteReader();

      // The aggregate gives a single row, so the loop body runs at most once.
      while (rdr.Read())
      {
        max = rdr["updateDate"].ToString();
        System.Console.WriteLine("getLastDate = "+max);
      }
      rdr.Close();
      return max;
    }
    /// <summary>
    /// The CTE starts from departmentId and keeps adding departments whose parentdeptcd is already
    /// in the set, which yields the whole subtree. For example, with A over B over C, starting at A
    /// collects {A, B, C}. Users whose own deptCd is in that set are returned once each, minus the
    /// instance's userName, and only userName is filled in. An unknown departmentId gives an empty
    /// list.
    /// </summary>
    public List<OrganizationData> getAllOrganizationId(string departmentId) {
      List<OrganizationData> userIdAll = new List<OrganizationData>();

      var query = "with deptTmp ( dcd ) "
          + " as ( select deptcd from t_orgdept where deptcd = @deptCd "
          + " union all select deptcd from t_orgdept inner join deptTmp on t_orgdept.parentdeptcd = deptTmp.dcd ) "
          + " select distinct username from t_orguser  "
          + "  inner join  deptTmp on t_orguser.deptCd =  deptTmp.dcd "
          + " where t_orguser.userName != @userName";
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      cmd.Parameters.Add(new SQLiteParameter("@deptCd", departmentId));
      cmd.Parameters.Add(new SQLiteParameter("@userName", userName ?? ""));
      var rdr = cmd.ExecuteReader();

      OrganizationData userPerson = null;

      while (rdr.Read())
      {
        userPerson = new OrganizationData();

        userPerson.userName = rdr[DatabaseColumn.TOrgUser.userName].ToString().Trim();
        userIdAll.Add(userPerson);
      }
      rdr.Close();
      return userIdAll;
    }
    
    /// <summary>
    /// Uses the same subtree walk as getAllOrganizationId but without leaving out the current user.
    /// It then loads full records for the collected names through getOrgUserListData.
    /// </summary>
    public List<OrganizationData> getAllOrganizationData(String departmentId) {
      string query = "with deptTmp ( dcd ) "
          + " as ( select deptcd from t_orgdept where deptcd = @deptCd "
          + " union all select deptcd from t_orgdept inner join deptTmp on t_orgdept.parentdeptcd = deptTmp.dcd ) "
          + " select distinct username from t_orguser  "
          + "  inner join  deptTmp on t_orguser.deptCd =  deptTmp.dcd ";
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      cmd.Parameters.Add(new SQLiteParameter("@deptCd", departmentId));
      var rdr = cmd.ExecuteReader();

      // Builds a comma list with a trailing comma that is cut off afterwards. For example, users
      // kim and lee give "kim,lee," and then "kim,lee".
      string userId = "";
      while (rdr.Read())
      {
        string username = rdr[DatabaseColumn.TOrgUser.userName].ToString().Trim();
        userId += username;
        userId += ",";
      }
      rdr.Close();
      // Returns early for an empty subtree, so getOrgUserListData is never called with an empty
      // name list.
      if (userId.Length == 0) return new List<OrganizationData>();
      userId = userId.Substring(0, userId.Length-1);
      return getOrgUserListData(userId);
    }
    
    /// <summary>
    /// This CTE walks upward: it starts at targetDeptcd and then adds each node's parentdeptcd,
    /// collecting the department and all its ancestors. The result is true when the user has an
    /// assignment row in any of them. For example, with A over B over C, a user assigned to B
    /// checked against C gives a count of 1 and so true.
    /// </summary>
    public bool isIncludeDepartment(string userid , string targetDeptcd) {
      bool isInclude = false;
      String query = " with deptTmp (dcd) as "
          + "(select deptcd from t_orgdept where deptcd = @deptCd "
          + "union all select parentdeptcd from t_orgdept inner join deptTmp "
          + "on t_orgdept.deptcd = deptTmp.dcd)  "
          + "select count(*) from deptTmp , t_org where deptTmp.dcd = t_org.deptcd and username = @userId";
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      cmd.Parameters.Add(new SQLiteParameter("@deptCd", targetDeptcd));
      cmd.Parameters.Add(new SQLiteParameter("@userId", userid));
      // COUNT(*) always returns one value, so ExecuteScalar never comes back empty here, and any
      // count above zero means true.
      var count = Convert.ToInt32(cmd.ExecuteScalar());
      isInclude = count > 0;
      System.Console.WriteLine("mylist getGroupLastDate = "+count);
    
      return isInclude;
    }

    // 현재 부서의 포함된 하위 부서의 사용자까지 Count 한다.
    public int departmentIncludedUserCount(String departmentId) {
      int resultCnt = 0;
      string query = "with deptTmp ( dcd ) as "
          + "( select deptcd from t_orgdept where deptcd = @deptCd "
          + "union all  select deptcd from t_orgdept inner join deptTmp on t_orgdept.parentdeptcd = deptTmp.dcd) "
          + " select count(*) from t_orguser  "
          + " inner join  deptTmp on t_orguser.deptCd =  deptTmp.dcd "
          + "where t_orguser.userName != @userName";

      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      cmd.Parameters.Add(new SQLiteParameter("@deptCd", departmentId));
      cmd.Parameters.Add(new SQLiteParameter("@userName", userName ?? ""));
      resultCnt = Convert.ToInt32(cmd.ExecuteScalar());

      System.Console.WriteLine("departmentIncludedUserCount = "+resultCnt); 
      return resultCnt;
    }

    /// <summary>
    /// With a null or empty departmentId it lists the top-level departments. Otherwise it lists, in
    /// this order: the department's members except those with rooCd '9999', its child departments,
    /// and then the '9999' members. Every entry gets depth = level, and the shared organizationData
    /// list is returned.
    /// </summary>
    public List<OrganizationData> getOrganizationData(int level , string departmentId) {
      // The field is public and could have been set to null from outside, so it is recreated in
      // that case instead of being cleared.
      if (organizationData == null) {
        organizationData = new List<OrganizationData>();
      } else {
        organizationData.Clear();
      }
      if (departmentId == null || departmentId.Length == 0 ) {
        string hospitalSel = UtilConfig.GetSetting(System.Windows.Forms.Application.ExecutablePath , "HOSPITAL");
        var hpDcode = UtilCore.getHospitalDCode(hospitalSel);
        // 최상위 부서 조회.
        var query = "select * from T_OrgDept  where parentDeptCd = '0001' order by displayOrder , deptName ";
        var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
        var rdr = cmd.ExecuteReader();
  
        while (rdr.Read())
        {
          OrganizationData dataDept = getOrgDept(rdr);
  
          dataDept.depth = level;
          organizationData.Add(dataDept);
        }
        rdr.Close();
  
      } else {
        // 해당 부서의 사용자 정보 조회. (회장은 별도 목록)
        var query = " select * from t_org , t_orguser "
            + " where t_org.username = t_orguser.username and t_org.deptcd = @deptCd"
            + " and t_org.rooCd <> '9999' "
            + " order by roocd , rankcd , nickname ";
        var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
        cmd.Parameters.Add(new SQLiteParameter("@deptCd", departmentId));
        var rdr = cmd.ExecuteReader();

        while (rdr.Read())
        {
          OrganizationData dataUser = getOrgUser(rdr);
  
          dataUser.depth = level;
          organizationData.Add(dataUser);
        }
        rdr.Close();
        
        // 해당 폴더 하위 조직도 조회.
        var deptQuery = "select * from T_OrgDept  where parentDeptCd = @deptCd order by displayOrder , deptName ";
        
        var deptCmd = DataBaseManager.getInstance().sqlSelectedCommand(deptQuery);
        deptCmd.Parameters.Add(new SQLiteParameter("@deptCd", departmentId));
        var deptRdr = deptCmd.ExecuteReader();
  
        while (deptRdr.Read())
        {
          OrganizationData dataDept = getOrgDept(deptRdr);
  
          dataDept.depth = level;
          organizationData.Add(dataDept);
        }
        deptRdr.Close();

        // 회장은 별도 목록으로 마지막에 조회.
        var hqQuery = " select * from t_org , t_orguser "
            + " where t_org.username = t_orguser.username and t_org.deptcd = @deptCd"
            + " and t_org.rooCd = '9999' "
            + " order by roocd , rankcd , nickname ";
        var hqCmd = DataBaseManager.getInstance().sqlSelectedCommand(hqQuery);
        hqCmd.Parameters.Add(new SQLiteParameter("@deptCd", departmentId));
        var hqRdr = hqCmd.ExecuteReader();

        while (hqRdr.Read())
        {
          OrganizationData dataUser = getOrgUser(hqRdr);
  
          dataUser.depth = level;
          organizationData.Add(dataUser);
        }
        hqRdr.Close();
      }
      

      return organizationData;

    }
    
    /// <summary>
    /// Finds users whose nickname or department name contains searchData. For each match it also
    /// builds a '/'-joined string of the names of the user's department and all its ancestors. A
    /// user with several department assignments can appear once for each assignment that matches.
    /// </summary>
    public List<OrganizationData> getOrgSearchData(string searchData) {
      if (organizationData == null) {
        organizationData = new List<OrganizationData>();
      } else {
        organizationData.Clear();
      }
      
      var query = "select t_org.username, t_org.deptcd , t_orguser.nickName , " 
      + "t_orguser.presence , t_orguser.online , "
      + " t_orguser.picturlUrl , t_orguser.picturlPath , "
      + " ( with rdept (cd, name) as " 
      + " ( select parentdeptcd, deptname "
      + "  from t_orgdept "
      + "  where deptcd = t_org.deptcd "
      + "  union  select parentdeptcd , deptname from t_orgdept, rdept "
      + "  where t_orgdept.deptcd = rdept.cd "
      + "  ) "
      + " select  GROUP_CONCAT(name ,'/') AS name "
      + " from rdept) "
      + " as deptname "
      + " from t_org, t_orguser, t_orgdept "
      + " where t_org.username = t_orguser.username "
      + " and t_org.deptcd = t_orgdept.deptcd "
      + " and ( t_orguser.nickname like @search "
      + " or t_orgdept.deptname like @search "
      + " )";
      
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      // The term is wrapped in % on both sides. For example, "kim" becomes "%kim%". A null
      // searchData becomes "%%" and matches every non-null name, and any % or _ the user types
      // acts as a LIKE wildcard.
      cmd.Parameters.Add(new SQLiteParameter("@search", "%"+searchData+"%"));
       var rdr = cmd.ExecuteReader();

       while (rdr.Read())
        {
        OrganizationData dataUser = getSearchData(rdr);
         organizationData.Add(dataUser);
        }
      rdr.Close();
      
      return organizationData;
      
    }

    /// <summary>
    /// Returns the nicknames of the given users joined by commas in a single string. With no
    /// matching users, GROUP_CONCAT still yields one row holding NULL, which becomes "". The order
    /// of the names is not tied to the order of userIds.
    /// </summary>
    public String getUserName(String userIds) {
      String nickNames = "";
      var query = " select GROUP_CONCAT(nickname ,',') as nickName from t_orguser where username in ( "
          + UtilCore.getInQuery(userIds) +")";
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      var rdr = cmd.ExecuteReader();

      while (rdr.Read())
      {
        nickNames = rdr[DatabaseColumn.TOrgUser.nickName].ToString().Trim();
      }
      rdr.Close();
      
      return nickNames;
    }
    
    /// <summary>
    /// The LEFT OUTER JOIN keeps users who have no assignment row; their assignment columns come
    /// back NULL. A user with several assignments yields one entry per assignment. The subquery
    /// picks the rooName of the assignment that has mammyn = 1.
    /// </summary>
    public List<OrganizationData> getOrgUserListData(String userIds) {
      List<OrganizationData> userIdList = new List<OrganizationData>();
      
      var query = " select t_orguser.* , t_org.* ,  "
          +" ( select rooname from t_org where t_org.username = t_orguser.username and mammyn = 1 limit 1 ) rooname " 
          +" from t_orguser left outer join "
          +" t_org "
          +" on t_orguser.username = t_org.username "
          +" where t_orguser.username in ("+UtilCore.getInQuery(userIds) +") order by t_orguser.nickname ";
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      var rdr = cmd.ExecuteReader();

      while (rdr.Read())
      {
        // getOrgUser copes with the left join: for a user with no assignment, the NULL
        // displayOrder fails the int cast, the exception is caught, and the value becomes 0.
        OrganizationData dataUser = getOrgUser(rdr);

        userIdList.Add(dataUser);
      }
      rdr.Close();
      return userIdList;
    }
    
    /// <summary>
    /// Returns one entry for each department the user is assigned to. They are sorted by rooName,
    /// and within equal rooName the row with mammyn 1 comes first.
    /// </summary>
    public List<OrganizationData> getOrgListByUserId(String userId) {
      List<OrganizationData> orgList = new List<OrganizationData>();
      
      var query = " select  t_orgdept.*, t_orguser.* , t_org.*  from t_org , t_orguser, t_orgdept "
        +" where t_org.username = t_orguser.username and  t_org.deptcd = t_orgdept.deptcd "
        +" and t_orguser.username = @userId order by t_org.rooName, mammyn desc ";
      
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      cmd.Parameters.Add(new SQLiteParameter("@userId", userId));
      var rdr = cmd.ExecuteReader();

      while (rdr.Read())
      {
        OrganizationData dataUser = getOrgUserByUserId(rdr);
        orgList.Add(dataUser);
      }
      rdr.Close();
      return orgList;
    }

    /// <summary>
    /// There is no WHERE clause, so every user row gets online = 0.
    /// </summary>
    public void setAllOffline() {
      string updateQuery = "update "+DatabaseColumn.TOrgUser.TABLE_NAME+" set online = 0";
      DataBaseManager.getInstance().sqlCommandExecute(updateQuery);
    }
    /// <summary>
    /// Writes presence and online for a single userName. An unknown name changes no rows and raises
    /// nothing.
    /// </summary>
    public void setPresenceUpdate( string userName, int presence ,int online ) {
      string updateQuery = "update "+DatabaseColumn.TOrgUser.TABLE_NAME+" set "
         +"presence = @presence,"
         +"online = @online"
          +" where "+DatabaseColumn.TOrgUser.userName+" =@userName";
      SQLiteCommand cmd = new SQLiteCommand(updateQuery, DataBaseManager.getInstance().sqliteConn);
      cmd.Parameters.AddWithValue("@presence", presence);
      cmd.Parameters.AddWithValue("@online", online);
      cmd.Parameters.AddWithValue("@userName", textOf(userName));
      cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Clears mammYn on every assignment row of the user.
    /// </summary>
    public void resetMammYn( string userName) {
      string updateQuery = "update "+DatabaseColumn.TOrg.TABLE_NAME+" set "
          +"mammYn = 0"    
          +" where "+DatabaseColumn.TOrg.userName+" =@userName";
      SQLiteCommand cmd = new SQLiteCommand(updateQuery, DataBaseManager.getInstance().sqliteConn);
      cmd.Parameters.AddWithValue("@userName", textOf(userName));
      cmd.ExecuteNonQuery();
    }
    
    /// <summary>
    /// Sets mammYn on the user's row in a single department. Calling resetMammYn first leaves only
    /// that (userName, deptCd) row flagged.
    /// </summary>
    public void setMammYn( string userName , string deptCd) {
      string updateQuery = "update "+DatabaseColumn.TOrg.TABLE_NAME+" set "
          +"mammYn = 1"    
          +" where "+DatabaseColumn.TOrg.userName+" =@userName and "
          +DatabaseColumn.TOrg.deptCd+" =@deptCd";
      SQLiteCommand cmd = new SQLiteCommand(updateQuery, DataBaseManager.getInstance().sqliteConn);
      cmd.Parameters.AddWithValue("@userName", textOf(userName));
      cmd.Parameters.AddWithValue("@deptCd", textOf(deptCd));
      cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// The inner join with assignments means a user with no assignment row gets back an empty
    /// OrganizationData, not null. With several rows the last one read wins, and the query has no
    /// ORDER BY to fix which one that is.
    /// </summary>
    public OrganizationData getOrgUserData(String userName) {

      OrganizationData orgUserData = new OrganizationData();

      var query = " select * from t_org , t_orguser  where t_org.username = t_orguser.username and "
        +"t_orguser.username = @userName ";
      
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      cmd.Parameters.Add(new SQLiteParameter("@userName", userName));
      var rdr = cmd.ExecuteReader();

      while (rdr.Read())
      {
        orgUserData = getOrgUser(rdr);
      }
      rdr.Close();
      return orgUserData;

    }
    /// <summary>
    /// Like getOrgUserData but also joins the department, so fullDeptName comes from the department
    /// named on whichever assignment row is read last.
    /// </summary>
    public OrganizationData getOrgUserInfoData(String userName) {

      OrganizationData orgUserData = new OrganizationData();

      var query = " select * from t_org , t_orguser , t_orgDept "
          +" where t_org.username = t_orguser.username and t_org.deptcd = t_orgdept.deptcd and "
          +" t_orguser.username = @userName ";
      
      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      cmd.Parameters.Add(new SQLiteParameter("@userName", userName));
      var rdr = cmd.ExecuteReader();

      while (rdr.Read())
      {
        orgUserData = getOrgUserInfo(rdr);
      }
      rdr.Close();
      return orgUserData;

    }
    
    /// <summary>
    /// Counts every user row, with no exclusions.
    /// </summary>
    public int getOrgUserCount() {
      int resultCnt = 0;
      string query = "select count(*) from t_orguser ";

      var cmd = DataBaseManager.getInstance().sqlSelectedCommand(query);
      resultCnt = Convert.ToInt32(cmd.ExecuteScalar());
  
      System.Console.WriteLine("departmentIncludedUserCount = "+resultCnt); 
      return resultCnt;
    }

    /// <summary>
    /// Maps a department row. departmentYN = 1 marks it as a department in lists that mix
    /// departments and users. fullDeptName is not read, and a NULL displayOrder makes the int cast
    /// throw.
    /// </summary>
    private OrganizationData getOrgDept(SQLiteDataReader rdr) {
      OrganizationData dataDept = new OrganizationData();
  
      dataDept.deptCd = rdr[DatabaseColumn.TOrgDept.deptCd].ToString().Trim();
      dataDept.deptName = rdr[DatabaseColumn.TOrgDept.deptName].ToString().Trim();
      dataDept.parentDeptCd = rdr[DatabaseColumn.TOrgDept.parentDeptCd].ToString().Trim();
      dataDept.displayOrder = (int)rdr[DatabaseColumn.TOrgDept.displayOrder];
      dataDept.deptLevel = rdr[DatabaseColumn.TOrgDept.deptLevel].ToString().Trim();
      dataDept.updateDate = rdr[DatabaseColumn.TOrgDept.updateDate].ToString().Trim();
      dataDept.departmentYN = 1;
      
      return dataDept;
    }
    
    /// <summary>
    /// Maps a user row that may carry assignment columns. departmentYN = 0 marks it as a user. The
    /// columns read outside the try blocks must be present, and presence, online and virtualUser
    /// must hold integers, or the read throws.
    /// </summary>
    private OrganizationData getOrgUser(SQLiteDataReader rdr) {
     OrganizationData dataUser = new OrganizationData();
  
      dataUser.userName = rdr[DatabaseColumn.TOrgUser.userName].ToString().Trim();
      dataUser.nickName = rdr[DatabaseColumn.TOrgUser.nickName].ToString().Trim();
      dataUser.phoneNum = rdr[DatabaseColumn.TOrgUser.phoneNum].ToString().Trim();
      dataUser.corpPhone = rdr[DatabaseColumn.TOrgUser.corpPhone].ToString().Trim();
      dataUser.corpMobile = rdr[DatabaseColumn.TOrgUser.corpMobile].ToString().Trim();
      dataUser.rank = rdr[DatabaseColumn.TOrgUser.rank].ToString().Trim();
      dataUser.virtualUser = (int)rdr[DatabaseColumn.TOrgUser.virtualUser];
      dataUser.realUser = rdr[DatabaseColumn.TOrgUser.realUser].ToString().Trim();
      dataUser.deptCd = rdr[DatabaseColumn.TOrgUser.deptCd].ToString().Trim();
      dataUser.selDeptLevel = rdr[DatabaseColumn.TOrgUser.selDeptLevel].ToString().Trim();
      dataUser.picturlUrl = rdr[DatabaseColumn.TOrgUser.picturlUrl].ToString().Trim();
      dataUser.picturlPath = rdr[DatabaseColumn.TOrgUser.picturlPath].ToString().Trim();
      dataUser.updateDate = rdr[DatabaseColumn.TOrgUser.updateDate].ToString().Trim();
      dataUser.presence = (int)rdr[DatabaseColumn.TOrgUser.presence];
      dataUser.online = (int)rdr[DatabaseColumn.TOrgUser.online];
      dataUser.rankCd = rdr[DatabaseColumn.TOrgUser.rankCd].ToString().Trim();
      dataUser.entComYear = rdr[DatabaseColumn.TOrgUser.entComYear].ToString().Trim();
      
      // These three assignment fields fall back to "" or 0 when the read or cast fails. That
      // covers the NULLs that getOrgUserListData's outer join produces.
      try {
        dataUser.rooName = rdr[DatabaseColumn.TOrg.rooName].ToString().Trim();
      } catch (Exception) {
        dataUser.rooName = "";
      }
      try {
        dataUser.displayOrder = (int)rdr[DatabaseColumn.TOrg.displayOrder];
      } catch (Exception){
        dataUser.displayOrder = 0;
      }
      try {
        dataUser.rooCd = rdr[DatabaseColumn.TOrg.rooCd].ToString().Trim();
      } catch (Exception) {
        dataUser.rooCd = "";
      }
      
      dataUser.departmentYN = 0;
  
      return dataUser;
    }
    
    /// <summary>
    /// Maps a row joining department, user and assignment. selDeptLevel and deptLevel both come
    /// from the department's deptLevel, and deptCd and deptName come from the department table.
    /// </summary>
    private OrganizationData getOrgUserByUserId(SQLiteDataReader rdr) {
      OrganizationData dataUser = new OrganizationData();
  
       dataUser.userName = rdr[DatabaseColumn.TOrgUser.userName].ToString().Trim();
       dataUser.nickName = rdr[DatabaseColumn.TOrgUser.nickName].ToString().Trim();
       dataUser.phoneNum = rdr[DatabaseColumn.TOrgUser.phoneNum].ToString().Trim();
       dataUser.corpPhone = rdr[DatabaseColumn.TOrgUser.corpPhone].ToString().Trim();
       dataUser.corpMobile = rdr[DatabaseColumn.TOrgUser.corpMobile].ToString().Trim();
       dataUser.rank = rdr[DatabaseColumn.TOrgUser.rank].ToString().Trim();
       dataUser.virtualUser = (int)rdr[DatabaseColumn.TOrgUser.virtualUser];
       dataUser.realUser = rdr[DatabaseColumn.TOrgUser.realUser].ToString().Trim();
       dataUser.selDeptLevel = rdr[DatabaseColumn.TOrgDept.deptLevel].ToString().Trim();
       dataUser.deptLevel = rdr[DatabaseColumn.TOrgDept.deptLevel].ToString().Trim();
       dataUser.picturlUrl = rdr[DatabaseColumn.TOrgUser.picturlUrl].ToString().Trim();
       dataUser.picturlPath = rdr[DatabaseColumn.TOrgUser.picturlPath].ToString().Trim();
       dataUser.updateDate = rdr[DatabaseColumn.TOrgUser.updateDate].ToString().Trim();
       dataUser.rooName = rdr[DatabaseColumn.TOrg.rooName].ToString().Trim();
       dataUser.displayOrder = (int)rdr[DatabaseColumn.TOrg.displayOrder];
       dataUser.presence = (int)rdr[DatabaseColumn.TOrgUser.presence];
       dataUser.online = (int)rdr[DatabaseColumn.TOrgUser.online];
       dataUser.rooCd = rdr[DatabaseColumn.TOrg.rooCd].ToString().Trim();
       dataUser.rankCd = rdr[DatabaseColumn.TOrgUser.rankCd].ToString().Trim();
       dataUser.entComYear = rdr[DatabaseColumn.TOrgUser.entComYear].ToString().Trim();
       // Here departmentYN holds the row's mammYn flag, not the 0/1 department-or-user marker used
       // by the other mappers.
       dataUser.departmentYN = (int)rdr[DatabaseColumn.TOrg.mammYn];
       dataUser.deptCd = rdr[DatabaseColumn.TOrgDept.deptCd].ToString().Trim();
       dataUser.deptName = rdr[DatabaseColumn.TOrgDept.deptName].ToString().Trim();

      return dataUser;
    }
    
    /// <summary>
    /// Same fields as getOrgUser plus fullDeptName from the joined department. It reads the
    /// assignment columns directly with no fallback, so their NULLs would throw.
    /// </summary>
    private OrganizationData getOrgUserInfo(SQLiteDataReader rdr) {
     OrganizationData dataUser = new OrganizationData();
  
      dataUser.userName = rdr[DatabaseColumn.TOrgUser.userName].ToString().Trim();
      dataUser.nickName = rdr[DatabaseColumn.TOrgUser.nickName].ToString().Trim();
      dataUser.phoneNum = rdr[DatabaseColumn.TOrgUser.phoneNum].ToString().Trim();
      dataUser.corpPhone = rdr[DatabaseColumn.TOrgUser.corpPhone].ToString().Trim();
      dataUser.corpMobile = rdr[DatabaseColumn.TOrgUser.corpMobile].ToString().Trim();
      dataUser.rank = rdr[DatabaseColumn.TOrgUser.rank].ToString().Trim();
      dataUser.virtualUser = (int)rdr[DatabaseColumn.TOrgUser.virtualUser];
      dataUser.realUser = rdr[DatabaseColumn.TOrgUser.realUser].ToString().Trim();
      dataUser.deptCd = rdr[DatabaseColumn.TOrgUser.deptCd].ToString().Trim();
      dataUser.selDeptLevel = rdr[DatabaseColumn.TOrgUser.selDeptLevel].ToString().Trim();
      dataUser.picturlUrl = rdr[DatabaseColumn.TOrgUser.picturlUrl].ToString().Trim();
      dataUser.picturlPath = rdr[DatabaseColumn.TOrgUser.picturlPath].ToString().Trim();
      dataUser.updateDate = rdr[DatabaseColumn.TOrgUser.updateDate].ToString().Trim();
      dataUser.rooName = rdr[DatabaseColumn.TOrg.rooName].ToString().Trim();
      dataUser.displayOrder = (int)rdr[DatabaseColumn.TOrg.displayOrder];
      dataUser.presence = (int)rdr[DatabaseColumn.TOrgUser.presence];
      dataUser.online = (int)rdr[DatabaseColumn.TOrgUser.online];
      dataUser.rooCd = rdr[DatabaseColumn.TOrg.rooCd].ToString().Trim();
      dataUser.rankCd = rdr[DatabaseColumn.TOrgUser.rankCd].ToString().Trim();
      dataUser.entComYear = rdr[DatabaseColumn.TOrgUser.entComYear].ToString().Trim();
      dataUser.fullDeptName = rdr[DatabaseColumn.TOrgDept.fullDeptName].ToString().Trim();
           
      dataUser.departmentYN = 0;
  
      return dataUser;
    }
    
    /// <summary>
    /// Fills only the columns that getOrgSearchData selects. The '/'-joined department path goes
    /// into fullDeptName.
    /// </summary>
    private OrganizationData getSearchData(SQLiteDataReader rdr) {
      OrganizationData dataUser = new OrganizationData();
  
       dataUser.userName = rdr[DatabaseColumn.TOrg.userName].ToString().Trim();
       dataUser.nickName = rdr[DatabaseColumn.TOrgUser.nickName].ToString().Trim();
       dataUser.deptCd = rdr[DatabaseColumn.TOrg.deptCd].ToString().Trim();
       dataUser.presence = (int)rdr[DatabaseColumn.TOrgUser.presence];
       dataUser.online = (int)rdr[DatabaseColumn.TOrgUser.online];
       dataUser.picturlUrl = rdr[DatabaseColumn.TOrgUser.picturlUrl].ToString().Trim();
       dataUser.picturlPath = rdr[DatabaseColumn.TOrgUser.picturlPath].ToString().Trim();
       // "deptname" is the alias of the computed path column, so it is read by that literal name
       // rather than through DatabaseColumn.
       dataUser.fullDeptName = rdr["deptname"].ToString().Trim();
       
       
       dataUser.departmentYN = 0;
  
      return dataUser;
    }

  }
}
