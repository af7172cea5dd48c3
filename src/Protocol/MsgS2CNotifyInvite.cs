using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses both the reply to this client's invite and the notice of someone else's: the room,
    /// who was added and who is in it now.
    /// </summary>
    class MsgS2CNotifyInvite
    {
        private String msg;

        public string ci, apl, pl;

        public MsgS2CNotifyInvite(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            apl=초대된 사용자 리스트
            pl=참여자 리스트(전체)
            */
            JObject jsonObject = JObject.Parse(msg);

            // data json
            ci = ((JValue)jsonObject["data"]["ci"]).ToString();
            apl = ((JValue)jsonObject["data"]["apl"]).ToString();
            pl = ((JValue)jsonObject["data"]["pl"]).ToString();
        }
    }
}
