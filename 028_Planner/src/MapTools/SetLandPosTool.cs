/*
 * Turns a left-button release on the map into a latitude/longitude and broadcasts it through two
 * static events. Apply stores the control and attaches four mouse handlers; UnApply detaches the
 * same four from the stored control, so it needs an earlier Apply.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using Component.GIS;
using System;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using Application = System.Windows.Application;

namespace Planner.MapTools
{
    partial class SetLandPosTool : BaseTool
    {
      

        private GMapControl MapControl;
       
        /// <summary>
        /// Static, so subscribers hear clicks from every instance; both events carry the same
        /// point.
        /// </summary>
        public static event Action<AbsPos> ChangeBtnEvent;
        public static event Action<double,double> ChangeNumEvent;

        public override void Apply(GMapControl ctrl)
        {

            MapControl = ctrl;
            MapControl.MouseMove += MapControl_MouseMove;
            MapControl.MouseLeftButtonUp += OnMapMouseDown;
            MapControl.MouseDown += MapControl_MouseDown;
            MapControl.MouseUp += MapControl_MouseUp;
        }
        public override void UnApply()
        {
      
            MapControl.MouseMove -= MapControl_MouseMove;
            MapControl.MouseLeftButtonUp -= OnMapMouseDown;
            MapControl.MouseDown -= MapControl_MouseDown;
            MapControl.MouseUp -= MapControl_MouseUp;
        }

        public void ShowLandBorder(AbsPos landPos)
        {
        }

        /// <summary>
        /// Attached to MouseLeftButtonUp in Apply, so this runs on button release.
        /// </summary>
        private void OnMapMouseDown(object sender, MouseButtonEventArgs e)
        {
            //横坐标对应经度
            int X = (int)e.GetPosition(this.MapControl).X;
            //纵坐标对应纬度
            int Y = (int)e.GetPosition(this.MapControl).Y;

            var firstPoi = MapControl.FromLocalToLatLng(X, Y);

            ChangeBtnEvent?.Invoke(new AbsPos { Lat = firstPoi.Lat, Lon = firstPoi.Lng });
            // Arguments go latitude first, then longitude.
            ChangeNumEvent?.Invoke(firstPoi.Lat, firstPoi.Lng);

        }
    }


}
