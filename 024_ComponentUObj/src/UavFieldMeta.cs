namespace Component.UObj
{
    /// <summary>
    /// Fields the ground station reads by name.
    /// </summary>
    public static class UavFieldMeta
    {
        /// <summary>
        /// The aircraft's current position: the latitude of GPSPos instance 0, the first of its
        /// Lat, Lng and Alt.
        /// </summary>
        public static class CurLLA
        {
            public static readonly uint FieldID = UObjAdmin.FieldId(new UObjGPSPos(0), "Lat");
        }
    }
}
