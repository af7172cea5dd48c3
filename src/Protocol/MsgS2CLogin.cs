using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the login reply; username stays null whenever rst is not 0.
    /// </summary>
    class MsgS2CLogin
    {
        private string msg;
        public int rst;
        public string username;

        public MsgS2CLogin(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            rst=결과코드
            unm=사용자ID
            nn=사용자명
            si=세션ID
            */
            JObject jo = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return;
            }

            // data json
            username = ((JValue)jo["data"]["unm"]).ToString();
        }
    }
}
