using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Replaces the local room list with the server's (HTTP chatList and ChatRoomListResponse carry the
    /// same JSON); returns false and leaves the list alone on a non-zero rst.
    /// </summary>
    class MsgS2CChatRoomList
    {
        private String msg;
        private OrganizationDataManager _organizationManager;
        private ChatRoomDataManager _chatRoomDataManager;

        public MsgS2CChatRoomList(string msg, string userName, OrganizationDataManager _organizationManager, ChatRoomDataManager _chatRoomDataManager)
        {
            this.msg = msg;
            this._organizationManager = _organizationManager;
            this._chatRoomDataManager = _chatRoomDataManager;
        }

        public bool process()
        {
            /*
            ci=채팅방ID
            crt=채팅방유형
            cn=채팅방명
            ncc=채팅방명 변경여부
            nmc=새 메시지 수
            lmt=마지막 메시지 시간(yyyyMMddHHmmssfff)
            lmc=마지막 메시지 명령코드
            lmy=마지막 메시지 타입
            lm=마지막 메시지
            pl=참여자 리스트(본인 제외)
            pc=참여자 수
            */
            JObject jsonObject = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            // This returns before the clear below, so the old room list survives a failed reply.
            if (rst != 0)
            {
                return false;
            }

            // data json
            _chatRoomDataManager._chatRoomDataList.Clear();
            // The local list is already empty at this point. An exception on any row leaves it
            // holding only the rows before it.
            JArray jaData = JArray.Parse(jsonObject["data"]["chatRoomList"].ToString());
            foreach (JObject jo in jaData)
            {
                ChatRoomData chatRoomData = new ChatRoomData();
                chatRoomData.chatRoom_Id = ((JValue)jo["ci"]).ToString();
                // Each numeric field must parse as an int, or int.Parse throws and stops the whole
                // list.
                chatRoomData.chatRoom_type = int.Parse(((JValue)jo["crt"]).ToString());
                chatRoomData.chatroomNameChange_YN = int.Parse(((JValue)jo["ncc"]).ToString());
                chatRoomData.new_message_count = int.Parse(((JValue)jo["nmc"]).ToString());
                chatRoomData.last_message_time = ((JValue)jo["lmt"]).ToString();
                chatRoomData.last_message_command = int.Parse(((JValue)jo["lmc"]).ToString());
                chatRoomData.last_message_type = int.Parse(((JValue)jo["lmy"]).ToString());
                chatRoomData.last_message_content = ((JValue)jo["lm"]).ToString();
                chatRoomData.participant_list = ((JValue)jo["pl"]).ToString();
                chatRoomData.participant_count = int.Parse(((JValue)jo["pc"]).ToString());
                // The participant list excludes this user, so orgList holds only the other
                // members.
                chatRoomData.orgList = _organizationManager.getOrgUserListData(chatRoomData.participant_list);
                // A name set by a member wins; otherwise the participants' nicknames, or the server's name when none are known.
                string cn = ((JValue)jo["cn"]).ToString();
                // Any ncc value other than 1 uses the participant names.
                chatRoomData.chatRoom_Name = chatRoomData.chatroomNameChange_YN == 1 ? cn : _organizationManager.getUserName(chatRoomData.participant_list);
                if (chatRoomData.chatRoom_Name.Length == 0)
                {
                    chatRoomData.chatRoom_Name = cn;
                }
                // Rooms are added in the order the server sends them.
                _chatRoomDataManager.addChatRoomData(chatRoomData);
            }
            return true;
        }
    }
}
