using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the echo of my own profile update; process returns true only when rst is 0.
    /// </summary>
    class MsgS2CUserProfileUpdate
    {
        private string msg;

        public MsgS2CUserProfileUpdate(string msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            /*
            sm=상태메시지
            dc=주소속 부서코드
            ar=자동응답(0/1)

            {"result":{"rst":0,"rm":""},"data":{"sm":"회의중","dc":"D300","ar":1}}
            */
            JObject jo = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            return rst == 0;
        }
    }
}
