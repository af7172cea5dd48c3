/*
 * Turns a batch presence event into psList, one MyListData per psList entry in server order,
 * filling only userName, presence and online. Each process call replaces the list with a fresh
 * one.
 */
using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses several colleagues' presence changes into psList (userName, presence, online only).
    /// </summary>
    class MsgS2CBatchNotifyPresenceUpdate
    {
        private string msg;
        /// <summary>
        /// Null until process runs; a missing field or a non-numeric ps or ol throws midway and
        /// leaves the entries parsed before it in the list.
        /// </summary>
        public List<MyListData> psList;

        public MsgS2CBatchNotifyPresenceUpdate(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            psList=사용자별 상태 리스트
            unm=사용자ID
            ps=presence (1 사용가능, 8 자리비움, 0 오프라인)
            ol=online

            {"data":{"psList":[{"unm":"leesy","ps":1,"ol":1},{"unm":"parkjh","ps":0,"ol":0}]}}
            */
            JObject jo = JObject.Parse(msg);

            // data json
            psList = new List<MyListData>();
            JArray jaData = JArray.Parse(jo["data"]["psList"].ToString());
            // An empty psList array yields an empty, non-null list.
            foreach (JObject item in jaData)
            {
                MyListData myListData = new MyListData();
                myListData.userName = ((JValue)item["unm"]).ToString();
                myListData.presence = int.Parse(((JValue)item["ps"]).ToString());
                myListData.online = int.Parse(((JValue)item["ol"]).ToString());
                psList.Add(myListData);
            }
        }
    }
}
