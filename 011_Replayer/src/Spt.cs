using System;
using Component.UObj;

namespace Replayer
{
    /// <summary>
    /// Names the replay's parts share.
    /// </summary>
    public static class Spt
    {
        public static class DataName
        {
            /// <summary>
            /// The trace collections of the aircraft's own data: one per aircraft type, named after it.
            /// </summary>
            public static readonly string[] UavReal = Enum.GetNames(typeof(UAVTYPE));
        }
    }
}
