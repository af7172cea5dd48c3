using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses who has read a message: one entry per recipient. The list stays empty and ci null on
    /// a non-zero rst.
    /// </summary>
    class MsgS2CMessageReadRecipient
    {
        private String msg;

        public string ci;
        public List<ReadRecipientData> _readDataList;

        public MsgS2CMessageReadRecipient(String msg)
        {
            this.msg = msg;
            // The list is created here, so it is empty rather than null when process returns early
            // or never runs.
            _readDataList = new List<ReadRecipientData>();
        }

        public void process()
        {
            /*
            ci=채팅방ID
            smi=서버메시지ID
            readList=수신자 리스트
                unm=사용자ID
                nn=닉네임
                ry=읽음여부(Y/N)
                rt=읽은 시간(yyyy-MM-dd HH:mm:ss, 안 읽었으면 "")
            */
            JObject jsonObject = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            // ci is set only after this check, so a failed reply leaves it null.
            if (rst != 0)
            {
                return;
            }

            // data json
            ci = ((JValue)jsonObject["data"]["ci"]).ToString();
            JArray jaData = JArray.Parse(jsonObject["data"]["readList"].ToString());
            foreach (JObject jo in jaData)
            {
                ReadRecipientData readData = new ReadRecipientData();
                readData.userName = ((JValue)jo["unm"]).ToString();
                readData.nickName = ((JValue)jo["nn"]).ToString();
                readData.readYn = ((JValue)jo["ry"]).ToString();
                // Values are kept as text. ry stays Y or N, and an unread row keeps an empty time.
                readData.time = ((JValue)jo["rt"]).ToString();
                // A second call to process appends the same entries again.
                _readDataList.Add(readData);
            }
        }
    }
}
