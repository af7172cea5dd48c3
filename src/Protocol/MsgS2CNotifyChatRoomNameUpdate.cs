/*
 * Handles a rename notice pushed to the client. Unlike the rename reply it has no result check: it
 * reads data.ci and data.cn directly and updates the first chat room in the shared list whose ID
 * matches.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CNotifyChatRoomNameUpdate
    {
        public string msg;

        public string ci, cn;
        public int rst, st;
        public ChatRoomDataManager _chatRoomDataManager;
       
        public MsgS2CNotifyChatRoomNameUpdate(string msg, ChatRoomDataManager _chatRoomDataManager)
        {
            this.msg = msg;
            this._chatRoomDataManager = _chatRoomDataManager;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            cn=채팅방명
            */
            JObject jo = JObject.Parse(msg);

            // data json
            ci = ((JValue)jo["data"]["ci"]).ToString();
            cn = ((JValue)jo["data"]["cn"]).ToString();

            // If no room matches, the list is unchanged; otherwise chatroomNameChange_YN is set to
            // 1 along with the new name.
            foreach (ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)
            {
                if (chatRoomData.chatRoom_Id == ci)
                {
                    chatRoomData.chatroomNameChange_YN = 1;
                    chatRoomData.chatRoom_Name = cn;
                    break;
                }
            }
           
        }
    }
}
