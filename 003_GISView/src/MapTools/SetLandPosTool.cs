/*
 * Map tool that, while applied, turns on the toolkit's exclude setting and listens for mouse
 * presses on the shared GIS map. UnApply turns the setting back off and detaches the same handler.
 * Apply and UnApply must be called in pairs: each Apply adds another subscription, and each
 * UnApply removes only one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GISView.MapElements;
using System.Runtime.CompilerServices;

using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using GISView.MapElements.Markers;
using ComLib;

using Common;
using Common.GMap.Loader;
using Common.GMap.Updater;
using Common.GMap.MapTools;
using System.Windows.Resources;
using GMap.NET.WindowsPresentation.Element;
using GISView.MapElements.Planning;
using Component.Survey;

namespace GISView.MapTools {
    class SetLandPosTool : BaseTool {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Apply(GMapControl ctrl) {
            Toolkit.GetFirst().SetNeedExclude(true);
            // The handler goes on the layout's map rather than on the ctrl argument, so UnApply
            // can detach it without keeping a reference to the control.
            UILayout.GetFirst().GisMap.MouseDown += OnMapMouseDown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UnApply() {
            Toolkit.GetFirst().SetNeedExclude(false);
            UILayout.GetFirst().GisMap.MouseDown -= OnMapMouseDown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowLandBorder(PlanTask task) {

        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMapMouseDown(object sender, MouseButtonEventArgs e) {

        }
    }

}
