using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Handles the reply to disconnecting another session; si is read only when rst is 0.
    /// </summary>
    class MsgS2CSessionDisconnect
    {
        private string msg;
        public int rst, si;

        public MsgS2CSessionDisconnect(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            si=끊은 세션ID
            */
            JObject jo = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return;
            }

            // data json
            si = int.Parse(((JValue)jo["data"]["si"]).ToString());
        }
    }
}
