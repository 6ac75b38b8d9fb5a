namespace Component.UObj
{
    /// <summary>
    /// Kind of an object (NONE, or FIELD for an object that is a single field), and the type ids of
    /// the objects that are built from one of these values.
    /// </summary>
    public enum UObjType : byte
    {
        NONE = 0,
        FIELD = 1,
        UOBJ_ACTUATOR_ID = 0x68,
        UOBJ_AIRFRAME_ID = 0x69,
        UOBJ_DESCENTPOS_ID = 0x6A,
        UOBJ_FLAPCTRLSETTING_ID = 0x6B,
        UOBJ_L1STATUS_ID = 0x6C
    }
}
