using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CMessageReadRecipient
    {
        private string msg;
        public string ci; public List<ReadRecipientData> _readDataList;

        public MsgS2CMessageReadRecipient(string msg)
        {
            this.msg = msg;
        }

        public void process()
        {
            
        }
    }
}
