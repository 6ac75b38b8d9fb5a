using Component.Survey;
using HostShare.GMap.MapUtils;

namespace HostShare.Mission
{
    /// <summary>
    /// The project the GIS map shows.
    /// </summary>
    public class MapSource
    {
        private static readonly MapSource Instance = new MapSource();

        public static MapSource GetInstance() => Instance;

        /// <summary>
        /// The map shows the current project.
        /// </summary>
        public void Load()
        {
            MapCtrller.GisCurItem = PrjAdmin.CurItem;
        }
    }
}
