using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Data
{
    /// <summary>
    /// Each property is a plain get and set with no checks. Numbers start at zero, strings and
    /// orgList start null, and nothing keeps participant_count in step with participant_list or
    /// orgList.
    /// </summary>
    public class ChatRoomData
    {
        /// <summary>
        /// 채팅방 ID
        /// </summary>
        public string chatRoom_Id { get; set; }

        /// <summary>
        /// 채팅방 타입
        /// </summary>
        public int chatRoom_type { get; set; } // 1:1, none, 1:다

        /// <summary>
        /// 채팅방 이름
        /// </summary>
        public string chatRoom_Name { get; set; }

        /// <summary>
        /// new Message 카운트
        /// </summary>
        public int new_message_count { get; set; }

        /// <summary>
        /// 마지막 메시지 시간
        /// </summary>
        public string last_message_time { get; set; }

        /// <summary>
        /// 마지막 메시지 명령코드
        /// </summary>
        public int last_message_command { get; set; }

        /// <summary>
        /// 마지막 메시지 타입
        /// </summary>
        public int last_message_type { get; set; }

        /// <summary>
        /// 마지막 메시지
        /// </summary>
        public string last_message_content { get; set; }

        /// <summary>
        /// 채팅방 참여자 이름
        /// </summary>
        public string participant_list { get; set; }

        /// <summary>
        /// 채팅방 참여자수
        /// </summary>
        public int participant_count { get; set; }

        /// <summary>
        /// Kept apart from chatRoom_Id. Nothing here ties the two ids together.
        /// </summary>
        public string local_chatRoom_Id { get; set; }

        /// <summary>
        /// 채팅방 이름(초대된 사람)
        /// </summary>
        public int chatroomNameChange_YN { get; set; }

        /// <summary>
        /// Stays null until the caller assigns a list.
        /// </summary>
        public List<OrganizationData> orgList { get; set; }
    }
}
