/*
 * Lets the user drag an anchor marker to record cut points, previews how the point lists of `now`
 * would be split by a box built from the latest two such points, and on confirmation hands the
 * resulting regions to the current project item. Apply hooks the mouse handlers. A left click
 * selects the Arr marker nearest the map position, and dragging moves it; each new anchor position
 * records a StudyPoint and reruns Preview. Preview redraws the shared GMapHelper layers,
 * intersects the box edges with the region edges, and sends lists with an even intersection count
 * to CutRegion, collecting the pieces in newRegionList. The remaining handlers move task point
 * markers of UAV routes through the marker, diruav and taskPointIndex fields.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Component.GIS;
using Component.Survey;
using Planner.MapLayers;

namespace Planner.MapTools
{
    // 切分航线工具，点击地图选项点和终止点判断切割航线类，点击确定应用切割更改航线
    public partial class CutterTool : BaseTool
    {
        public CutterTool(PlanRegion region)
        {
            // Any property change on the region rebuilds RegionMarker, so the markers follow later
            // edits of that region.
            region.PropertyChanged += (s, e) =>
            {
                RegionMarker = RefreshRegionMarker();                
            };
            Arr = new List<GMapMarker>();
            RegionMarker = RefreshRegionMarker();
        }
        public override void Apply(GMapControl ctrl)
        {
            // Preview runs right after the handlers are attached, so a cut left over from earlier
            // study points is drawn at once.
            ctrl.MouseDown += OnMapMouseDown;
            ctrl.MouseMove += OnMapMouseMove;
            Preview();//预览分割线
        }
        public override void UnApply()
        {
            // Handlers are removed from Ctrl rather than from the control passed to Apply, so both
            // must be the same control.
            Ctrl.MouseDown -= OnMapMouseDown;
            Ctrl.MouseMove -= OnMapMouseMove;
        }
        private void OnMapMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Holding left Alt suppresses anchor selection.
            if (e.LeftButton == MouseButtonState.Pressed && Keyboard.IsKeyDown(Key.LeftAlt) == false)
            {
                GMapMarker anchor = null;
                double dis = double.MaxValue;
                // 找到距离地图可视中心最近的那个结点
                foreach (var item in Arr)
                {
                    // Distances are compared in screen pixels, measured to the map's Position
                    // rather than to the mouse position; with an empty Arr, anchor stays null and
                    // nothing is selected.
                    var d = Ctrl.FromLatLngToLocal(item.Position).DistanceTo(Ctrl.FromLatLngToLocal(Ctrl.Position));
                    if (d < dis)
                    {
                        dis = d;
                        anchor = item;
                    }
                }
                if (anchor != null) ShowAnchor(anchor);
            }
        }
        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            // The mouse position is converted on every move, but the anchor is changed only while
            // the left button is down and an anchor is selected.
            var pos = Ctrl.FromLocalToLatLng((int)e.GetPosition(Ctrl).X, (int)e.GetPosition(Ctrl).Y);
            if (CurAnchor != null && e.LeftButton == MouseButtonState.Pressed)
            {
                // The label shows the UTM X and Y rounded to one decimal.
                var un = new UTMPos(pos.Lat, pos.Lng);
                CurAnchor.Position = pos;
                CurAnchor.Shape = new AngleMark()
                {
                    Text = $"{Math.Round(un.X, 1)},{Math.Round(un.Y, 1)}",
                    RotateValue = 0,
                };
                // 移动锚被改变，不过点距离区域多近，都在预览分割线
                OnAnchorChanged(CurAnchor);//重新绘制分割路线
            }
        }
        /// <summary>
        /// Moves map panning to the right mouse button; sender must be a GMapControl or the cast
        /// throws.
        /// </summary>
        private static void OnMouseLeftButtonDown(object sender, object e)
        {
            ((GMapControl)sender).DragButton = MouseButton.Right;
        }
        private void ShowAnchor(GMapMarker m)
        {
            // Only one anchor is highlighted at a time; the previous one gets its normal z-order
            // and scale back first.
            if (CurAnchor != null) AnchorClear();
            CurAnchor = m;
            // A threefold scale and a high z-index make the chosen anchor stand out and draw above
            // the other markers.
            CurAnchor.Shape.RenderTransform = new ScaleTransform(3, 3);
            CurAnchor.ZIndex = 10000;
            OnAnchorChanged(CurAnchor);
        }

        /// <summary>
        /// 切割线改变 修改地图上分割线的信息
        /// </summary>
        /// <param name="sender"></param>
        private void OnAnchorChanged(GMapMarker sender)
        {
            var anchorpos = new UTMPos(sender.Position.Lat, sender.Position.Lng);
            // The UTM position is compared with the last recorded one, so an event that leaves the
            // position unchanged adds no duplicate study point and triggers no redraw.
            if (anchorpos.X != point.X || anchorpos.Y != point.Y)
            {
                // Post-increment gives the new point the current nextPoint as its Id; with
                // nextPoint at 3, the point gets Id 3 and nextPoint becomes 4.
                StudyPoint studyPoint = new StudyPoint()
                {
                    Id = nextPoint++,
                    X = anchorpos.X,
                    Y = anchorpos.Y,
                    Index = studyPointHelper.Null,
                    Z = 0,
                };
                studyPointHelper.Add(studyPoint);
                point = new UTMPos(sender.Position.Lat, sender.Position.Lng);
                Preview();//预览分割线
            }
        }
        private void AnchorClear()
        {
            if (CurAnchor != null)
            {
                // Restores the tool z-order and drops the scale set in ShowAnchor.
                CurAnchor.ZIndex = HostShare.Consts.ZINDEX_TOOL;
                CurAnchor.Shape.RenderTransform = Transform.Identity;
                CurAnchor = null;
            }
        }
        private void Preview()
        {
            // Every preview starts from empty shared layers and an empty result list, so nothing
            // from an earlier preview is kept.
            Clear(); //清除工作区作图
            newRegionList.Clear();

            //新添加航点添加到航点好分割线构成box用于判断区域是否和分割线相交
            var bIdx = studyPointHelper.Points.Count - 1;
            // Without any study point there is nothing to cut, so only the cleared map remains.
            if (bIdx < 0) return;
            for (int i = 0; i < Arr.Count; i++)
            {
                var item = Arr[i];
                var tooltip = new ToolTip()
                {
                    Content = new AngleMark()
                    {
                        Text = $"{Math.Round(item.Position.Lat, 1)},{Math.Round(item.Position.Lng, 1)}",
                        RotateValue = 0,
                    }
                };
                // Each Arr marker gets a tooltip with its latitude and longitude rounded to one
                // decimal.
                item.Shape.ToolTip = tooltip;
            }
            var newpoints = new List<StudyPoint>();
            newpoints.AddRange(now.Points);
            var _markers = newpoints.Select(n => new GMapMarker(n.InWhitchGis()));
            GMapHelper.Markers.AddRange(_markers);

            // Only points of `now` whose Id is at least the last study point index are taken, in
            // Id order; fewer than two such points leave no box to draw.
            var boxs = from o in now.Points
                       where o.Id >= bIdx
                       orderby o.Id
                       select o;

            var spArr = boxs.ToArray();
            if (spArr.Length < 2) return;

            // The corners run NW, NE, second cut point, first cut point, so the edges go round the
            // quadrilateral and do not cross.
            var boxPoints =
               new List<AbsLLPos>
               {
                   now.Point_NW,
                   now.Point_NE,
                   spArr[1].InWhitchGis(),
                   spArr[0].InWhitchGis(),
               };

            var boxRoute = new GMapRoute(boxPoints.ToPointsLatLng())
            {
                Shape = new Path()//地图工作区划分画刷设定
                {
                    Stroke = Brushes.DarkRed,
                    StrokeThickness = 2,
                    StrokeDashArray = new DoubleCollection()
                    {
                         5,
                         6,
                    },
                }
            };
            // A negative z-index places the dashed box beneath the region drawing.
            boxRoute.ZIndex = -1;
            GMapHelper.Routes.Add(boxRoute);

            // 这个地方寻找地块交点
            var intersection = (from line in boxPoints.ToLines()
                                from r in now.GetPointLists()
                                from l in r.ToLines()
                                let cl = l.Intersection(line)
                                where cl.HasValue
                                select new
                                {
                                    // Each hit pairs the crossing result of one box edge and one
                                    // region edge with the point list that edge came from.
                                    CutLine = cl.Value,
                                    Region = r,
                                }).ToList();

            // 分割线交点列表添加
            foreach (var item in now.GetPointLists())
            {
                // A cut line is listed once for every edge of the list that it intersects, ordered
                // by the squared distance from that edge's start to the cut line's start.
                item.IntersectionList = (from e in intersection
                                         where e.Region == item
                                         from l in item.ToLines()
                                         where l.Intersect(e.CutLine)
                                         orderby l.P1.DistanceSquared(e.CutLine.P1)
                                         select e.CutLine).ToList();
            }

            // Lists with no crossings or an odd number of them are left uncut; the remaining ones
            // are grouped with BuildPair(2), and each item is cut with CutRegion.
            var cutResult = from r in now.GetPointLists()
                            where r.IntersectionList.Count > 0
                            where r.IntersectionList.Count % 2 == 0
                            from l in r.IntersectionList.BuildPair(2)
                            from cl in CutRegion(r, l)
                            select cl;

            // Enumerating here runs CutRegion lazily; each piece goes into newRegionList and is
            // drawn with its polygon and marker.
            foreach (var item in cutResult)
            {
                // 分割线绘制
                newRegionList.Add(item);
                GMapHelper.Polygons.Add(item.ToPolygon());
                var tmp = item.ToMarker();
                tmp.ZIndex = HostShare.Consts.ZINDEX_TOOL;
                GMapHelper.Markers.Add(tmp);
            }
        }
        private void SplitRegion(Linelatlng mCuterLine)
        {
            // The two study points with the highest Ids are used, the newest first; at least two
            // must exist or indexing into spArr throws.
            var spArr = studyPointHelper.Points.OrderByDescending(n => n.Id).Take(2).ToArray();


            var newPart1 = new PlanRegion
            {
                Points = (from x in now.Points
                          where x.Id < spArr[0].Id
                          orderby x.Id
                          select x).ToList(),
            };
            if (newPart1.Points?.Count > 0)
            {
                // Skip(id).First() takes the study point at the list position equal to that Id, so
                // each Id must be smaller than the number of study points.
                newPart1.Points.Add(studyPointHelper.Points.Skip(spArr[0].Id).First());
                newPart1.Points.Add(studyPointHelper.Points.Skip(spArr[1].Id).First());
            }
            var newPart2 = new PlanRegion
            {
                Points = (from x in now.Points
                          where x.Id > spArr[1].Id
                          orderby x.Id
                          select x).ToList(),
            };
            if (newPart2.Points?.Count > 0)
            {
                // Both inserts go to the front, so the part starts with spArr[0], then spArr[1],
                // then the points of `now` above spArr[1].Id.
                newPart2.Points.Insert(0, studyPointHelper.Points.Skip(spArr[1].Id).First());
                newPart2.Points.Insert(0, studyPointHelper.Points.Skip(spArr[0].Id).First());
            }
            // Both parts are added even when one has no points.
            newRegionList.Add(newPart1);
            newRegionList.Add(newPart2);
        }
        private IEnumerable<PlanRegion> CutRegion(PlanRegion region, Linelatlng cutLine)
        {
            // 进行点位遍历，找到属于分割线范围内的原始区域点位
            var oldP0 = from p in region.Points
                        where cutLine.P1.DistanceSquared(p) < int.MaxValue
                        orderby cutLine.P1.DistanceSquared(p)
                        select p;
            // oldP0 and oldP1 are deferred queries, so each Count() and each First() in the loop
            // below sorts region.Points again.
            if (oldP0.Count() == 0) yield break;//查不到点，结束方法

            var oldP1 = from p in region.Points
                        where cutLine.P2.DistanceSquared(p) < int.MaxValue
                        orderby cutLine.P2.DistanceSquared(p)
                        select p;
            if (oldP1.Count() == 0) yield break;//查不到点，结束方法

            var setA = new PlanRegion() { };
            var setB = new PlanRegion() { };

            // flag is 0 before the point nearest P1, 1 from that point, and 2 after the point
            // nearest P2. setA therefore gets the run from the P1-nearest point up to and
            // including the P2-nearest point, and setB gets the rest from there. If both are the
            // same point, that point goes into both parts.
            int flag = 0;
            foreach (var tmp in region.Points)
            {
                if (oldP0.First().Equals(tmp)) flag++;
                if (flag == 1) setA.Points.Add((PlanPoint)tmp.Clone());
                if (oldP1.First().Equals(tmp)) flag++;
                if (flag == 2) setB.Points.Add((PlanPoint)tmp.Clone());
            }
            // Both parts start with a copy of the region's first point unless they already begin
            // with it; setA is never empty here, because the point nearest P1 comes from
            // region.Points and is added to setA when the loop reaches it.
            if (!region.Points.First().Equals(setA.Points.First())) setA.Points.Insert(0, (PlanPoint)region.Points.First().Clone());
            if (!region.Points.First().Equals(setB.Points.First())) setB.Points.Insert(0, (PlanPoint)region.Points.First().Clone());

            // Renumbering after the insert keeps the Ids of each part consecutive from 1 in list
            // order.
            SortNodes(setA);
            SortNodes(setB);
            yield return setA;
            yield return setB;
            yield break;
        }
        private static void SortNodes(object region)
        {
            // 根据1开始排序

           
            for (int num = 0; num < (region as PlanRegion).Points.Count; num++)
            {
                (region as PlanRegion).Points[num].Id = num + 1;
            }
        }
        private void ChangeRegionName()
        {
            // Only the first three point-list links get new names, with the suffixes -1-Z, -1-P
            // and -2-P; any further links keep their names.
            for (int i = 0; i < now.GetPointListLinks().Length; i++)
            {
                if (i == 0)
                    foreach (var tmp in now.GetPointListLinks()[i])
                        tmp.RegionName = now.Name + "-1-Z";
                if (i == 1)
                    foreach (var tmp in now.GetPointListLinks()[i])
                        tmp.RegionName = now.Name + "-1-P";
                if (i == 2)
                    foreach (var tmp in now.GetPointListLinks()[i])
                        tmp.RegionName = now.Name + "-2-P";
            }
        }
        public static void Clear()
        {
            // These collections are static, so clearing them empties the layers for every user of
            // GMapHelper.
            GMapHelper.Polygons.Clear();
            GMapHelper.Routes.Clear();
            GMapHelper.Markers.Clear();
        }
        public void Confirm()
        {
            now.SyncPos();
            ChangeRegionName();
            // Both the point list and the helper are cleared, so the next cut starts numbering
            // study points afresh.
            studyPointHelper.Points.Clear();
            studyPointHelper.Clear();
            // ToArray copies the pieces before newRegionList is cleared, and the message reads the
            // count before that clear, so both see the full result.
            PrjAdmin.CurItem.Add(newRegionList.ToArray());
            MessageBox.Show($"区域已被分割,分割成了{newRegionList.Count}个区域。");
            newRegionList.Clear();
            RegionMarker.Clear();
            GMapHelper.UAVs.Clear();
            GMapHelper.Polygons.Clear();
        }
        void AddPositionMarker(GMapMarker f)
        {
            f.Shape = new AngleMark()
            {
                Text = $"{Math.Round(f.Position.Lat, 1)},{Math.Round(f.Position.Lng, 1)}",
                RotateValue = 0,
            };
            // The tooltip field is reused for every marker added this way.
            f.Shape.ToolTip = tooltip;
            GMapHelper.Markers.Add(f);
        }
        void OnMarkerDragMove(object c, MouseEventArgs e)
        {
            Ctrl.ShowCenter = Show;
            var pos = Ctrl.FromLocalToLatLng((int)e.GetPosition(Ctrl).X, (int)e.GetPosition(Ctrl).Y);

            if (e.LeftButton == MouseButtonState.Pressed && marker != null)
            {
                var un = new UTMPos(pos.Lat, pos.Lng);
                // The new task point adds the latitude change to the stored Y and the longitude
                // change to the stored X; it is computed before marker.Position is set, so the
                // change is measured from the marker's previous position.
                var utm = new UTMPos(diruav[marker].TaskPoints_Real[taskPointIndex].Y + (pos.Lat - marker.Position.Lat), diruav[marker].TaskPoints_Real[taskPointIndex].X + (pos.Lng - marker.Position.Lng));
                marker.Position = pos;
                marker.Shape = new AngleMark()
                {
                    Text = $"X:{Math.Round(un.X, 1)}\nY:{Math.Round(un.Y, 1)}",

                };
                // The moved task point replaces the entry at taskPointIndex in that UAV's real
                // task point list.
                diruav[marker].TaskPoints_Real[taskPointIndex] = new TaskPoint(utm);
            }
        }
        void OnMarkerRightDragMove(object c, MouseEventArgs e)
        {
            var pos = Ctrl.FromLocalToLatLng((int)e.GetPosition(Ctrl).X, (int)e.GetPosition(Ctrl).Y);

            if (e.RightButton == MouseButtonState.Pressed && marker != null)
            {
                ToolTip Tooltip = new ToolTip();
                var un = new UTMPos(pos.Lat, pos.Lng);
                var utm = new UTMPos(diruav[marker].TaskPoints_Real[taskPointIndex].Y + (pos.Lat - marker.Position.Lat), diruav[marker].TaskPoints_Real[taskPointIndex].X + (pos.Lng - marker.Position.Lng));
                marker.Position = pos;
                marker.Shape = new AngleMark()
                {
                    Text = $"X:{Math.Round(un.X, 1)}\nY:{Math.Round(un.Y, 1)}",

                };
                GMapRoute Route;

                // The route for this UAV is rebuilt from its points with the shared shape pl and
                // replaces the route at index, with a tooltip giving planned time in seconds and
                // length in kilometres.
                Route = new GMapRoute(diruav[marker].GetPointsLatLng()) { Shape = pl };
                Route.ZIndex = HostShare.Consts.ZINDEX_ROUTE;
                Tooltip.Content = $"航线规划时间：{Math.Round(diruav[marker].UAV.PlanTotalTime, 1)}s，航线长度：{Math.Round(diruav[marker].TaskPoints_Real.GetTotalDistance() / 1000, 1)}km。";
                GMapHelper.Routes[index] = Route;
                GMapHelper.Routes[index].Shape.ToolTip = Tooltip;

                diruav[marker].TaskPoints_Real[taskPointIndex] = new TaskPoint(utm);
            }
        }
        void OnMarkerMouseUp(object sender, MouseButtonEventArgs args)
        {
        }
        private void OnMapMouseUp(object sender, MouseButtonEventArgs args)
        {
            marker = null;

            // All routes are rebuilt in the order of GMapHelper.UAVs, so after the clear the route
            // at each index belongs to the UAV at the same index.
            GMapHelper.Routes.Clear();
            foreach (var item in GMapHelper.UAVs)
            {
                // IndexOf returns the first match, so a UAV marker listed twice would write its
                // settings to the route of the first occurrence.
                var index = GMapHelper.UAVs.IndexOf(item);
                var tooltip = new ToolTip();
                tooltip.Content = $"航线规划时间：{Math.Round(diruav[item].UAV.PlanTotalTime, 1)}s，航线长度：{Math.Round(diruav[item].TaskPoints_Real.GetTotalDistance() / 1000, 1)}km。";
                GMapRoute Route;

                Route = new GMapRoute(diruav[item].GetPointsLatLng()) { Shape = pl };
                Route.ZIndex = HostShare.Consts.ZINDEX_ROUTE;
                GMapHelper.Routes.Add(Route);
                GMapHelper.Routes[index].ShowRouteInfo = Show;
                GMapHelper.Routes[index].Shape.ToolTip = tooltip;
            }
        }
        void SelectMarker(GMapMarker f)
        {
            marker = f;
        }
        /// <summary>
        /// The first equal task point wins. Its index goes into taskPointIndex and marker is cleared.
        /// </summary>
        bool IsTaskPointOfMarker(UTMPos node)
        {
            // marker must be in UAVs, or IndexOf returns -1 and the indexer throws.
            var index = UAVs.IndexOf(marker);
            var uav = UAVs[index];


            for (int i = 0; i < uav.TaskPoints.Count; i++)
            {
                if (node == uav.TaskPoints[i])
                {
                    marker = null;
                    taskPointIndex = i;
                    return true;
                }
            }
            // With no equal task point, marker and taskPointIndex stay as they were.
            return false;
        }
    }
}
