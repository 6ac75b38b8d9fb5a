namespace GISView.MapTools
{
    /// <summary>
    /// Where a mission command flies to (1e-7 degree).
    /// </summary>
    public class FlyCommand
    {
        public int locationLat { get; set; }

        public int locationLng { get; set; }
    }
}
