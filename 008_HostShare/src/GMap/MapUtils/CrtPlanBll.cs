using System.Linq;
using Component.GIS;
using HostShare.UAV;

namespace HostShare.GMap.MapUtils
{
    /// <summary>
    /// The free line's camera, and the point the aircraft is dispatched from: the takeoff point
    /// of the selected aircraft (an empty point while it has none).
    /// </summary>
    public class CrtPlanBll
    {
        public static AbsPos DevDispathPoint => UAVAdmin.CurUav?.UAVSts.OriPos.FirstOrDefault() ?? new AbsPos();

        public DefinedCamera DefinedCamera { get; } = new DefinedCamera();
    }
}
