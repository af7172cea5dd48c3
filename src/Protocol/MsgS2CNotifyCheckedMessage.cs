using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the notice that one member read one message, with that message's new unread count.
    /// </summary>
    class MsgS2CNotifyCheckedMessage
    {
        private String msg;

        public string ci, cmi, to;
        public int ur;

        public MsgS2CNotifyCheckedMessage(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            cmi=확인메시지(서버메시지ID)
            to=확인한 사용자
            ur=안읽은 수
            */
            JObject jsonObject = JObject.Parse(msg);

            // data json
            ci = ((JValue)jsonObject["data"]["ci"]).ToString();
            cmi = ((JValue)jsonObject["data"]["cmi"]).ToString();
            to = ((JValue)jsonObject["data"]["to"]).ToString();
            ur = int.Parse(((JValue)jsonObject["data"]["ur"]).ToString());
        }
    }
}
