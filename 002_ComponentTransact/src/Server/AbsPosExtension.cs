using Component.GIS;

namespace Component.Transact
{
    public static class AbsPosExtension
    {
        extension(AbsPos pos)
        {
            /// <summary>
            /// The point as longitude, latitude and height.
            /// </summary>
            public LLA LLA => new LLA(pos.Lng, pos.Lat, pos.Alt);
        }
    }
}
