using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the unread totals: chat rooms and the saved box counted apart.
    /// </summary>
    class MsgS2CUnReadMessageCount
    {
        private string msg;
        public int ccnt, scnt;

        public MsgS2CUnReadMessageCount(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ccnt=읽지 않은 대화 메시지 수
            scnt=읽지 않은 보관함 메시지 수
            */
            JObject jo = JObject.Parse(msg);

            // data json
            ccnt = int.Parse(((JValue)jo["data"]["ccnt"]).ToString());
            scnt = int.Parse(((JValue)jo["data"]["scnt"]).ToString());
        }
    }
}
