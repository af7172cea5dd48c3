using GALSATOR.ET.UM.UM001.Data;
using System.Collections.Generic;

namespace GALSATOR.ET.UM.UM001.Callback
{
    /// <summary>
    /// Delegates that CoreManager hands to Control.Invoke, so that a window repaints presence on its
    /// own UI thread.
    /// </summary>
    public delegate void UpdateUserCallback(string userName, int presence, int online);

    public delegate void UpdateUserListCallback(List<MyListData> list);
}
