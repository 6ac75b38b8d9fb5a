using System.Collections.Generic;
using System.Linq;
using Component.UAV;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The fleet online now, the data context of the fence form: UAVAdmin's connected aircraft.
    /// </summary>
    public class DeptOnlineManager
    {
        private static readonly DeptOnlineManager _mInstance = new DeptOnlineManager();

        public static DeptOnlineManager GetInstance() => _mInstance;

        public List<UAVItem> OnlineUavs => UAVAdmin.UavList?.Where(u => u.IsConnected).ToList() ?? new List<UAVItem>();
    }
}
