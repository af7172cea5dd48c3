/*
 * Applies a group update notice by rebuilding the group as MyListData from data.gid, gnm, st and
 * ud. It hands the result to MyListManager.addGroup, the same call the add notice uses.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CNotifyGroupUpdate
    {
        private String msg;

        private string rm, gnm, ud;
        public int rst, st;
        private long gid;

        public MyListManager _myListManager;
       
        public MsgS2CNotifyGroupUpdate(String msg, MyListManager _myListManager)
        {
            this.msg = msg;
            this._myListManager = _myListManager;
        }

        /// <summary>
        /// There is no try block here, so a missing key or an unparsable number throws out of
        /// process before addGroup is called.
        /// </summary>
        public void process()
        {
/*
gid=그룹ID
gnm=그룹명
st=삭제여부
ud=수정일시
 */
            JObject jo = JObject.Parse(msg);

            // data json
            gid = long.Parse(((JValue)jo["data"]["gid"]).ToString());
            gnm = ((JValue)jo["data"]["gnm"]).ToString();
            st = int.Parse(((JValue)jo["data"]["st"]).ToString());
            ud = ((JValue)jo["data"]["ud"]).ToString();

            MyListData myListData = new MyListData();
            myListData.group_Id = gid;
            myListData.group_Name = gnm;
            // st from the message is stored as isDelete.
            myListData.isDelete = st;
            myListData.updateDate = ud;
            myListData.isGroup = 1;

            //DB에 추가.
            _myListManager.addGroup(myListData);
        }
    }
}
