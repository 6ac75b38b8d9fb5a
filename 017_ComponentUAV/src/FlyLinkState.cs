/*
 * Holds two base positions, each created as AbsPos(999, 999).
 */
using Component.GIS;

namespace Component.UAV
{
    public class FlyLinkState
    {
        public AbsPos[] FlyLinkBasePos { get; } = { new AbsPos(999, 999), new AbsPos(999, 999) };
    }
}
