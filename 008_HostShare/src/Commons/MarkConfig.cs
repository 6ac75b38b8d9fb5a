using System;
using System.Text;
using Component.GIS.RenderProperty;

namespace Commons
{
    /// <summary>
    /// The look of an aircraft's map marks: colours "#AARRGGBB", fonts "family,size", outlines
    /// "colour,width", aircraft images base64 SVG.
    /// </summary>
    public static class MarkConfig
    {
        public static string FillWPIDColor = "#FF1E90FF";
        public static string FontWpId = "Microsoft YaHei,10";
        public static string SolidBrushWpId = "#C0FFFFFF";
        public static string FontShutter = "Microsoft YaHei,9";
        public static string FontUAVInfo = "Microsoft YaHei,10";
        public static string SolidBrushUAVInfo = "#7F1F1F1F";
        public static string FontCFence = "Microsoft YaHei,10";
        public static string FontPosMain = "Microsoft YaHei,10";
        public static string OutLinePenCFence = "#FFFF4500,2";
        public static string SolidBrushCFence = "#33FF4500";

        public static string UAV_Img_Dynamic = Arrow("#FF00BFFF");
        public static string UAV_Img_E20 = Arrow("#FFFFD700");
        public static string UAV_Img_QRCap = Arrow("#FF7CFC00");
        public static string UAV_Img_M30 = Arrow("#FFFF69B4");
        public static string UAV_Img_Yaw = Arrow("#FFFF0000");

        /// <summary>
        /// Polygon fences: the first fence of a height band, then the others of the same band.
        /// </summary>
        public static Style[] PolyFenceStyles =
        {
            new Style { Outline = "#FFFF4500,2", Bckgnd = "#33FF4500", Font = FontCFence },
            new Style { Outline = "#FFFFA500,2", Bckgnd = "#33FFA500", Font = FontCFence }
        };

        private static string Arrow(string fill) => Convert.ToBase64String(Encoding.UTF8.GetBytes(
            "<svg xmlns='http://www.w3.org/2000/svg' width='32' height='32'><path d='M16 0 L28 30 L16 24 L4 30 Z' fill='" + fill + "'/></svg>"));
    }
}
