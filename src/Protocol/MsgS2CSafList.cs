using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Ends a history request: the messages came before it as saf notices, this gives their count.
    /// ci stays null on a non-zero rst.
    /// </summary>
    class MsgS2CSafList
    {
        private String msg;

        public string ci;
        public int cnt;

        public MsgS2CSafList(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            cnt=메시지 수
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
            cnt = int.Parse(((JValue)jsonObject["data"]["cnt"]).ToString());
        }
    }
}
