using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses every user's presence into the local organization data; process returns the presence of
    /// the given user, 1 (available) when the list lacks them or rst is not 0.
    /// </summary>
    class MsgS2CAllPresence
    {
        private string msg;
        private OrganizationDataManager _organizationManager;

        public MsgS2CAllPresence(string msg, OrganizationDataManager _organizationManager)
        {
            this.msg = msg;
            this._organizationManager = _organizationManager;
        }

        public int process(string userName)
        {
            /*
            psList=사용자별 상태 리스트
            unm=사용자ID
            ps=presence (1 사용가능, 8 자리비움, 0 오프라인)
            ol=online

            {"result":{"rst":0,"rm":""},"data":{"psList":[{"unm":"kimmj","ps":1,"ol":1},{"unm":"leesy","ps":0,"ol":0}]}}
            */
            int myPresence = 1;
            // A malformed msg makes JObject.Parse throw. Nothing here catches it, so the caller
            // gets the exception.
            JObject jo = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            // A non-zero rst stores nothing and returns the default 1.
            if (rst != 0)
            {
                return myPresence;
            }

            // data json
            JArray jaData = JArray.Parse(jo["data"]["psList"].ToString());
            foreach (JObject item in jaData)
            {
                string unm = ((JValue)item["unm"]).ToString();
                int ps = int.Parse(((JValue)item["ps"]).ToString());
                int ol = int.Parse(((JValue)item["ol"]).ToString());
                // Every entry is stored, including the asking user's own.
                _organizationManager.setPresenceUpdate(unm, ps, ol);
                // If userName appears more than once in psList, the last entry decides the result.
                if (unm == userName)
                {
                    myPresence = ps;
                }
            }
            return myPresence;
        }
    }
}
