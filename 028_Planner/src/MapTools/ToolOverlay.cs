using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace Planner.MapTools
{
    /// <summary>
    /// A tool's layer on the map, with the lines it marked (ends in longitude X and latitude Y).
    /// Buffer keeps what a tool finished; the planner takes its lines into the project as stripes.
    /// </summary>
    public class ToolOverlay : GMapOverlay
    {
        public static ToolOverlay Buffer { get; } = new ToolOverlay();

        public ObservableCollection<Line> Lines { get; } = new ObservableCollection<Line>();
    }

    /// <summary> A line through points on the screen (pixels), as the stripe tool marks them. </summary>
    public class ColorPolyLine
    {
        public List<GPoint> Points { get; } = new List<GPoint>();
    }
}
