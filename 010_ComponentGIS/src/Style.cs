using System.Collections.Generic;
using System.Linq;

namespace Component.GIS.RenderProperty
{
    /// <summary>
    /// How the map draws a collection of marks; a collection keeps its own in Etc["Style"].
    /// Colours are "#AARRGGBB", fonts "family,size", outlines "colour,width", images base64.
    /// </summary>
    public class Style
    {
        /// <summary>
        /// The symbols the map draws, by name; a style names its icon by one of them.
        /// </summary>
        public static readonly Dictionary<string, string> Dict =
            new[] { "p3", "svgCircle", "wp1", "wp2", "wp3", "pin", "location", "dot" }.ToDictionary(n => n);

        public Org HorOrg { get; set; }
        public Org VerOrg { get; set; }
        public string Icon { get; set; }
        public string Font { get; set; }
        public string Bckgnd { get; set; }
        public string Fill { get; set; }
        public string Outline { get; set; }

        /// <summary>
        /// Fill of an area, ARGB.
        /// </summary>
        public uint Stare { get; set; }
        public double Rotation { get; set; }

        /// <summary>
        /// Whether the mark's label is shown above and below it.
        /// </summary>
        public bool Up { get; set; }
        public bool Down { get; set; }

        public string ImgBase64 { get; set; }

        /// <summary>
        /// The image drawn turned to the heading.
        /// </summary>
        public string ImgBase64y { get; set; }

        /// <summary>
        /// Width and height in pixels; for a circle its radius.
        /// </summary>
        public ushort WH;

        public Style Clone() => (Style)MemberwiseClone();
    }

    /// <summary>
    /// Where a mark's symbol sits against its position.
    /// </summary>
    public enum Org
    {
        MID,
        ABOVE,
        BELOW
    }
}
