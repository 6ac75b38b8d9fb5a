using Component.GIS;
using Component.Survey;
using Component.UAV;
using Component.UObj;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using HostShare;

namespace HostShare.GMap.MapUtils
{
    public static partial class PlanTaskUtil
    {
        public enum PanelStatus
        {
            //显示工程
            ShowPrj = 0,
            //显示任务
            ShowTask = 1,
            //影藏全部
            HideAll = 2,
            //任务、智能规划、应急控制（宿主和地图面板所用）
            Task,
            SmartPlan,
            EmergencyControlStatus
        }

        public delegate void MissionStartHandler(PanelStatus status);

        /// <summary>
        /// Kept as an object, so the class loads without the WPF map (its plain helpers run
        /// where WPF is not).
        /// </summary>
        private static object _mMapCtrl;

        public static GMapControl MapCtrl { get => (GMapControl)_mMapCtrl; set => _mMapCtrl = value; }

        /// <summary>
        /// The cast binds to alt before dividing, so the fraction is dropped first and integer
        /// division truncates again: alt 100.9 gives {33, 50, 50}, and any alt below 2 gives zeros.
        /// </summary>
        public static int[] CalcCircRadius(double alt)
        {
            //转弯半径单位米
            return new int[] { (int)alt / 3, (int)alt / 2, (int)alt / 2 };
        }

        public static event MissionStartHandler MissionStartEvent;

        public static void MissionStart(PanelStatus status)
        {
            // Without a subscriber the event is null, and invoking it would throw.
            if (MissionStartEvent != null)
            {
                MissionStartEvent(status);
            }
        }
    }
}
