using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the list of this user's concurrent sessions; so is 1 only for the asking session.
    /// </summary>
    class MsgS2CSessionList
    {
        private string msg;
        public List<SessionData> _sessionDataList;

        public MsgS2CSessionList(string msg)
        {
            this.msg = msg;
            // The list is created here, so it is empty rather than null when process is never
            // called.
            _sessionDataList = new List<SessionData>();
        }

        public void process()
        {
            /*
            sessionList=세션 목록
            si=세션ID
            snm=세션명
            st=서버유형
            so=현재 세션여부
            */
            JObject jo = JObject.Parse(msg);

            // There is no rst check. A reply without data.sessionList throws.
            foreach (JObject js in (JArray)jo["data"]["sessionList"])
            {
                SessionData sessionData = new SessionData();
                // si must be numeric, or int.Parse throws.
                sessionData.session_Id = int.Parse(((JValue)js["si"]).ToString());
                sessionData.session_Name = ((JValue)js["snm"]).ToString();
                sessionData.session_type = int.Parse(((JValue)js["st"]).ToString());
                sessionData.session_owner = int.Parse(((JValue)js["so"]).ToString());
                // Calling process twice appends the sessions a second time.
                _sessionDataList.Add(sessionData);
            }
        }
    }
}
