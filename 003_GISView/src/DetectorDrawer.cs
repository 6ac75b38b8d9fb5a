using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Security;

namespace GISView
{
    /// <summary>
    /// Writes points as a KML document: the head, one placemark per point, the tail.
    /// </summary>
    public static class DetectorDrawer
    {
        public static void DumpHead(List<string> lines)
        {
            lines.Add("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            lines.Add("<kml xmlns=\"http://www.opengis.net/kml/2.2\">");
            lines.Add("<Document>");
        }

        public static void DumpTail(List<string> lines)
        {
            lines.Add("</Document>");
            lines.Add("</kml>");
        }

        /// <summary>
        /// A placemark named tag with tips as its description, its icon in the named color
        /// (e.g. "red") scaled by scale with its hot spot yOffset pixels up, at the point's
        /// altitude plus zOffset (m).
        /// </summary>
        public static void DumpToLines(List<string> body, PointLLA p, string color, string tag, string tips,
            double yOffset = 0, double zOffset = 0, double scale = 1)
        {
            var c = Color.FromName(color);
            body.Add("<Placemark>");
            body.Add($"<name>{SecurityElement.Escape(tag)}</name>");
            body.Add($"<description>{SecurityElement.Escape(tips)}</description>");
            body.Add(string.Format(CultureInfo.InvariantCulture,
                "<Style><IconStyle><color>{0:x2}{1:x2}{2:x2}{3:x2}</color><scale>{4}</scale><hotSpot x=\"0.5\" y=\"{5}\" xunits=\"fraction\" yunits=\"pixels\"/></IconStyle></Style>",
                c.A, c.B, c.G, c.R, scale, -yOffset));
            body.Add(string.Format(CultureInfo.InvariantCulture,
                "<Point><altitudeMode>absolute</altitudeMode><coordinates>{0:F7},{1:F7},{2:F2}</coordinates></Point>",
                p.Lng, p.Lat, p.Alt + zOffset));
            body.Add("</Placemark>");
        }
    }
}
