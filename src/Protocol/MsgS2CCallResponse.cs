using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the echo of a call this client sent; data is the message object of
    /// MsgS2CNotifyTextMessage. Returns false and leaves message null on a non-zero rst.
    /// </summary>
    class MsgS2CCallResponse
    {
        private String msg;

        public MessageInfo message;

        public MsgS2CCallResponse(String msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            /*
            rst=결과코드
            data=MsgS2CNotifyTextMessage.parse 의 필드 (mt=777)
            */
            JObject jsonObject = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return false;
            }

            // data json: this user is the sender, so the recipients are rl as sent
            message = MsgS2CNotifyTextMessage.parse(jsonObject["data"], ((JValue)jsonObject["data"]["fr"]).ToString());
            message.text = "호출";
            return true;
        }
    }
}
