/*
 * Adds a group announced by the server to the local list. process reads the group ID, name, status
 * and update time, builds a MyListData marked isGroup 1 and passes it to MyListManager.addGroup.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CNotifyGroupAdd
    {
        private string msg;

        private string rm, gnm,ud;
        private int rst, cnt, st;
        private long gid;

        public MyListManager _myListManager;

        public MsgS2CNotifyGroupAdd(string msg, MyListManager _myListManager)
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
            try{
                JObject jo = JObject.Parse(msg);
                
                try
                {
                    // data json
                    MyListData myListData = new MyListData();

                    // gid is parsed as a long, so an ID outside long's range throws and is
                    // swallowed.
                    gid = long.Parse(((JValue)jo["data"]["gid"]).ToString());
                    gnm = ((JValue)jo["data"]["gnm"]).ToString();
                    st = int.Parse(((JValue)jo["data"]["st"]).ToString());
                    ud = ((JValue)jo["data"]["ud"]).ToString();

                    myListData.group_Id = gid;
                    myListData.group_Name = gnm;
                    // st goes into isDelete unchanged.
                    myListData.isDelete = st;
                    myListData.updateDate = ud;
                    myListData.isGroup = 1;
                    //DB에 저장.
                    _myListManager.addGroup(myListData);
                }
                catch(Exception e)
                {
                }
            }catch(Exception e)
            {
            }
        }
    }
}
