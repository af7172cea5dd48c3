using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Reads the room the server made or found for a create request; ci stays null on a non-zero rst.
    /// </summary>
    class MsgS2CCreateChatRoom
    {
        private String msg;

        public string ci;
        public int crt;

        public MsgS2CCreateChatRoom(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            crt=채팅방유형
            pl=참여자 리스트(본인 제외)
            */
            JObject jsonObject = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return;
            }

            // data json
            ci = ((JValue)jsonObject["data"]["ci"]).ToString();
            crt = int.Parse(((JValue)jsonObject["data"]["crt"]).ToString());
        }
    }
}
