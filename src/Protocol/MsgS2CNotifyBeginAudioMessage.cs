/*
 * Turns one server JSON text into a MessageInfo for a voice message. The constructor only keeps
 * the text and process() does all the parsing, so message stays null until process() has run.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses S2CNotifyAudioSaf, a finished voice message that was not received live (history, a
    /// login after it was sent, a forward); the recipient list is the server's, sender excluded.
    /// </summary>
    class MsgS2CNotifyBeginAudioMessage
    {
        private String msg;

        public MessageInfo message;

        public MsgS2CNotifyBeginAudioMessage(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            crt=채팅방유형
            fr=발신자
            nn=닉네임
            mi=메시지ID
            smi=발신자메시지ID
            ts=타임스탬프
            pc=참여자수
            rl=수신자리스트
            md=재생시간
            ur=안읽은 수
            ry=읽음여부
            */

            JObject jsonObject = JObject.Parse(msg);

            // data json
            message = new MessageInfo();
            // Every key read here must be present, since a missing one yields null and ToString on
            // it throws NullReferenceException. Numeric fields go through int.Parse or long.Parse,
            // which throw FormatException on non-numeric text.
            message.from = ((JValue)jsonObject["data"]["fr"]).ToString();
            // rl is kept as one string, not split into ids.
            message.to = ((JValue)jsonObject["data"]["rl"]).ToString();
            message.messageID = ((JValue)jsonObject["data"]["mi"]).ToString();
            message.messageType = MessageInfo.TYPE_AUDIO_MESSAGE;
            message.isSaf = 1;
            message.smi = ((JValue)jsonObject["data"]["smi"]).ToString();
            message.nickName = ((JValue)jsonObject["data"]["nn"]).ToString();
            message.chatMessage = CoreManager.message_chat_general;//채팅메시지
            message.chatRoomID = ((JValue)jsonObject["data"]["ci"]).ToString();
            message.chatRoomType = int.Parse(((JValue)jsonObject["data"]["crt"]).ToString());
            // A fixed label fills text, since a voice message carries none.
            message.text = "음성메시지";
            message.participantCount = int.Parse(((JValue)jsonObject["data"]["pc"]).ToString());
            message.readYN = int.Parse(((JValue)jsonObject["data"]["ry"]).ToString());
            // readCount takes the ur value as it stands.
            message.readCount = int.Parse(((JValue)jsonObject["data"]["ur"]).ToString());
            message.isSave = 0;
            message.time = long.Parse(((JValue)jsonObject["data"]["ts"]).ToString());
            message.duration = int.Parse(((JValue)jsonObject["data"]["md"]).ToString());
        }
    }
}
