/*
 * Applies a chat-room rename reply to the shared room list. process checks result.rst, reads the
 * room ID and the new name, then updates in place the first matching entry in the given
 * ChatRoomDataManager.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CChatRoomNameUpdate
    {
        public string msg;

        public string ci, cn;
        public int rst, st;
        public ChatRoomDataManager _chatRoomDataManager;
     
        public MsgS2CChatRoomNameUpdate(string msg, ChatRoomDataManager _chatRoomDataManager)
        {
            this.msg = msg;
            this._chatRoomDataManager = _chatRoomDataManager;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            cn=채팅방명

{"result":
	{"rm":""
	,"rst":0},
"data":
	{"ci":"1698875823851021541761",
	"cn":"테스트방",
	"log":true}
"type":"S2CChatRoomNameUpdate"}
*/
            JObject jo = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            // Any nonzero code leaves ci, cn and the room list untouched.
            if (rst != 0)
            {
                return;
            }
            
            // data json
            ci = ((JValue)jo["data"]["ci"]).ToString();
            cn = ((JValue)jo["data"]["cn"]).ToString();

            foreach(ChatRoomData chatRoomData in _chatRoomDataManager._chatRoomDataList)
            {
                // IDs compare by string value. The break stops after the first match, and an
                // unknown ID changes nothing. chatroomNameChange_YN is set to 1 beside the new
                // name.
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
