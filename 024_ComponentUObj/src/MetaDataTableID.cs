/*
 * Object-level table ids; MetaDataTable.Get strips the "UObj" prefix to make the names.
 */
namespace Component.UObj
{
    public enum MetaDataTableID
    {
        UObjAvoidSetting,
        UObjDesiredVel,
        UObjLeash,
        UObjTargetAccel,
        UObjTargetVel,
        UObjTerrainSetting
    }
}
