using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the notice that a member left a room.
    /// </summary>
    class MsgS2CNotifyLeave
    {
        private String msg;

        public string ci, unm;

        public MsgS2CNotifyLeave(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            unm=퇴장한 사용자
            */
            JObject jsonObject = JObject.Parse(msg);

            // data json
            ci = ((JValue)jsonObject["data"]["ci"]).ToString();
            unm = ((JValue)jsonObject["data"]["unm"]).ToString();
        }
    }
}
