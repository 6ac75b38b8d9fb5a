/*
 * Binds a GMap map to the shared MapRenderer and handles its toolbar: zooming, fitting to the
 * device layer, and toggling a ruler or coordinate-conversion tool. Init must run first; it
 * publishes the map and hooks mouse movement. The active tool is held in _mMapTool, and
 * _mIsOpenCoordTool records which kind it is, so the clear button and mouse handler can dispatch
 * to it. Two static helpers read and switch the Windows input language through the WinForms
 * synchronization context.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GMap.NET.WindowsPresentation;
using GMap.NET.MapProviders;
using GMap.NET.Projections;
using GMap.NET;
using MahApps.Metro.Controls;
using System.Globalization;
using InputLanguage = System.Windows.Forms.InputLanguage;
using WindowsFormsSynchronizationContext = System.Windows.Forms.WindowsFormsSynchronizationContext;
using HostShare.GMap.MapTools;
using Component.Share;

namespace PPKSolver
{
    public partial class MapCtrlView : UserControl
    {
        /// <summary>
        /// Set only by Init, which also attaches the mouse handler, so the handler never sees it
        /// null.
        /// </summary>
        private GMapControl _mMapCtrl = null;

        /// <summary>
        /// Tool returned by MapCommon.OpenTool; it receives mouse positions and clear requests, and
        /// is set to null when the ruler is turned off.
        /// </summary>
        private BaseTool _mMapTool = null; 

        /// <summary>
        /// True while the coordinate-conversion tool is open; BtnClear_Click and
        /// BtnCoordConvert_Click branch on it.
        /// </summary>
        private bool _mIsOpenCoordTool = false;

        public MapCtrlView()
        {
            InitializeComponent();
        }

        public void Init()
        {
            // Publishes the XAML map to MapRenderer so its static zoom and overlay helpers act on
            // this control.
            _mMapCtrl = MapRenderer.MapCtrl = MapCtrl;
            _mMapCtrl.MouseMove += OnMapMouseMove;
        }

        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            // The pixel position is truncated to whole pixels before conversion; the label changes
            // only while a tool is open and shows the text that tool returns.
            Point eCurPos = e.GetPosition(_mMapCtrl);
            PointLatLng latLng = _mMapCtrl.FromLocalToLatLng((int)eCurPos.X, (int)eCurPos.Y);
            if (_mMapTool != null)
            {
                this.LabMousePos.Text = _mMapTool.SetMousePos(latLng);
            }
        }

        private void BtnFitAll_Click(object sender, RoutedEventArgs e)
        {
            // Fits the view to the bounding rectangle of the device layer alone, so other overlays
            // do not affect the fit.
            RectLatLng rectLatLng = MapCommon.GetMapOverlayBoundingRect(MapRenderer.GetOverlay(HostCommonControl.OverlayControl.DeviceLayer));
            MapRenderer.SetMapZoomToFitRect(rectLatLng);
        }

        private void BtnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            double num = MapRenderer.GetMapZoom();
            // Steps up one zoom level, e.g. 12 becomes 13.
            MapRenderer.SetMapZoom(num + 1.0);
        }

        private void BtnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            double num = MapRenderer.GetMapZoom();
            MapRenderer.SetMapZoom(num - 1.0);
        }

        private void BtnRuler_Click(object sender, RoutedEventArgs e)
        {
            // Reset first so BtnClear_Click below takes the ruler branch and clears any ruler
            // measurement.
            this._mIsOpenCoordTool = false;
            this.BtnClear_Click(null, null);
            // WPF toggles IsChecked before Click fires, so true here means the ruler was just
            // turned on.
            if ((bool)this.BtnRuler.IsChecked)
            {
                this._mMapTool = MapCommon.OpenTool(ENMapTool.eRuler);
            }
            else
            {
                MapCommon.ExitTool(ENMapTool.eRuler, this._mMapTool);
                this._mMapTool = null;
            }
        }

        private void BtnCoordConvert_Click(object sender, RoutedEventArgs e)
        {
            // Toggles on the flag rather than on a button state; opening clears the previous tool
            // and replaces _mMapTool.
            if (!this._mIsOpenCoordTool)
            {
                this.BtnClear_Click(null, null);
                this._mMapTool = MapCommon.OpenTool(ENMapTool.eCoordTransfer);
                this._mIsOpenCoordTool = true;
            }
            else
            {
                MapCommon.ExitTool(ENMapTool.eCoordTransfer, this._mMapTool);
                this._mIsOpenCoordTool = false;
            }
        }

        private static string GetCultureType()
        {
            string cultureType = System.Globalization.CultureInfo.CurrentCulture.Name;
            // Send runs the delegate synchronously, so cultureType is updated before it is
            // returned; if no installed language matches, the thread's current culture name is
            // kept.
            WindowsFormsSynchronizationContext.Current.Send(delegate (object i)
            {
                // LastOrDefault takes the last matching installed language, or null when there is
                // no match.
                InputLanguage inputLanguage = (from ii in InputLanguage.InstalledInputLanguages.Cast<InputLanguage>()
                                               where ii.Equals(InputLanguage.CurrentInputLanguage)
                                               select ii).ToList<InputLanguage>().LastOrDefault<InputLanguage>();
                if (inputLanguage != null)
                {
                    string curLanguage = inputLanguage.Culture.Name;
                    cultureType = curLanguage;
                }
            }, "");
            return cultureType;
        }

        private static void SwitchToLanguageMode(object cultureType)
        {
            WindowsFormsSynchronizationContext.Current.Send(delegate (object i)
            {
                // Matches installed languages by culture name, e.g. "en-US"; with no match, the
                // input language is left unchanged.
                InputLanguage inputLanguage = (from ii in InputLanguage.InstalledInputLanguages.Cast<InputLanguage>()
                                               where ii.Culture.Name == (string)cultureType
                                               select ii).ToList<InputLanguage>().LastOrDefault<InputLanguage>();
                if (inputLanguage != null)
                {
                    InputLanguage.CurrentInputLanguage = inputLanguage;
                }
            }, "");
        }

        private void OnMapToolExitEvent()
        {
            // Resets both toggles so the UI reflects that no tool is active.
            this.BtnRuler.IsChecked = false;
            this._mIsOpenCoordTool = false;
            // Restores the ruler layer to its saved visibility, but only if a value was recorded
            // in BackOverlayVisibleMemo.
            if (MapRenderer.BackOverlayVisibleMemo.ContainsKey(HostCommonControl.OverlayControl.RulerLayer))
            {
                OverlayCommon.SetOverlayVisible(HostCommonControl.OverlayControl.RulerLayer, MapRenderer.BackOverlayVisibleMemo[HostCommonControl.OverlayControl.RulerLayer]);
            }
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            // With no coordinate tool open, only a RulerTool is cleared; otherwise the conversion
            // tool's selected coordinate type is cleared.
            if (!this._mIsOpenCoordTool)
            {
                if (this._mMapTool is RulerTool)
                {
                    (this._mMapTool as RulerTool).Clear();
                }
            }
            else
            {
                (this._mMapTool as CoordConvertTool).UnSelectCoordType();
            }
        }
    }
}
