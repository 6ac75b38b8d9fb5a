/*
 * Holds one fence point as latitude, longitude and height doubles.
 */
namespace Component.UAV
{
    public class FencePos
    {
        public double Lat { get; set; }

        public double Lng { get; set; }

        public double Hgt { get; set; }
    }
}
