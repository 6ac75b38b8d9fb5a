using System.Globalization;

namespace GISView
{
    /// <summary>
    /// One line of a POS file, e.g. {"LLA0":[30.1234567,120.1234567,52.3],"Error":0,"Time":"12:00:01"}:
    /// the position (lat, lng in degrees, alt in m), its fix state (0 fixed to 3 none) and when.
    /// </summary>
    public class JsObj
    {
        public double[] LLA0 { get; set; }

        public int Error { get; set; }

        public string Time { get; set; }

        /// <summary>
        /// The tip of the point: its time, or its position when it has none.
        /// </summary>
        public string ToName() => Time ?? string.Format(CultureInfo.InvariantCulture, "{0:F7},{1:F7},{2:F2}", LLA0[0], LLA0[1], LLA0[2]);
    }
}
