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
            // Objects pair up by class and instance; instances added to the table since it was
            // built are added to the copy too.
            foreach (var uobj in uav.UObjAdmin.Objs)
                copy.UObjAdmin.Instance(uobj.GetType(), uobj.InstId).SetValue(uobj);
            return copy;
        }

        public static AssistedData AssistedDO(UAVBase uav) => new AssistedData(uav.UObjAdmin);
    }
}
