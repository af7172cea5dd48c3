/*
 * Parses one organization sync answer and passes each department, user and membership row to the
 * shared OrganizationDataManager, with every add running inside one transaction on the
 * DataBaseManager singleton. process clears the manager's counters before the first add and logs
 * their text after the last step, whether the pass committed or rolled back.
 */
using GALSATOR.ET.UM.UM001.Data;
using GALSATOR.ET.UM.UM001.Util;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Stores the organization rows changed since the asked date (departments, users, then
    /// memberships) in one transaction; any error rolls the whole pass back.
    /// </summary>
    class MsgS2COrganizationList
    {
        private string msg;
        /// <summary>
        /// Receives every parsed row; its add methods run inside the transaction that process
        /// opens.
        /// </summary>
        public OrganizationDataManager _organizationManager;

        public MsgS2COrganizationList(string msg, OrganizationDataManager _organizationManager)
        {
            this.msg = msg;
            this._organizationManager = _organizationManager;
        }

        /// <summary>
        /// JObject.Parse runs before the transaction begins, so malformed JSON throws out to the
        /// caller with nothing begun, rolled back or logged.
        /// </summary>
        public void process()
        {
            /*
            deptList=부서 목록
                deptCd=부서코드, deptName=부서명, fullDeptName=전체부서명, parentDeptCd=상위부서코드, deptLevel=부서레벨,
                displayOrder=정렬순서, useYn=사용여부(0 사용), updateDate=수정일시
            userList=사용자 목록
                userName=사용자ID, nickName=이름, phoneNum=전화번호, corpPhone=내선번호, corpMobile=업무용휴대폰, rank=직위,
                rankCd=직위코드, deptCd=주부서코드, virtualUser=가상계정여부, realUser=실계정ID, entComYear=입사년도,
                selDeptLevel=부서레벨, picturlUrl=사진URL, picturlPath=사진경로, presence=상태, online=접속여부,
                accountStatus=계정상태(0 재직), updateDate=수정일시, pictureUpdateDate=사진수정일시
            orgList=소속 목록
                deptCd=부서코드, userName=사용자ID, displayOrder=정렬순서, rooCd=직책코드, rooName=직책명,
                useYn=사용여부(0 사용), updateDate=수정일시, mammYn=주부서여부
            */
            JObject jo = JObject.Parse(msg);

            _organizationManager.cleanCnt();
            DataBaseManager.getInstance().beginTransaction();
            try
            {
                // If deptList, userList or orgList is absent, the JArray cast gives null and the
                // foreach throws, which the catch turns into a rollback; an empty array just adds
                // nothing.
                foreach (JObject jd in (JArray)jo["data"]["deptList"])
                {
                    OrganizationData dept = new OrganizationData();
                    // A missing key gives a null JValue whose ToString throws, so one incomplete
                    // row rolls back every row of the pass, including those already added.
                    dept.deptCd = ((JValue)jd["deptCd"]).ToString();
                    dept.deptName = ((JValue)jd["deptName"]).ToString();
                    dept.fullDeptName = ((JValue)jd["fullDeptName"]).ToString();
                    dept.parentDeptCd = ((JValue)jd["parentDeptCd"]).ToString();
                    dept.deptLevel = ((JValue)jd["deptLevel"]).ToString();
                    // int.Parse accepts the text of a JSON number or a numeric string, 5 or "5"
                    // both giving 5, while text such as "A" throws FormatException and rolls the
                    // pass back.
                    dept.displayOrder = int.Parse(((JValue)jd["displayOrder"]).ToString());
                    dept.useYn = int.Parse(((JValue)jd["useYn"]).ToString());
                    dept.updateDate = ((JValue)jd["updateDate"]).ToString();
                    _organizationManager.addOrgDept(dept);
                }

                foreach (JObject ju in (JArray)jo["data"]["userList"])
                {
                    OrganizationData user = new OrganizationData();
                    user.userName = ((JValue)ju["userName"]).ToString();
                    user.nickName = ((JValue)ju["nickName"]).ToString();
                    user.phoneNum = ((JValue)ju["phoneNum"]).ToString();
                    user.corpPhone = ((JValue)ju["corpPhone"]).ToString();
                    user.corpMobile = ((JValue)ju["corpMobile"]).ToString();
                    user.rank = ((JValue)ju["rank"]).ToString();
                    user.rankCd = ((JValue)ju["rankCd"]).ToString();
                    user.deptCd = ((JValue)ju["deptCd"]).ToString();
                    // virtualUser, presence, online and accountStatus are the only user fields
                    // parsed as numbers; the rest, dates included, stay as text.
                    user.virtualUser = int.Parse(((JValue)ju["virtualUser"]).ToString());
                    user.realUser = ((JValue)ju["realUser"]).ToString();
                    user.entComYear = ((JValue)ju["entComYear"]).ToString();
                    user.selDeptLevel = ((JValue)ju["selDeptLevel"]).ToString();
                    user.picturlUrl = ((JValue)ju["picturlUrl"]).ToString();
                    user.picturlPath = ((JValue)ju["picturlPath"]).ToString();
                    user.presence = int.Parse(((JValue)ju["presence"]).ToString());
                    user.online = int.Parse(((JValue)ju["online"]).ToString());
                    user.accountStatus = int.Parse(((JValue)ju["accountStatus"]).ToString());
                    user.updateDate = ((JValue)ju["updateDate"]).ToString();
                    user.pictureUpdateDate = ((JValue)ju["pictureUpdateDate"]).ToString();
                    _organizationManager.addOrgUser(user);
                }

                foreach (JObject jr in (JArray)jo["data"]["orgList"])
                {
                    // Memberships use OrgList rather than OrganizationData and tie a userName to a
                    // deptCd.
                    OrgList org = new OrgList();
                    org.deptCd = ((JValue)jr["deptCd"]).ToString();
                    org.userName = ((JValue)jr["userName"]).ToString();
                    org.displayOrder = int.Parse(((JValue)jr["displayOrder"]).ToString());
                    org.rooCd = ((JValue)jr["rooCd"]).ToString();
                    org.rooName = ((JValue)jr["rooName"]).ToString();
                    org.useYn = int.Parse(((JValue)jr["useYn"]).ToString());
                    org.updateDate = ((JValue)jr["updateDate"]).ToString();
                    org.mammYn = int.Parse(((JValue)jr["mammYn"]).ToString());
                    _organizationManager.addOrg(org);
                }

                // Reached only when all three lists were added without an exception.
                DataBaseManager.getInstance().commit();
            }
            catch (Exception e)
            {
                // Any exception, commit's own included, ends here; it is logged and not rethrown,
                // so process returns normally after a rollback too.
                DataBaseManager.getInstance().rollback();
                LogWriter.LogWrite("Error organization process=" + e.Message);
            }
            LogWriter.LogWrite(_organizationManager.cntString());
        }
    }
}
