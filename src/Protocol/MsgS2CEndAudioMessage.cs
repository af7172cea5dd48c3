using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses S2CAudioEnd, the end of an incoming voice message with its recorded length; missing
    /// fields or a non-numeric md throw.
    /// </summary>
    class MsgS2CEndAudioMessage
    {
        private String msg;

        public MessageInfo message;

        public MsgS2CEndAudioMessage(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            mi=메시지ID
            smi=발신자메시지ID
            md=재생시간
            ci=채팅방ID
            */

            JObject jsonObject = JObject.Parse(msg);

            // data json
            message = new MessageInfo();
            message.messageID = ((JValue)jsonObject["data"]["mi"]).ToString();
            message.smi = ((JValue)jsonObject["data"]["smi"]).ToString();
            message.duration = int.Parse(((JValue)jsonObject["data"]["md"]).ToString());
            message.chatRoomID = ((JValue)jsonObject["data"]["ci"]).ToString();
            message.messageType = MessageInfo.TYPE_AUDIO_MESSAGE;
        }
    }
}
