/*
 * Collects MessageInfo objects in insertion order; the getter returns the same list, so changes
 * made by callers show up here.
 */
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Data
{
    class MessageInfoManager
    {
        public List<MessageInfo> _messageInfoList;

        public MessageInfoManager()
        {
            _messageInfoList = new List<MessageInfo>();
        }

        public void addMessageInfo(MessageInfo data)
        {
            _messageInfoList.Add(data);
        }

        public List<MessageInfo> getMessageInfoList()
        {
            return _messageInfoList;
        }
    }
}
