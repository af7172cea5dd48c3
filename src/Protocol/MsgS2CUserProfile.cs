using GALSATOR.ET.UM.UM001.Data;
using Newtonsoft.Json.Linq;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    /// <summary>
    /// Parses a user's profile, both the REST answer of /channel/msg/profile and UserProfile; process
    /// returns false and leaves data null when rst is not 0.
    /// </summary>
    class MsgS2CUserProfile
    {
        private string msg;
        /// <summary>
        /// data stays null unless process returns true.
        /// </summary>
        public UserProfileData data;

        public MsgS2CUserProfile(string msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            /*
            unm=사용자ID
            nn=이름
            rk=직급
            rn=직책(주소속)
            dn=부서명(주소속)
            pn=전화번호
            cp=사내전화
            cm=사내휴대폰
            sm=상태메시지
            ar=자동응답(0/1)
            pu=사진URL
            pud=사진수정일시
            ps=presence
            ol=online

            {"result":{"rst":0,"rm":""},
             "data":{"unm":"kimmj","nn":"김민준","rk":"과장","rn":"과장","dn":"내과","pn":"010-1111-0001","cp":"02-3010-1001",
                     "cm":"010-9111-0001","sm":"외래 진료중","ar":0,"pu":"","pud":"20261201090000000","ps":1,"ol":1}}
            */
            JObject jo = JObject.Parse(msg);

            // result
            int rst = int.Parse(((JValue)jo["result"]["rst"]).ToString());
            // Callers must check the return value before touching data, which stays null on this
            // path.
            if (rst != 0)
            {
                return false;
            }

            // data json
            data = new UserProfileData();
            // Every field is required. A missing key throws instead of leaving the field blank.
            data.userName = ((JValue)jo["data"]["unm"]).ToString();
            data.nickName = ((JValue)jo["data"]["nn"]).ToString();
            data.rank = ((JValue)jo["data"]["rk"]).ToString();
            data.rooName = ((JValue)jo["data"]["rn"]).ToString();
            data.deptName = ((JValue)jo["data"]["dn"]).ToString();
            data.phoneNum = ((JValue)jo["data"]["pn"]).ToString();
            data.corpPhone = ((JValue)jo["data"]["cp"]).ToString();
            data.corpMobile = ((JValue)jo["data"]["cm"]).ToString();
            data.statusMsg = ((JValue)jo["data"]["sm"]).ToString();
            // ar is parsed as any integer. Nothing here limits it to 0 or 1.
            data.autoReply = int.Parse(((JValue)jo["data"]["ar"]).ToString());
            // An empty pu is stored as "".
            data.picturlUrl = ((JValue)jo["data"]["pu"]).ToString();
            // pud is kept as the raw string and is not parsed to a date.
            data.pictureUpdateDate = ((JValue)jo["data"]["pud"]).ToString();
            data.presence = int.Parse(((JValue)jo["data"]["ps"]).ToString());
            data.online = int.Parse(((JValue)jo["data"]["ol"]).ToString());
            return true;
        }
    }
}
