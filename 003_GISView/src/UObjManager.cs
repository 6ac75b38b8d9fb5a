using Component.UObj;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The object tables of the fleet: GetUObjAdmin gives the selected aircraft's.
    /// </summary>
    public class UObjManager
    {
        private static readonly UObjManager _mInstance = new UObjManager();

        public static UObjManager GetInstance() => _mInstance;

        public UObjAdmin GetUObjAdmin() => UAVAdmin.CurUav?.UObjAdmin;
    }
}
