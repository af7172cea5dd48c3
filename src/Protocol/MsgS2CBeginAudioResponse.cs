/*
 * Parses the server's reply to an audio-message start request. When result.rst is nonzero, process
 * returns before creating message, so on a new instance message stays null. Otherwise it copies
 * recipients, IDs, room, room type and timestamp from data into a new MessageInfo with a fixed
 * display text.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    public class MsgS2CBeginAudioResponse
    {
        private String msg;
        public MessageInfo message;
        /// <summary>
        /// Result code from the reply; only 0 lets the data object be read. It is private and is
        /// not returned.
        /// </summary>
        private int rst ;
        
        public MsgS2CBeginAudioResponse(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            crt=채팅방유형
            fl=파일로컬경로
            mi=메시지ID
            rl=수신자리스트
            smi=발신자메시지ID
            ts=타임스탬프
            */

            JObject jsonObject = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return;
            }

            // data json
            message = new MessageInfo();
            String ci = ((JValue)jsonObject["data"]["ci"]).ToString();
            String crt = ((JValue)jsonObject["data"]["crt"]).ToString();
            String fl= ((JValue)jsonObject["data"]["fl"]).ToString();
            String mi = ((JValue)jsonObject["data"]["mi"]).ToString();
            String rl = ((JValue)jsonObject["data"]["rl"]).ToString();
            String smi= ((JValue)jsonObject["data"]["smi"]).ToString();

            message.to = ((JValue)jsonObject["data"]["rl"]).ToString();
            message.messageID = ((JValue)jsonObject["data"]["mi"]).ToString();
            message.smi = ((JValue)jsonObject["data"]["smi"]).ToString();
            message.chatRoomID = ((JValue)jsonObject["data"]["ci"]).ToString();
            message.chatRoomType = int.Parse(((JValue)jsonObject["data"]["crt"]).ToString());
            // ts is parsed as a long, so a value that is not a whole number throws
            // FormatException.
            message.time = long.Parse(((JValue)jsonObject["data"]["ts"]).ToString());
            message.text = "음성메시지";
        }

       
    }
}
