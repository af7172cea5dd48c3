using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the server's reply to a text or file message this client sent; message stays null
    /// whenever rst is not 0, and ci then names the room.
    /// </summary>
    class MsgS2CTextMessage
    {
        private String msg;

        public MessageInfo message;

        public string ci;

        public MsgS2CTextMessage(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            mi=메시지ID
            smi=서버메시지ID
            ts=타임스탬프
            ur=안읽은 수
            */
            JObject jsonObject = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            ci = (string)jsonObject["data"]["ci"];
            if (rst != 0)
            {
                return;
            }

            // data json
            message = new MessageInfo();
            message.chatRoomID = ((JValue)jsonObject["data"]["ci"]).ToString();
            message.messageID = ((JValue)jsonObject["data"]["mi"]).ToString();
            message.smi = ((JValue)jsonObject["data"]["smi"]).ToString();
            message.time = long.Parse(((JValue)jsonObject["data"]["ts"]).ToString());
            message.readCount = int.Parse(((JValue)jsonObject["data"]["ur"]).ToString());
        }
    }
}
