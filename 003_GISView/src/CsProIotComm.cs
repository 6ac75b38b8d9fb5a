using Component.UObj;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The link's customer settings.
    /// </summary>
    public class CsProIotComm
    {
        /// <summary>
        /// The airframe chosen: the selected aircraft's (Other without one).
        /// </summary>
        public class Customs
        {
            public UAVTYPE UavtypeSelected => UAVAdmin.CurUav?.UavType ?? UAVTYPE.Other;
        }
    }
}
