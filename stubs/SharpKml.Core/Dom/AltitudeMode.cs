// Stand-in for SharpKml (SharpKml.Dom.AltitudeMode): how a geometry's altitudes are read.
namespace SharpKml.Dom
{
    public enum AltitudeMode
    {
        /// <summary>Metres above the ground.</summary>
        RelativeToGround,
        /// <summary>Metres above sea level.</summary>
        Absolute
    }
}
