/*
 * Axis-aligned rectangle stored as four edges, with Y growing upward so Top lies above Bottom;
 * width, height, centre and diagonal are derived from those edges.
 */
using System;

namespace Component.GIS
{
    public struct Rect
    {
        public double Top;
        public double Bottom;
        public double Left;
        public double Right;
        /// <summary>
        /// Height is subtracted from top: left 2, top 10, width 3, height 4 gives Right 5 and
        /// Bottom 6, so Height returns 4.
        /// </summary>
        public Rect(double left, double top, double width, double height)
        {
            Left = left;
            Right = left + width;
            Top = top;
            Bottom = top - height;
        }

        public double Width => Right - Left;
        public double Height => Top - Bottom; 

        public double MidWidth => (Right + Left) / 2;

        public double MidHeight => (Top + Bottom) / 2;

        public double DiagLength()
        {
            var width = Width;
            var height = Height;

            return Math.Sqrt(width * width + height * height);
        }
    }
}
