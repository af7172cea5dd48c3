using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the reply to this user's leaving a room; false on a non-zero rst.
    /// </summary>
    class MsgS2CLeaveChatRoom
    {
        private String msg;

        public string ci;

        public MsgS2CLeaveChatRoom(String msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            /*
            ci=채팅방ID
            */
            JObject jsonObject = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return false;
            }

            // data json
            ci = ((JValue)jsonObject["data"]["ci"]).ToString();
            return true;
        }
    }
}
