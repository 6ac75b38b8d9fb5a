using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// An aircraft's type and its object table (settings and telemetry objects of that type).
    /// </summary>
    public class UAVBase
    {
        private UAVTYPE _mUavType;

        public UAVBase()
        {
            UavType = UAVTYPE.RESERVE;
        }

        /// <summary>
        /// Setting the type builds a new object table for it.
        /// </summary>
        public UAVTYPE UavType
        {
            get => _mUavType;
            set
            {
                _mUavType = value;
                UObjAdmin = UObjAdmin.Create(value, false);
            }
        }

        public UObjAdmin UObjAdmin { get; private set; }

        /// <summary>
        /// A separate aircraft of the same type with the same object values.
        /// </summary>
        public static UAVBase Copy(UAVBase uav)
        {
            var copy = new UAVBase { UavType = uav.UavType };
            // Both tables are built the same way for one type, so their objects pair up by place.
            for (var i = 0; i < uav.UObjAdmin.Objs.Count; i++)
                copy.UObjAdmin.Objs[i].SetValue(uav.UObjAdmin.Objs[i]);
            return copy;
        }

        public static AssistedData AssistedDO(UAVBase uav) => new AssistedData(uav.UObjAdmin);
    }
}
