namespace GALSATOR.ET.UM.UM001.Data
{
    /// <summary>
    /// Plain record of the last message id and the server's room data version. Neither field is set
    /// here: mi starts null and ur starts at zero.
    /// </summary>
    public class CheckMessageData
    {
        private string _mi;
        private int _ur;

        /// <summary>
        /// 마지막메시지 ID
        /// </summary>
        public string mi {   // message ID
            get { return _mi; }
            set { _mi = value; }
        }

        /// <summary>
        /// 서버에 저장된 콜방 정보 버전
        /// </summary>
        public int ur { // userdata_version
            get { return _ur; }
            set { _ur = value; }
        }

    }
}
