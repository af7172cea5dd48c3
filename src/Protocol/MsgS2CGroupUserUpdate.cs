using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Handles the reply to a member change this client asked for: the changed member rows, the
    /// removed ones flagged st 1; nothing is stored unless rst is 0.
    /// </summary>
    class MsgS2CGroupUserUpdate
    {
        private string msg;
        public int rst;
        public MyListManager _myListManager;

        public MsgS2CGroupUserUpdate(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
            this._myListManager = _myListManager;
        }

        public void process()
        {
            /*
            userList=변경된 그룹 사용자 목록
            guid=그룹사용자ID
            gid=그룹ID
            unm=사용자ID
            st=삭제여부
            ud=수정일시
            */
            JObject jo = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return;
            }

            foreach (JObject ju in (JArray)jo["data"]["userList"])
            {
                MyListData myListData = new MyListData();
                myListData.group_user_Id = long.Parse(((JValue)ju["guid"]).ToString());
                myListData.group_Id = long.Parse(((JValue)ju["gid"]).ToString());
                myListData.userName = ((JValue)ju["unm"]).ToString();
                myListData.isDelete = int.Parse(((JValue)ju["st"]).ToString());
                myListData.updateDate = ((JValue)ju["ud"]).ToString();
                //DB에 저장.
                _myListManager.addUser(myListData);
            }
        }
    }
}
