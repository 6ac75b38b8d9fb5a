// Stand-in for SharpKml (SharpKml.Dom.Geometry): the base of every shape a placemark can hold.
using SharpKml.Base;

namespace SharpKml.Dom
{
    public abstract class Geometry : Element
    {
    }
}
