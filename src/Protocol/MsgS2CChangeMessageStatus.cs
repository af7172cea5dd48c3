using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the answer to a saved-box message status change; process() is false and the fields
    /// stay null when rst is not 0.
    /// </summary>
    class MsgS2CChangeMessageStatus
    {
        private String msg;

        public string ms, smi, ci;

        public MsgS2CChangeMessageStatus(String msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            /*
            smi=발신자메시지ID
            ms=메시지상태 (I=중요, R=중요해제, E=삭제, S=저장)
            ci=채팅방ID
            */

            JObject jo = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            if (rst != 0)
            {
                return false;
            }

            // data json
            smi = ((JValue)jo["data"]["smi"]).ToString();
            ms = ((JValue)jo["data"]["ms"]).ToString();
            ci = ((JValue)jo["data"]["ci"]).ToString();
            return true;
        }
    }
}
