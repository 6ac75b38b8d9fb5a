using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using Component.Survey;
using System.Windows.Controls;

namespace HostShare.GMap.MapUtils
{
    public static partial class MapCtrller
    {
        public static PrjItem PlanCurItem;
        public static PrjItem GisCurItem;
        public static GMapControl MapCtrol;
        /// <summary>
        /// 初始化地图操作控制器
        /// </summary>
        /// <param name="mapCtrl"></param>
        public static void RegMapCtrl(GMapControl mapCtrl)
        {
            MapCtrol= mapCtrl;
            // A new BaseTool is built on every registration, so MapTool follows the control just
            // registered.
            MapTool = new BaseTool(MapCtrol);
        }

        public static BaseTool MapTool;
    }
}
