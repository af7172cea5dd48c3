/*
 * Removes a group the server reports as deleted. process reads data.gid and data.ud, then calls
 * deleteGroup and deleteGroupInUser on the shared MyListManager with that ID.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CNotifyGroupDelete
    {
        private String msg;

        private string rm, ud;
        public int rst;

        public long gid;
        public MyListManager _myListManager;
    
        public MsgS2CNotifyGroupDelete(String msg, MyListManager _myListManager)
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

            // rst is set to 1 before parsing, so it reads 1 even if parsing then throws.
            rst = 1;
            // data json
            gid= long.Parse(((JValue)jo["data"]["gid"]).ToString());
            ud = ((JValue)jo["data"]["ud"]).ToString();

            //DB에서 삭제.
            _myListManager.deleteGroup(gid);

            _myListManager.deleteGroupInUser(gid);
        }
    }
}
