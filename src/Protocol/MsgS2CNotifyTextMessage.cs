using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Builds an incoming message (live or a history replay with saf 1), with the recipient list
    /// written from this user's point of view.
    /// </summary>
    class MsgS2CNotifyTextMessage
    {
        private String msg;
        private String userName;

        public MessageInfo message;

        public MsgS2CNotifyTextMessage(String msg, String userName)
        {
            this.msg = msg;
            this.userName = userName;
        }

        public void process()
        {
            JObject jsonObject = JObject.Parse(msg);

            // data json
            message = parse(jsonObject["data"], userName);
        }

        /// <summary>
        /// Reads the message object the server uses for 43, 44 and the call echo.
        /// </summary>
        public static MessageInfo parse(JToken data, String userName)
        {
            /*
            ci=채팅방ID
            crt=채팅방유형
            fr=발신자
            nn=닉네임
            rl=수신자리스트(발신자 제외)
            mi=메시지ID
            smi=서버메시지ID
            mt=메시지타입
            msg=메시지
            ts=타임스탬프
            pc=참여자수
            ur=안읽은 수
            saf=saf
            ry=읽음여부
            cm=채팅/보관함 메시지
            ml=메시지레벨
            iy=중요여부
            dv=바로보기
            lsi=링크화면ID
            md=메타데이터
            al=첨부URL
            an=첨부파일명
            as=첨부파일크기
            du=재생시간
            */
            MessageInfo message = new MessageInfo();
            // Every field is required. A missing key gives a null JValue, and calling ToString on
            // it throws.
            message.chatRoomID = ((JValue)data["ci"]).ToString();
            message.chatRoomType = int.Parse(((JValue)data["crt"]).ToString());
            message.from = ((JValue)data["fr"]).ToString();
            message.nickName = ((JValue)data["nn"]).ToString();
            message.to = ((JValue)data["rl"]).ToString();
            message.messageID = ((JValue)data["mi"]).ToString();
            message.smi = ((JValue)data["smi"]).ToString();
            message.messageType = int.Parse(((JValue)data["mt"]).ToString());
            // contentsType starts as a copy of mt.
            message.contentsType = message.messageType;
            message.text = ((JValue)data["msg"]).ToString();
            message.time = long.Parse(((JValue)data["ts"]).ToString());
            message.participantCount = int.Parse(((JValue)data["pc"]).ToString());
            message.readCount = int.Parse(((JValue)data["ur"]).ToString());
            message.isSaf = int.Parse(((JValue)data["saf"]).ToString());
            message.readYN = int.Parse(((JValue)data["ry"]).ToString());
            message.chatMessage = int.Parse(((JValue)data["cm"]).ToString());
            message.messageLevel = int.Parse(((JValue)data["ml"]).ToString());
            message.important_yn = int.Parse(((JValue)data["iy"]).ToString());
            message.directView = int.Parse(((JValue)data["dv"]).ToString());
            message.linkScreenID = ((JValue)data["lsi"]).ToString();
            message.metaData = ((JValue)data["md"]).ToString();
            message.attachmentLink = ((JValue)data["al"]).ToString();
            message.attachmentName = ((JValue)data["an"]).ToString();
            // as is read as an int, so a size over 2147483647 throws OverflowException.
            message.attachmentSize = int.Parse(((JValue)data["as"]).ToString());
            message.duration = int.Parse(((JValue)data["du"]).ToString());

            // The sender joins and this user leaves the recipient list, so a reply reaches everyone
            // else; a room with only this user keeps this user.
            List<string> to = new List<string>(message.to.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            // RemoveEmptyEntries drops blanks such as "a,,b". Spaces are not trimmed, so " b"
            // never matches "b".
            if (!to.Contains(message.from))
            {
                to.Add(message.from);
            }
            // Remove drops only the first match, so a userName listed twice in rl stays once.
            to.Remove(userName);
            // Example: rl "b,c", from "a", userName "b" gives [b,c,a] and then "c,a". Example: rl
            // "", from "me", userName "me" leaves an empty list, so "me" is returned.
            message.to = to.Count > 0 ? string.Join(",", to) : userName;
            return message;
        }
    }
}
