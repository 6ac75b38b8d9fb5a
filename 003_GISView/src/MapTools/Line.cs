namespace GISView.MapTools
{
    /// <summary>
    /// An approach line's altitude (m) and length (m).
    /// </summary>
    public class Line
    {
        public Line(double alt, double length)
        {
            Alt = alt;
            Length = length;
        }

        public double Alt { get; }

        public double Length { get; }
    }
}
