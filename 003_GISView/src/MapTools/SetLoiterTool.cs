/*
 * Map tool whose Apply and UnApply change no state. Its static position check accepts every
 * position for any task.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.CompilerServices;

using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;

using System.Windows.Resources;
using Component.Survey;

namespace GISView.MapTools {
    public class SetLoiterTool : BaseTool {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Apply(GMapControl ctrl) {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UnApply() {
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowLoiterBorder(PlanTask task) {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMapMouseDown(object sender, MouseButtonEventArgs e) {
           
        }   
        
        /// <summary>
        /// CheckPos ignores all three arguments and returns true, so any caller that gates a
        /// position on it lets every point through, whatever the task or flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckPos(PointLatLng curPos, PlanTask task, bool isLoiterUp) {
            return true;
        }
    }
}
