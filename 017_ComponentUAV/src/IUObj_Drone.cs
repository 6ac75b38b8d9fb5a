using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// An object that describes a drone to the operator's server (UObjDB).
    /// </summary>
    public interface IUObj_Drone
    {
        DroneState D_State { get; }

        OpStatus D_OpStatus { get; }

        DroneIdentity D_Identity { get; }

        MissionSummary_Cmd D_MissionSummary { get; }

        /// <summary>
        /// Its fields by name (UObjFields.FieldsTable).
        /// </summary>
        Dictionary<string, FieldVar> FieldsTable { get; }
    }
}
