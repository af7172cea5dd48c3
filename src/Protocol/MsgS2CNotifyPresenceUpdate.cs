using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses one colleague's presence change; a missing field throws.
    /// </summary>
    class MsgS2CNotifyPresenceUpdate
    {
        private string msg;
        /// <summary>
        /// Until process runs these hold null, 0 and 0, and a ps of 0 reads as offline.
        /// </summary>
        public string cu; public int ps, ol;

        public MsgS2CNotifyPresenceUpdate(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            cu=상태가 바뀐 사용자ID
            ps=presence (1 사용가능, 8 자리비움, 0 오프라인)
            ol=online

            {"data":{"cu":"leesy","ps":8,"ol":1}}
            */
            JObject jo = JObject.Parse(msg);

            // data json
            cu = ((JValue)jo["data"]["cu"]).ToString();
            // This push carries no rst. ps and ol must be integers, or int.Parse throws.
            ps = int.Parse(((JValue)jo["data"]["ps"]).ToString());
            ol = int.Parse(((JValue)jo["data"]["ol"]).ToString());
        }
    }
}
