using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses the reply to an export: the room and the full path of the text file the server
    /// wrote. On a non-zero rst the path stays null.
    /// </summary>
    class MsgS2CExportChatRoomResponse
    {
        private String msg;

        public string ci, fn;

        public MsgS2CExportChatRoomResponse(String msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            /*
            ci=채팅방ID
            fn=대화내역 파일 경로
            */
            JObject jsonObject = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());

            // data json
            ci = (string)jsonObject["data"]["ci"];
            if (rst != 0)
            {
                return;
            }
            fn = ((JValue)jsonObject["data"]["fn"]).ToString();
        }
    }
}
