using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the answer to my own presence change and stores it in the local organization data;
    /// nothing is stored when rst is not 0.
    /// </summary>
    class MsgS2CPresence
    {
        private string msg;
        private OrganizationDataManager _organizationManager;

        public MsgS2CPresence(string msg, OrganizationDataManager _organizationManager)
        {
            this.msg = msg;
            this._organizationManager = _organizationManager;
        }

        public void process()
        {
            /*
            unm=사용자ID
            ps=presence (1 사용가능, 8 자리비움)
            ol=online

            {"result":{"rst":0,"rm":""},"data":{"unm":"kimmj","ps":8,"ol":1}}
            */
            JObject jo = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return;
            }

            // data json
            string unm = ((JValue)jo["data"]["unm"]).ToString();
            int ps = int.Parse(((JValue)jo["data"]["ps"]).ToString());
            int ol = int.Parse(((JValue)jo["data"]["ol"]).ToString());
            _organizationManager.setPresenceUpdate(unm, ps, ol);
        }
    }
}
