/*
 * Holds one fixed MemberMetaData per member id, giving the element type that the member's values
 * are checked against. The table is built once, when the class is first used, and is only read
 * afterwards. Add returns the shared entry rather than creating one, so every caller with the same
 * id gets the same instance.
 */
using System.Collections.Generic;

namespace Component.UObj
{
    /// <summary>
    /// Type of every member listed in MemberMetaDataTableID.
    /// </summary>
    public static class MemberMetaDataManager
    {
        /// <summary>
        /// Types follow the members: the enable and behaviour flags are byte, the distance limit
        /// and margin ushort, the angle limit and leash lengths short, and the vector axes float. A
        /// wrong type here makes the range checks accept or reject the wrong values.
        /// </summary>
        private static readonly Dictionary<MemberMetaDataTableID, MemberMetaData> Table =
            new Dictionary<MemberMetaDataTableID, MemberMetaData>
        {
            { MemberMetaDataTableID.UObjAvoidSetting1Enabled, new MemberMetaData(typeof(byte)) },
            { MemberMetaDataTableID.UObjAvoidSetting2Behave, new MemberMetaData(typeof(byte)) },
            { MemberMetaDataTableID.UObjAvoidSetting3DistMax, new MemberMetaData(typeof(ushort)) },
            { MemberMetaDataTableID.UObjAvoidSetting4AngleMax, new MemberMetaData(typeof(short)) },
            { MemberMetaDataTableID.UObjAvoidSetting5Margin, new MemberMetaData(typeof(ushort)) },
            { MemberMetaDataTableID.UObjDesiredVel1X, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjDesiredVel2Y, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjDesiredVel3Z, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjLeash1Horizon, new MemberMetaData(typeof(short)) },
            { MemberMetaDataTableID.UObjLeash2UpZ, new MemberMetaData(typeof(short)) },
            { MemberMetaDataTableID.UObjLeash3DownZ, new MemberMetaData(typeof(short)) },
            { MemberMetaDataTableID.UObjLeash4Track, new MemberMetaData(typeof(short)) },
            { MemberMetaDataTableID.UObjTargetAccel1X, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjTargetAccel2Y, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjTargetAccel3Z, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjTargetVel1X, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjTargetVel2Y, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjTargetVel3Z, new MemberMetaData(typeof(float)) },
            { MemberMetaDataTableID.UObjTerrainSetting1Enabled, new MemberMetaData(typeof(byte)) },
        };

        public static MemberMetaData Add(MemberMetaDataTableID id)
        {
            // An id missing from Table throws KeyNotFoundException; at present every value of
            // MemberMetaDataTableID is listed.
            return Table[id];
        }
    }
}
