/*
 * Reads a chat-room checked-message reply: process stores result.rst and result.rm, returns false
 * on any nonzero code without reading data, and on 0 stores data.ci and returns true.
 */
using Newtonsoft.Json.Linq;
using System;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    class MsgS2CChatRoomCheckedMessageResponse
    {
        private String msg;

        public string ci;
        public string rm;
        public int rst;

        public MsgS2CChatRoomCheckedMessageResponse(String msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            /*
            ci=채팅방ID
            rst=결과코드
            rm=결과메시지
            */

            JObject jsonObject = JObject.Parse(msg);

            // result
            rst = int.Parse(((JValue)jsonObject["result"]["rst"]).ToString());
            // rm is set before the code is checked, so callers can still read it after a false
            // return.
            rm = ((JValue)jsonObject["result"]["rm"]).ToString();

            if (rst != 0)
            {
                return false;
            }
            
            // data json
            ci = ((JValue)jsonObject["data"]["ci"]).ToString();

            return true;
        }
    }
}
