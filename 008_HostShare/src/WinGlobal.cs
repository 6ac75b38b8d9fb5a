using System.Collections.Generic;
using System.Windows.Controls;
using Component.GIS;
using HostShare.Global;

namespace HostShare
{
    /// <summary>
    /// What the map windows share: the main map's layers, the mark admins drawn on it, the map's
    /// settings and context menus, and the mark the user acts on.
    /// </summary>
    public static class WinGlobal
    {
        public static MapLayer GMap { get; set; } = new MapLayer();

        public static readonly List<MarkAdmin> MarkAdmins = new List<MarkAdmin>();

        /// <summary>
        /// Marks whose tag text holds this id are highlighted.
        /// </summary>
        public static string HighlightID = "highlight";

        /// <summary>
        /// The map's settings by name: "面渲染" the area style, "地图围栏填充岸蓝=4, A" the fence
        /// fill colour (RRGGBB with alpha in front, hex).
        /// </summary>
        public static readonly Dictionary<string, object> Setting = new Dictionary<string, object>
        {
            { "面渲染", new Component.GIS.RenderProperty.Style { Stare = 0x4000B4FF } },
            { "地图围栏填充岸蓝=4, A", "4000B4FF" }
        };

        public static MarkAdmin ActiveAdmin { get; set; }

        public static ContextMenu MenuMarkTag { get; set; }

        public static ContextMenu MenuMapMark { get; set; }

        /// <summary>
        /// The id of the aircraft a context menu was opened on.
        /// </summary>
        public static object ContextAction { get; set; }

        /// <summary>
        /// The aircraft's flight path, latest record first.
        /// </summary>
        public static readonly List<PathNode> Path = new List<PathNode> { new PathNode() };

        public static MissionAgent MissionAgent { get; } = new MissionAgent();
    }
}
