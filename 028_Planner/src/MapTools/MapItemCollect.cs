/*
 * Turns what the map tools draw into project items and outlines on the Areas layer. The private
 * constructor subscribes to three sources: outlines stored in ObjCollect, lines added to the tool
 * buffer, and free-line nodes added to the models. Each addition goes through Add, which warns and
 * stops when no project is open, and otherwise runs the addition and raises Added. Regions and
 * stripes are then drawn by Draw, while free lines only enter the project.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.GIS;
using Component.Survey;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using Planner.Managers;
using Planner.Models;

namespace Planner.MapTools
{
    /// <summary>
    /// Takes what the map tools draw into the open project and onto the planner's map: areas
    /// (a team line, a symbol, or a whole outline stored for a survey area), the stripes the stripe
    /// tool leaves in its buffer, and free lines drawn by hand. Added tells that the project grew.
    /// </summary>
    public class MapItemCollect
    {
        public static MapItemCollect Instance { get; } = new MapItemCollect();

        /// <summary> The layer the areas are drawn on. </summary>
        public GMapOverlay Areas { get; } = new GMapOverlay { Id = "Areas" };

        public event Action Added;

        /// <summary> The region made for each object, so a new outline stored for it replaces the old one. </summary>
        private readonly Dictionary<Symbol, (PlanRegion Region, MapRoute Outline)> _mStored = new Dictionary<Symbol, (PlanRegion, MapRoute)>();

        private MapItemCollect()
        {
            ObjCollect.Instance.Stored += (key, points) =>
            {
                // Only a survey area with at least three points makes a region; any other object
                // stored in ObjCollect is ignored.
                if (!(key is NormalSingle) || points.Count < 3)
                    return;
                // Repeated points are dropped before the nodes are made at the configured
                // altitude, so A, B, B, C gives three nodes.
                var nodes = points.Distinct().Select(p => new AbsPos(p.Lng, p.Lat, cfg.Altitude)).ToList();
                // A later outline stored for the same area reuses its region and drawn outline
                // instead of adding a second region to the project.
                if (_mStored.TryGetValue(key, out var stored))
                {
                    stored.Region.Points = null;
                    stored.Region.Nodes = nodes;
                    stored.Outline.Points = nodes.Select(n => new PointLatLng(n.Lat, n.Lng)).ToList();
                    // The outline is rebuilt on the planner's map so its new points show.
                    stored.Outline.RegenerateShape(TaskPlanControl.GridMapCtrl);
                }
                else if (AddRegion(key.Name, nodes, Colors.Yellow) is var added && added.Region != null)
                    _mStored[key] = added;
            };
            ToolOverlay.Buffer.Lines.CollectionChanged += (s, e) =>
            {
                // NewItems is null when lines are removed or the collection is reset, so the empty
                // array makes those changes add nothing.
                foreach (Line line in e.NewItems ?? new Line[0])
                    AddStripe(line);
            };
            managers.Ins().Models.CollectionChanged += (s, e) =>
            {
                // Only GMapNode items tagged FreeLine are taken; other added models are skipped.
                foreach (var node in (e.NewItems ?? new BaseNode[0]).OfType<GMapNode>().Where(n => n.Tag == NodeType.FreeLine))
                    AddFreeLine(node.Path);
            };
        }

        public void AddTeamLine(AirLineInfo info, int layer, GMapControl ctrl)
        {
            // Each distinct point takes the corner altitude at its index, or the default value
            // when the altitude list is shorter.
            AddRegion(info.Name, info.Points.Distinct().Select((p, i) => new AbsPos(p.Lng, p.Lat, info.CornerAltitudes.ElementAtOrDefault(i))), info.Color);
        }

        public void AddSymbol(Symbol symb, int index, GMapControl ctrl, Symbol key)
        {
            AddRegion(symb.Name, symb.Points.Distinct().Select(p => new AbsPos(p.Lng, p.Lat, cfg.Altitude)), Colors.Yellow);
        }

        private (PlanRegion Region, MapRoute Outline) AddRegion(string label, IEnumerable<AbsPos> nodes, Color color)
        {
            var region = new PlanRegion(null) { Nodes = nodes.ToList(), Setting = SurveyHelper.NewSetting() };
            // With no project open this gives (null, null), which the Stored handler checks before
            // remembering the region.
            if (!Add(() => PrjAdmin.CurItem.Add(new[] { region })))
                return (null, null);
            // The tooltip joins the region's own name with the label, for example the area's name.
            return (region, Draw(region.Nodes, color, $"{region.Name} {label}"));
        }

        private void AddStripe(Line line)
        {
            // The buffer's line ends hold longitude in X and latitude in Y, which AbsPos takes in
            // that order.
            var stripe = new PlanStripe(null) { Nodes = new List<AbsPos> { new AbsPos(line.X1, line.Y1, cfg.Altitude), new AbsPos(line.X2, line.Y2, cfg.Altitude) }, Setting = new PlanSetting() };
            if (Add(() => PrjAdmin.CurItem.AddStripe(stripe)))
                Draw(stripe.Nodes, Colors.LightSteelBlue, stripe.Name);
        }

        private void AddFreeLine(List<PointLatLng> path)
        {
            var freeLine = FreeLineEdit.FromPath(path.Select(p => new AbsPos(p.Lng, p.Lat, cfg.Altitude)).ToList());
            // When FromPath gives null, nothing is added and Added is not raised.
            if (freeLine != null)
                Add(() => PrjAdmin.CurItem.AddFreeLine(freeLine));
        }

        private bool Add(Action add)
        {
            if (PrjAdmin.CurItem == null)
            {
                UiHelper.ShowWarning("未打开工程，绘制的内容不能保存。");
                return false;
            }
            add();
            Added?.Invoke();
            return true;
        }

        private MapRoute Draw(List<AbsPos> nodes, Color color, string tip)
        {
            // The fill keeps the stroke colour at alpha 48 of 255, so the area stays see-through.
            var outline = new MapRoute(nodes.Select(n => new PointLatLng(n.Lat, n.Lng)).ToList()) { Fill = new SolidColorBrush(Color.FromArgb(48, color.R, color.G, color.B)) };
            outline.Stroke = new SolidColorBrush(color);
            outline.Shape.ToolTip = tip;
            Areas.Markers.Add(outline);
            return outline;
        }
    }
}
