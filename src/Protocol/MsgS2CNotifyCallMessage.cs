using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Builds an incoming call message; same JSON as MsgS2CNotifyTextMessage.
    /// </summary>
    class MsgS2CNotifyCallMessage
    {
        private String msg;
        private String userName;

        public MessageInfo message;

        public MsgS2CNotifyCallMessage(String msg, String userName)
        {
            this.msg = msg;
            // userName is needed so parse can rewrite the recipient list from this user's point of
            // view.
            this.userName = userName;
        }

        public void process()
        {
            /*
            MsgS2CNotifyTextMessage.parse 의 필드 (mt=777)
            */
            JObject jsonObject = JObject.Parse(msg);

            // data json
            message = MsgS2CNotifyTextMessage.parse(jsonObject["data"], userName);
            // parse fills text from msg first. This line then overwrites it, so a call always
            // shows the fixed label.
            message.text = "호출";
        }
    }
}
