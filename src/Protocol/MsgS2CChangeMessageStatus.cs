using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Protocol
{
    // SKELETON: members only, so that the project builds; its owner replaces it.
    class MsgS2CChangeMessageStatus
    {
        private string msg;
        public string ms, smi, ci;

        public MsgS2CChangeMessageStatus(string msg)
        {
            this.msg = msg;
        }

        public bool process()
        {
            return false;
        }
    }
}
