using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using Component.GIS;
using Component.Survey;
using HostShare.Global;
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
            // The map draws the marks handed to the GIS adapters, the aircraft's among them.
            WinGlobal.GMap = new MapLayer(mapCtrl);
            mapCtrl.Overlays.Add(RoutePointMove.Tool.Overlay);
            GISAdmin.UnReg(Render);
            GISAdmin.Reg(Render = new GISRender(mapCtrl));
        }

        public static GISRender Render;

        public static BaseTool MapTool;
    }
}
