/*
 * Parses an S2CAudioDone JSON string into a new MessageInfo that holds only the message ID, the
 * sender message ID and the play duration; callers construct it with the raw text, call process,
 * then read message.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CAudioDone
    {
        private String msg;

        public MessageInfo message;

        public MsgS2CAudioDone(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            mi=메시지ID
            smi=발신자메시지ID
            md=재생시간

            수신 메시지 예)
            {
                "data":{"mi":"16969254449155000029551","log":true,"smi":"serverMessageID_4","md":5},
                "type":"S2CAudioDone"
            }
            */

            JObject jsonObject = JObject.Parse(msg);

            // data json값
            message = new MessageInfo();
            message.messageID = ((JValue)jsonObject["data"]["mi"]).ToString();
            message.smi = ((JValue)jsonObject["data"]["smi"]).ToString();
            // md is read as text and then parsed, so 5 becomes duration 5; a missing key throws.
            message.duration = int.Parse(((JValue)jsonObject["data"]["md"]).ToString());
        }
    }
}
