using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Handles the reply to a group delete this client asked for; the group and its member rows
    /// are removed only when rst is 0, otherwise gid stays 0.
    /// </summary>
    class MsgS2CGroupDelete
    {
        private string msg;
        private string ud;
        public int rst;
        public long gid;
        public MyListManager _myListManager;

        public MsgS2CGroupDelete(string msg, MyListManager _myListManager)
        {
            this.msg = msg;
            this._myListManager = _myListManager;
        }

        public void process()
        {
            /*
            gid=그룹ID
            ud=수정일시
            */
            JObject jo = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return;
            }

            // data json
            gid = long.Parse(((JValue)jo["data"]["gid"]).ToString());
            ud = ((JValue)jo["data"]["ud"]).ToString();

            //DB에서 삭제.
            _myListManager.deleteGroup(gid);
            _myListManager.deleteGroupInUser(gid);
        }
    }
}
