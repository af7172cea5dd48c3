/*
 * Parses a notice that messages in a room were checked. The room ID and the checking user come
 * from the result object, and each element of the data array becomes a CheckMessageData with a
 * message ID and an unread count.
 */
using GALSATOR.ET.UM.UM001.Data;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CNotifyChatroomCheckedMessage
    {
        private String msg;

        public string ci;
        public string cmi;
        public string to;

        public List<CheckMessageData> _checkMessageDataList;

        public MsgS2CNotifyChatroomCheckedMessage(String msg)
        {
            this.msg = msg;
            // The list is created once here, so calling process twice appends the same entries
            // again.
            _checkMessageDataList = new List<CheckMessageData>();
        }

        public void process()
        {
            /*
            ci=채팅방ID
            cmi=확인메시지
            ur=안읽은 수
            to=확인한 사용자
            */

            JObject jsonObject = JObject.Parse(msg);
            
            // result
            ci = ((JValue)jsonObject["result"]["ci"]).ToString();
            to = ((JValue)jsonObject["result"]["to"]).ToString();

            // data
            JArray jaData = JArray.Parse(jsonObject["data"].ToString());
            foreach (JObject jo in jaData)
            {
                CheckMessageData checkMessageData = new CheckMessageData();
                // data json
                checkMessageData.mi = ((JValue)jo["cmi"]).ToString();
                checkMessageData.ur = int.Parse(((JValue)jo["ur"]).ToString());
                
                _checkMessageDataList.Add(checkMessageData);
            }
        }
    }
}
