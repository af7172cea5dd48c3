using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Handles the reply to a rename this client asked for; the local group changes only when rst
    /// is 0.
    /// </summary>
    class MsgS2CGroupUpdate
    {
        private string msg;
        private string gnm, ud;
        private long gid;
        public int rst, st;
        public MyListManager _myListManager;

        public MsgS2CGroupUpdate(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
            this._myListManager = _myListManager;
        }

        public void process()
        {
            /*
            gid=그룹ID
            gnm=그룹명
            st=삭제여부
            ud=수정일시
            */
            JObject jo = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            // On a non-zero rst nothing reaches the manager and gid stays 0.
            if (rst != 0)
            {
                return;
            }

            // data json
            gid = long.Parse(((JValue)jo["data"]["gid"]).ToString());
            gnm = ((JValue)jo["data"]["gnm"]).ToString();
            st = int.Parse(((JValue)jo["data"]["st"]).ToString());
            ud = ((JValue)jo["data"]["ud"]).ToString();

            MyListData myListData = new MyListData();
            myListData.group_Id = gid;
            myListData.group_Name = gnm;
            myListData.isDelete = st;
            myListData.updateDate = ud;
            // The renamed group goes through addGroup with the same fields as the add reply.
            myListData.isGroup = 1;
            //DB에 추가.
            _myListManager.addGroup(myListData);
        }
    }
}
