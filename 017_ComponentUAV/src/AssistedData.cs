using Component.UObj;

namespace Component.UAV
{
    /// <summary>
    /// The objects of an aircraft that its setting pages edit as one.
    /// </summary>
    public class AssistedData
    {
        internal AssistedData(UObjAdmin admin)
        {
            GPS = admin.GetUObj<UObjGPSSetting>();
        }

        public UObjGPSSetting GPS { get; }
    }
}
