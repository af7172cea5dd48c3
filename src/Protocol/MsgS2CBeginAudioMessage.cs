/*
 * Turns an incoming audio-message start notice into a MessageInfo for the local user. process
 * parses the data object, fills fixed defaults for type, read state and text, then rewrites the
 * recipient list: the sender is appended if absent, and when the list mentions userName that name
 * is dropped. message stays null until process runs.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CBeginAudioMessage
    {
        private String msg;
        private String userName;

        public MessageInfo message;
        
        /// <summary>
        /// userName is the local account and is used only to filter the recipient list.
        /// </summary>
        public MsgS2CBeginAudioMessage(String msg, String userName)
        {
            this.msg = msg;
            this.userName = userName;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            crt=채팅방유형
            fr=발신자
            mi=메시지ID
            nn=닉네임
            pc=참여자수
            rl=수신자리스트
            saf=saf
            smi=발신자메시지ID
            ts=타임스탬프
            */

            JObject jsonObject = JObject.Parse(msg);

            // data json
            message = new MessageInfo();
            message.from = ((JValue)jsonObject["data"]["fr"]).ToString();
            message.to = ((JValue)jsonObject["data"]["rl"]).ToString();
            message.messageID = ((JValue)jsonObject["data"]["mi"]).ToString();
            message.messageType = MessageInfo.TYPE_AUDIO_MESSAGE;
            message.isSaf = int.Parse(((JValue)jsonObject["data"]["saf"]).ToString());
            message.smi = ((JValue)jsonObject["data"]["smi"]).ToString();
            message.nickName = ((JValue)jsonObject["data"]["nn"]).ToString();
            message.chatMessage = CoreManager.message_chat_general;//채팅메시지 
            message.chatRoomID = ((JValue)jsonObject["data"]["ci"]).ToString();
            message.chatRoomType = int.Parse(((JValue)jsonObject["data"]["crt"]).ToString());
            message.text = "음성메시지";
            message.participantCount = int.Parse(((JValue)jsonObject["data"]["pc"]).ToString());
            message.readYN = 0;
            // Two participants are left out of the unread count, so with pc 4 the count starts at
            // 2.
            message.readCount = message.participantCount - 2;//(본인 + 받는사람)
            message.isSave = 0;
            message.time = long.Parse(((JValue)jsonObject["data"]["ts"]).ToString());
            message.duration = 0;
            // The sender joins the recipient list so a reply reaches them.
            if (Array.IndexOf(message.to.Split(','), message.from) < 0)
            {
                message.to = message.to + "," + message.from;
            }

            // Contains is a substring test on the whole list, while the loop below drops only
            // exact matches.
            if (message.to.Contains(userName))
            {
                //받는사람에서 내가 아닌 사람만 집어넣음.
                string[] arrayTo = message.to.Split(',');
                string localTo = "";
                for (int i = 0; i < arrayTo.Length; i++)
                {
                    string recipient = arrayTo[i];
                    if (!userName.Equals(recipient))
                    {
                        localTo = localTo + recipient;
                        localTo = localTo + ",";
                    }
                }
                // Each kept name is followed by a comma, so rl "a,b" from sender "me" with
                // userName "me" first becomes "a,b,me" and then "a,b,"; if nothing is kept, to
                // keeps its joined value.
                if (localTo.Length > 0)
                {
                    message.to = localTo;
                }
            }
        }
    }
}
