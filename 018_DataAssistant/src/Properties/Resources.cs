using System.Drawing;

namespace DataAssistant.Properties
{
    /// <summary>
    /// The drive picker's pictures: the list icon of its header, a removable drive, and a removable
    /// drive holding a data folder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap List { get; } = Icon(Color.FromArgb(51, 160, 255), false);

        internal static Bitmap Removable { get; } = Icon(Color.DimGray, false);

        internal static Bitmap Removable2 { get; } = Icon(Color.DimGray, true);

        /// <summary>
        /// A 24x24 drive: a filled body, with a green light when marked.
        /// </summary>
        private static Bitmap Icon(Color body, bool marked)
        {
            var bitmap = new Bitmap(24, 24);
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(body))
            {
                g.FillRectangle(brush, 3, 7, 18, 11);
                if (marked) g.FillEllipse(Brushes.LimeGreen, 15, 10, 4, 4);
            }
            return bitmap;
        }
    }
}
