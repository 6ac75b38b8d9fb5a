namespace Component.UObj
{
    /// <summary>
    /// One entry per member of the objects that validate their members: object name, member id,
    /// member name.
    /// </summary>
    public enum MemberMetaDataTableID
    {
        UObjAvoidSetting1Enabled,
        UObjAvoidSetting2Behave,
        UObjAvoidSetting3DistMax,
        UObjAvoidSetting4AngleMax,
        UObjAvoidSetting5Margin,
        UObjDesiredVel1X,
        UObjDesiredVel2Y,
        UObjDesiredVel3Z,
        UObjLeash1Horizon,
        UObjLeash2UpZ,
        UObjLeash3DownZ,
        UObjLeash4Track,
        UObjTargetAccel1X,
        UObjTargetAccel2Y,
        UObjTargetAccel3Z,
        UObjTargetVel1X,
        UObjTargetVel2Y,
        UObjTargetVel3Z,
        UObjTerrainSetting1Enabled
    }
}
