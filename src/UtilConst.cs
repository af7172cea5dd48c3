using System.Drawing;
using GALSATOR.ET.UM.UM001.Properties;

namespace GALSATOR.ET.UM.UM001
{
    /// <summary>
    /// StatusImage is indexed by getPresence(): 0 available, 1 background, 2 background offline,
    /// 3 foreground, 4 foreground unknown, 5 away, 6 offline.
    /// </summary>
    public static class UtilConst
    {
        public static readonly Image[] StatusImage = new Image[]
        {
            Resources.ico_pre_online_on,
            Resources.ico_pre_other_on,
            Resources.ico_pre_other_off,
            Resources.ico_pre_out_on,
            Resources.ico_pre_out_off,
            Resources.ico_pre_online_off,
            Resources.ico_pre_empty,
        };
    }
}
