using System.Collections.Generic;
using System.Windows.Media;

namespace Planner.MapTools
{
    /// <summary>
    /// How the map tools draw: the work mode (the planner always plans), the look of a new line and
    /// its height, and the regional mission (aircraft, selection, serialized areas), which the
    /// planner does not run.
    /// </summary>
    public class MainViewModel
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        public int WorkMode { get; set; } = (int)eWorkPlanMode.规划;
        public bool CreateLineClosed { get; set; } = true;
        public bool CreateLineCurved { get; set; }
        public bool CreateLineLocked { get; set; }
        public double LineWidth { get; set; } = 2;
        public Color LineColor { get; set; } = Colors.Yellow;
        public double FlyHeight => cfg.Altitude;

        public bool IsRegionalMissionMap { get; set; }
        public int ComboBoxSelectedSysSN { get; set; } = -1;
        public int ComboBoxSelectedDevSN { get; set; } = -1;
        public List<UAVInfo> UAVList { get; } = new List<UAVInfo>();
        public string regionalList { get; set; }
    }

    /// <summary> Zoom the map takes to show a drawn area. </summary>
    public class LayerConfig
    {
        public static LayerConfig Instance { get; } = new LayerConfig();

        public double PosSelectZoom { get; set; } = 16;
    }
}
