/*
 * The point of interest MiscState.GotoPoi holds: a flag and a position.
 */
using Component.GIS;

namespace Component.UAV
{
    public class PoiState
    {
        public bool Flag { get; set; }

        public AbsPos Pos { get; set; } = new AbsPos();
    }
}
