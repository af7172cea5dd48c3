using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Stores the group members changed since the asked date; the event reply and the HTTP answer
    /// share one shape, and a member flagged st 1 is deleted locally.
    /// </summary>
    class MsgS2CGroupUserList
    {
        private string msg;
        public MyListManager _myListManager;

        public MsgS2CGroupUserList(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
            this._myListManager = _myListManager;
        }

        public void processHttp()
        {
            process();
        }

        public void process()
        {
            /*
            userList=그룹 사용자 목록
            guid=그룹사용자ID
            gid=그룹ID
            unm=사용자ID
            st=삭제여부
            ud=수정일시
            */
            JObject jo = JObject.Parse(msg);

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
