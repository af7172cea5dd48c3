using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Data
{
    /// <summary>
    /// Rooms are kept in the order they were added. No check is made for null or duplicate entries.
    /// </summary>
    public class ChatRoomDataManager
    {
        /// <summary>
        /// chatRoom 의 리스트
        /// </summary>
        public List<ChatRoomData> _chatRoomDataList;

        /// <summary>
        /// 초기화
        /// </summary>
        public ChatRoomDataManager()
        {
            _chatRoomDataList = new List<ChatRoomData>();
        }


        /// <summary>
        /// 채팅룸 데이터 추가
        /// </summary>
        /// <param name="data"></param>
        public void addChatRoomData(ChatRoomData data)
        {
            _chatRoomDataList.Add(data);
        }

        /// <summary>
        /// 채팅룸 데이터 반환
        /// </summary>
        /// <returns>_chatRoomDataList</returns>
        public List<ChatRoomData> getChatRoomDataList()
        {
            // Returns the live list rather than a copy, so changes made by the caller show up in
            // this manager.
            return _chatRoomDataList;
        }
    }
}
