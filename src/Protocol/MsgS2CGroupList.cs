using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Stores the groups changed since the asked date; the event reply and the HTTP answer share
    /// one shape, and a group flagged st 1 is deleted locally.
    /// </summary>
    class MsgS2CGroupList
    {
        private string msg;
        public MyListManager _myListManager;

        public MsgS2CGroupList(string msg, MyListManager _myListManager)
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
            groupList=그룹 목록
            gid=그룹ID
            gnm=그룹명
            st=삭제여부
            ud=수정일시
            */
            JObject jo = JObject.Parse(msg);

            foreach (JObject jg in (JArray)jo["data"]["groupList"])
            {
                MyListData myListData = new MyListData();
                myListData.group_Id = long.Parse(((JValue)jg["gid"]).ToString());
                myListData.group_Name = ((JValue)jg["gnm"]).ToString();
                myListData.isDelete = int.Parse(((JValue)jg["st"]).ToString());
                myListData.updateDate = ((JValue)jg["ud"]).ToString();
                myListData.isGroup = 1;
                //DB에 저장.
                _myListManager.addGroup(myListData);
            }
        }
    }
}
