/*
 * Holds a flag and a centre position that starts non-null.
 */
using Component.GIS;

namespace Component.UAV
{
    public class AroundState
    {
        public bool Flag { get; set; }

        public AbsPos CenterPos { get; set; } = new AbsPos();
    }
}
