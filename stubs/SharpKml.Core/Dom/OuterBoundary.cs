// Stand-in for SharpKml (SharpKml.Dom.OuterBoundary): a polygon's outer edge.
namespace SharpKml.Dom
{
    public class OuterBoundary
    {
        public LinearRing LinearRing { get; set; }
    }
}
