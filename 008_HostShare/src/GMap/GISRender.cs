/*
 * Draws each registered mark list on GMap overlays and keeps the drawing in step with the lists,
 * and converts positions between the map's latitude/longitude points and the program's AbsPos and
 * UTMPos types. AddMarkAdmin records an admin and starts a half-second timer on the constructing
 * thread; each tick runs Redraw for every recorded admin. Redraw hands each visible item to
 * RenderItem, which routes by admin name to the route, region or node renderer. Those renderers
 * look up an item's existing marker through GetMapMarker, or build one with GenMapMarker, which
 * stores it in the item's "Marker" slot for later lookups. The overlay chosen by GetOverlay, the
 * item Etc slots and WinGlobal state are shared by all of these paths.
 */
using Component.GIS;
using Component.Mission;
using Component.Share;
using Component.UObj;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.Global;
using HostShare.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using WinGlobal = HostShare.WinGlobal;

namespace HostShare.GMap
{
    public class GISRender : IGISAdapter
    {
        #region 渲染刷子
        public static Brush TaskLabBrush1 = new SolidColorBrush(Color.FromArgb(127, 31, 31, 31));
        public static Brush TaskLabBrush2 = new SolidColorBrush(Colors.Gold);
        public static Brush TaskLabBrush3 = new SolidColorBrush(Color.FromArgb(255, 1, 255, 255));
        public static Brush PolyBrush = new SolidColorBrush(Color.FromArgb(100, 0, 180, 255));
        public static Brush PolyLockedBrush = new SolidColorBrush(Color.FromArgb(100, 80, 80, 80));
        public static Brush PolyStroke = new SolidColorBrush(Colors.Gold);
        public static Brush TipBrush = new SolidColorBrush(Colors.DeepPink);
        #endregion

        #region 地图控件

        public GISRender(GMapControl mapCtrl)
        {
            // The brushes are static, so each new GISRender replaces five of them with fresh
            // instances of the same colours (alpha 100 of 255 for the two polygon fills); markers
            // built afterwards pick up the latest instances, while TaskLabBrush1 and TaskLabBrush3
            // keep their initial values.
            PolyBrush = new SolidColorBrush(Color.FromArgb(100, 0, 180, 255));
            PolyLockedBrush = new SolidColorBrush(Color.FromArgb(100, 80, 80, 80));
            TaskLabBrush2 = new SolidColorBrush(Colors.Gold);
            PolyStroke = new SolidColorBrush(Colors.Gold);
            TipBrush = new SolidColorBrush(Color.FromArgb(255, 255, 20, 147));//DeepPink
        }

        #endregion

        #region GIS类型的转换

        /// <summary>
        /// PointLatLng takes latitude first, and AbsPos is built with longitude first; every
        /// conversion below swaps the order, so PointLatLng(30.5, 114.3) becomes AbsPos(114.3,
        /// 30.5) and back.
        /// </summary>
        public static AbsPos ToAbsPos(PointLatLng p)
        {
            return new AbsPos(p.Lng, p.Lat);
        }

        /// <summary>
        /// Builds a new list in the same order; an empty input gives an empty list.
        /// </summary>
        public static List<AbsPos> ToAbsPos(List<PointLatLng> pts)
        {
            var npts = new List<AbsPos>();
            foreach (var p in pts)
            {
                npts.Add(new AbsPos(p.Lng, p.Lat));
            }

            return npts;
        }

        public static PointLatLng ToPointLatLng(AbsPos p)
        {
            return new PointLatLng(p.Lat, p.Lng);
        }

        public static List<PointLatLng> ToPointLatLng(List<AbsPos> pts)
        {
            var npts = new List<PointLatLng>();
            foreach (var p in pts)
            {
                npts.Add(new PointLatLng(p.Lat, p.Lng));
            }

            return npts;
        }

        /// <summary>
        /// The UTM position is first turned into latitude/longitude by ToLLA, and its Lat and Lng
        /// are then copied into the map point.
        /// </summary>
        public static PointLatLng ToPointLatLng(UTMPos p)
        {
            var abs = p.ToLLA();
            return new PointLatLng(abs.Lat, abs.Lng);
        }

        #endregion

        #region Marker管理

        /// <summary>
        /// Looks through every admin in WinGlobal.MarkAdmins for the item whose "LabMarker" or
        /// "Marker" slot holds this marker, and captures it in the closure. FindAll visits every
        /// admin, so a match in a later admin overwrites one from an earlier admin; the result is
        /// null when nothing matches.
        /// </summary>
        public MarkItem GetMarkItem(GMapMarker marker)
        {
            MarkItem item = null;
            var admins = WinGlobal.MarkAdmins.FindAll(admin => admin.MarkList.FirstOrDefault(itm =>
            {
                if (itm.Etc["LabMarker"] == marker || itm.Etc["Marker"] == marker)
                {
                    item = itm;
                    return true;
                }

                return false;
            }) != null);
            return item;
        }

        /// <summary>
        /// Items of the "~route" and "~region" admins share the main map's markers overlay; every
        /// other admin, including the "~items" list kept below, is drawn on the RoutePointMove
        /// tool's overlay.
        /// </summary>
        private GMapOverlay GetOverlay(MarkAdmin admin)
        {
            if (admin.Name == "~route") return WinGlobal.GMap.Markers;
            if (admin.Name == "~region") return WinGlobal.GMap.Markers;
            return RoutePointMove.Tool.Overlay;
        }

        private GMapMarker GetMapMarker(MarkAdmin admin, MarkItem item)
        {
            GMapMarker existMarker = null;
            var overlay = GetOverlay(admin);
            // Matches by item over a snapshot of the overlay. Returns null when no marker
            // maps to the item.
            overlay.Markers.ToList().Find(m =>
            {
                // Finds the item that owns this marker through either slot; a marker owned by no
                // item of this admin is skipped.
                var stagItem = admin.MarkList.FirstOrDefault(i => i.Etc["Marker"] == m || i.Etc["LabMarker"] == m);
                if (stagItem == null) return false;
                if (stagItem == item)
                {
                    existMarker = m;
                    return true;
                }

                return false;
            });
            // A label tip that is found is refreshed from the item, so a renamed item or a changed
            // "MarkXY" offset shows without building a new marker; a null offset becomes a zero
            // Thickness.
            if (existMarker is GMapMarkTip tip)
            {
                tip.Text = item.Name;
                tip.Margin = (Thickness)(item.Etc["MarkXY"] ?? new Thickness());
            }

            return existMarker;
        }

        /// <summary>
        /// Every item goes through the Modify path, which builds missing markers and refreshes
        /// existing ones.
        /// </summary>
        public void RenderAll(MarkAdmin admin)
        {
            foreach (var item in admin.MarkList) RenderItem(admin, item);
        }

        /// <summary>
        /// Adding also uses Modify: the node renderer turns a Modify with no marker into an Add,
        /// and the route and region renderers treat Add and Modify alike.
        /// </summary>
        public void RenderAdd(MarkAdmin admin, MarkItem item)
        {
            RenderItem(admin, item);
        }

        public void RenderDel(MarkAdmin admin, MarkItem item)
        {
            RenderItem(admin, item, RenderAction.Delete);
        }

        public void RenderItem(MarkAdmin admin, MarkItem item)
        {
            RenderItem(admin, item, RenderAction.Modify);
        }

        /// <summary>
        /// The admin's name picks the renderer: "~route" items get a connecting line, "~region"
        /// items a polygon, and all others are drawn as plain nodes.
        /// </summary>
        private void RenderItem(MarkAdmin admin, MarkItem item, RenderAction act)
        {
            if (admin.Name == "~route")
                RenderRouteItem(admin, item, act);
            else if (admin.Name == "~region")
                RenderRegionItem(admin, item, act);
            else
                RenderNodeItem(admin, item, act);
        }

        #endregion

        #region UAV绑定器

        /// <summary>
        /// Only a binder entry whose Source is a MarkAdmin yields an icon; any other source gives
        /// null.
        /// </summary>
        private static ImageSource GetImgSrc(object markerNm)
        {
            if (GMapMarkUAVBinder.Instance[markerNm].Source is MarkAdmin uav) return GenUAVImgSrc(uav);

            return null;
        }
        
        /// <summary>
        /// The icon is drawn from a throwaway UAV marker at the default point with an empty name.
        /// For a MarkAdmin the kind comes from the first item's "UAV" slot, so the list must hold
        /// at least one item; otherwise the current UAV's type is used, or null when there is no
        /// current UAV.
        /// </summary>
        private static ImageSource GenUAVImgSrc(object uav)
        {
            var utype = UAV.UAVAdmin.CurUav?.UavType;
            return GMapMarkUAV.ToImgIcon(new GMapMarkUAV(new PointLatLng(), string.Empty),
                uav is MarkAdmin m ? m.MarkList[0].Etc["UAV"] : utype);
        }

        #endregion

        #region Route渲染

        private void RenderRoute(MarkAdmin admin)
        {
        }

        #endregion

        #region 区域渲染

        /// <summary>
        /// The overlay is cleared first, so every item is rebuilt through the Add path in list
        /// order.
        /// </summary>
        private void RenderRegion(MarkAdmin admin)
        {
            var overlay = GetOverlay(admin);
            overlay.Clear();
            foreach (var m in admin.MarkList)
            {
                RenderRegionItem(admin, m, RenderAction.Add);
            }
        }

        #endregion

        private static void ShowAnchor(object admin, object ol)
        {
        }

        /// 圆区显示控制
        private static bool ShowCircle(object item, object ol, object property)
        {
            try
            {
                var m = item as MarkItem;
                var o = ol as GMapOverlay;
                // An existing range circle is recognised by its Tag being this item, as set when
                // the circle is created below.
                var circle =
                    o.Markers.ToList().Find(marker => marker is GMapMarkRadiusRange && marker.Tag == m) as
                        GMapMarkRadiusRange;
                var style = property as Component.GIS.RenderProperty.Style;
                // A circle is wanted only when the item has an "Anchor", is either of "range" kind
                // or tagged with PerceptionRange, and the property passed in is a Style.
                if (m.Etc["Anchor"] != null && (m.Etc["UAV"] as string == "range" || m.Tag is MarkTag tag && tag.PerceptionRange) &&
                    style != null)
                {
                    // An existing circle is left as it is; only a missing one is built.
                    if (circle == null)
                    {
                        UTMPos uv;
                        if (m.Pos is AbsPos ap)
                        {
                            // The position is taken in its own UTM zone.
                            uv = UTMPos.ToUTM(ap, UTMPos.GetZone(ap));
                        }
                        else
                        {
                            // Positions that are not AbsPos place the circle at the UTM zero
                            // point.
                            uv = UTMPos.Zero;
                        }

                        // The item's own MarkTag is reused so its brush strings survive; a fresh
                        // tag is made only when the item has none.
                        var tItem = m.Tag is MarkTag ? m.Tag as MarkTag : MarkTag.NewTag();
                        // The second colour is the 24-bit complement of twice the Stare value,
                        // with a zero top byte. For Stare 0x100: doubled 0x200, uint.MaxValue
                        // minus that is 0xFFFFFDFF, masked to 0xFFFDFF.
                        tItem.BrushHexStr = new Tuple<uint, uint>(style.Stare, uint.MaxValue -
                                                                                ((uint) (style.Stare * 2.0) & 0xFFFFFF) &
                                                                                0xFFFFFF);
                        tItem.BrushStr = new Tuple<string, string>(StyleConvert.Convert(tItem.BrushHexStr.Item1),
                            StyleConvert.Convert(tItem.BrushHexStr.Item2));

                        m.Tag = tItem;
                        // The circle starts with radius 0 at the item's UTM point and is tagged
                        // with the item, so the lookup above finds it on the next call.
                        circle = new GMapMarkRadiusRange(uv, uv)
                        {
                            Background = tItem.BrushStr.Item1.ToBrush(),
                            BorderBrush = tItem.BrushStr.Item2.ToBrush(),
                            Radius = 0,
                            Tag = m
                        };
                        o?.Markers.Add(circle);
                    }

                    return true;
                }

                // When the conditions no longer hold, a circle drawn earlier is taken off the
                // overlay.
                if (circle != null)
                    o?.Markers.Remove(circle);
                return false;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(LogHelper.LogType.Debug, $"GISRender.ShowCircle {e.Message}");
                return false;
            }
        }

        #region Marker 渲染

        private void RenderNodes(MarkAdmin admin)
        {
            var overlay = GetOverlay(admin);
            // The overlay is cleared when no item is selected, or when it holds a tip whose tag
            // string contains the highlight ID, or an antenna or UAV marker tagged with the
            // selected item.
            if (admin.MarkList.FirstOrDefault(i => i.IsSelected) == null || overlay.Markers.ToList().FindAll(m =>
                {
                    if (m is GMapMarkTip tip && tip.Tag is MarkTag tt && tt.TagString.Contains(WinGlobal.HighlightID))
                        return true;
                    if (m is GMapMarkAntenna ant && ant.Tag != null && ant.Tag == admin.MarkList.FirstOrDefault(i => i.IsSelected))
                        return true;
                    if (m is GMapMarkUAV uav && uav.Tag != null && uav.Tag == admin.MarkList.FirstOrDefault(i => i.IsSelected))
                        return true;

                    return false;
                }).Count > 0) overlay.Clear();

            // Only the two anchor show states lead to ShowAnchor; other states change nothing more
            // here.
            if (admin.Etc["ShowState"] as string == "mark.show.anchor" || admin.Etc["ShowState"] as string == "mark.unshow.anchor")
                ShowAnchor(admin, overlay);
        }

        private void RenderRouteItem(MarkAdmin admin, MarkItem item, RenderAction act)
        {
            if (admin == null) return;
            var overlay = GetOverlay(admin);
            // The lookup runs before the action, so Delete and Modify act on the marker already on
            // the overlay.
            var hit = GetMapMarker(admin, item);
            switch (act)
            {
                case RenderAction.Delete:
                    if (hit != null) overlay.Markers.Remove(hit);
                    break;
                case RenderAction.Modify:
                case RenderAction.Add:
                    // A known marker is put back if it fell off the overlay, and the node renderer
                    // refreshes its binding.
                    if (hit != null)
                    {
                        if (!overlay.Markers.Contains(hit)) overlay.Markers.Add(hit);
                        RenderNodeItem(admin, item, act);
                        break;
                    }

                    // With no marker on the overlay yet, the item's marker is built and recorded
                    // in its "Marker" slot, the line through all items is rebuilt, and the node
                    // renderer's Add puts a marker on the overlay.
                    GenMapMarker(admin, item);
                    GenConnectLine(admin);
                    RenderNodeItem(admin, item, RenderAction.Add);
                    break;
            }
        }

        private void RenderRegionItem(MarkAdmin admin, MarkItem item, RenderAction act)
        {
            if (admin == null) return;
            var overlay = GetOverlay(admin);
            var hit = GetMapMarker(admin, item);
            // The region polygon is regenerated on every action, Delete included, so it always
            // follows the current list.
            GenRegionPolygon(admin);
            switch (act)
            {
                case RenderAction.Delete:
                    if (hit != null) overlay.Markers.Remove(hit);
                    break;
                case RenderAction.Modify:
                case RenderAction.Add:
                    if (hit != null)
                    {
                        if (!overlay.Markers.Contains(hit)) overlay.Markers.Add(hit);
                        RenderNodeItem(admin, item, act);
                        break;
                    }

                    GenMapMarker(admin, item);
                    RenderNodeItem(admin, item, RenderAction.Add);
                    break;
            }
        }

        private void RenderNodeItem(MarkAdmin admin, MarkItem item, RenderAction act)
        {
            if (admin == null) return;
            var overlay = GetOverlay(admin);
            var hit = GetMapMarker(admin, item);
            switch (act)
            {
                case RenderAction.Delete:
                    if (hit != null) overlay.Markers.Remove(hit);

                    // The range circle is removed only while the item is still in the admin's
                    // list.
                    if (item.Tag is MarkTag tag && tag.CircleMarker != null && admin.MarkList.Contains(item))
                        overlay.Markers.Remove(tag.CircleMarker);

                    break;
                case RenderAction.Modify:
                {
                    // A missing marker is built through Add. A shape bound to another object is
                    // first cleared, then bound to this item; a shape already bound to it is left
                    // alone.
                    if (hit == null)
                        RenderNodeItem(admin, item, RenderAction.Add);
                    else if (hit.Shape is FrameworkElement fe && fe.DataContext != item)
                    {
                        fe.DataContext = null;
                        fe.DataContext = item;
                    }

                    break;
                }
                case RenderAction.Add:
                    // A marker that exists is only re-added if absent, so repeated Adds do not
                    // stack copies on the overlay.
                    if (hit != null)
                    {
                        if (!overlay.Markers.Contains(hit)) overlay.Markers.Add(hit);
                    }
                    else
                    {
                        hit = GenMapMarker(admin, item);
                        overlay.Markers.Add(hit);
                        // Newly built "range" items with PerceptionRange also get their circle,
                        // styled from the settings entry passed to ShowCircle.
                        if (item.Etc["UAV"] as string == "range" && item.Tag is MarkTag mt &&
                            mt.PerceptionRange) ShowCircle(item, overlay,
                            WinGlobal.Setting["面渲染"]);
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds a marker whose type depends on the item's "UAV" slot and records it in the item's
        /// "Marker" slot. Null admin or item gives null; otherwise the marker is centred, set to
        /// z-index 2 and tagged with the item's Tag, or with the item itself when it has no Tag.
        /// </summary>
        private static GMapMarker GenMapMarker(object admin, object item)
        {
            if (admin == null || item == null) return null;
            var markItem = (MarkItem) item;

            GMapMarker curMarker = null;
            switch (markItem.Etc["UAV"])
            {
                case "marker":
                    {
                        // Reuses the first item's label marker when the admin has one. Admin must
                        // be a MarkAdmin here, or the cast throws.
                        curMarker = (GMapMarker)((MarkAdmin) admin).MarkList[0].Etc["LabMarker"] ??
                                    new GMapMarkTip(ToPointLatLng(markItem.Pos), markItem.Name)
                                    {
                                        Margin = (Thickness)(markItem.Etc["MarkXY"] ?? new Thickness()),
                                        Background = new SolidColorBrush(Color.FromArgb(155, 255, 255, 20)),
                                        Tag = markItem.Tag,
                                        Offset = new System.Windows.Point(30 * MIconOpt.IconScale,
                                            -15 * MIconOpt.IconScale)
                                    };
                        break;
                    }
                // The gimbal marker's tag is "CM" when the first item of the admin is of "CM"
                // kind, and "gimbal" otherwise; the tagging after the switch replaces it.
                case "gimbal":
                    curMarker = new GMapMarkUAV(
                        ToPointLatLng(markItem.Pos), "marker",
                        new RenderScheme()) {Tag = ((MarkAdmin) admin).MarkList[0].Etc["UAV"] as string == "CM" ? "CM" : "gimbal", Shape = new GMapMarkGimbal {Tag = markItem.Tag as NodeTag}, Heading = 30};
                    break;
                case "choice":
                    {
                        // The choice marker's heading comes from the mission agent when it is
                        // built.
                        curMarker = new GMapMarkChoice(ToPointLatLng(markItem.Pos), new RenderScheme()) {Tag = markItem, Heading = WinGlobal.MissionAgent.GetChoiceHeading()};
                        break;
                    }
                // The fixed scheme here differs from the default case's only in its stare and
                // nose/tail settings and in its ID address.
                case "localhost":
                    var ctUAV = new GMapMarkUAV(ToPointLatLng(markItem.Pos),
                        Convert.ToString(markItem.Etc["UAV"]), new RenderScheme
                        {
                            VID = 'S',
                            VLen = 6,
                            VWid = 6,
                            VStare = '+',
                            VAlti = 'a',
                            VNoseInfo = @"-.",
                            VTailInfo = @"'-",
                            VMark = @"-=\^/=-",
                            VLockMark = @"-=\====/=-",
                            IDAddr = 'D',
                            RoutesAddr = 'B',
                            IsGuided = false,
                            IsLeader = false,
                            IsSignalLost = false
                        });
                    curMarker = ctUAV;
                    // The heading is read from a property of the first path entry, so
                    // WinGlobal.Path must not be empty; the image is regenerated after setting it
                    // so the drawn icon matches.
                    ctUAV.Heading = ctUAV.GPSHeading = WinGlobal.Path[0].nProp("加速度.偏航");
                    ctUAV.RegenImage();
                    ctUAV.Shape.Reg(WinGlobal.MenuMapMark);
                    // A right click on the shape records the UAV's ID as WinGlobal.ContextAction
                    // before the context menu registered above opens, and logs the click with the
                    // item's position.
                    ctUAV.Shape.PreviewMouseDown += (s, e) =>
                    {
                        if (e.RightButton == MouseButtonState.Pressed && markItem.Tag is UAVTag uTag)
                        {
                            WinGlobal.ContextAction = uTag.ID;
                            LogHelper.WriteLog(LogHelper.LogType.Info, $" UAV {uTag.ID} Right Clicked ! [{WinGlobal.ContextAction}] {markItem.Pos}");
                        }
                    };
                    break;
                case "search_line":
                case "regions":
                    // Content[0] holds the
                    // item, and the handler rebinds the grid's shape to it.
                    curMarker = new GMapMarkGrid(ToPointLatLng(markItem.Pos), markItem.Name);
                    ((GMapMarkGrid) curMarker).Content = new object[]
                    {
                        markItem, new EventHandler((s, e) =>
                        {
                            // Only a sender that is a grid is rebound; its shape then shows the
                            // item held in Content[0].
                            if (s is GMapMarkGrid g)
                                g.Shape.DataContext = g.Content[0];
                        })
                    };
                    break;
                default:
                    {
                        // A UAVTag supplies its own scheme; items without one are drawn with the
                        // default scheme below.
                        curMarker = new GMapMarkUAV(ToPointLatLng(markItem.Pos),
                            Convert.ToString(markItem.Etc["UAV"]),
                            markItem.Tag is UAVTag iTag
                                ? iTag.RenderScheme
                                : new RenderScheme
                                {
                                    VID = 'S',
                                    VLen = 6,
                                    VWid = 6,
                                    VStare = '-',
                                    VAlti = 'a',
                                    VNoseInfo = @"-|\",
                                    VTailInfo = @"\|-",
                                    VMark = @"-=\^/=-",
                                    VLockMark = @"-=\====/=-",
                                    IDAddr = 'C',
                                    RoutesAddr = 'B',
                                    IsGuided = false,
                                    IsLeader = false,
                                    IsSignalLost = false
                                })
                        {
                            ZIndex = 2
                        };
                        // The map marker's context menu is handed to the UAV tag so it can be
                        // reached from the tag.
                        if (markItem.Tag is UAVTag tag) tag.ContextMenuRef = WinGlobal.MenuMapMark;
                        break;
                    }
            }

            // The offset moves the marker so its centre lies on the point: a 40 by 30 marker gets
            // (-19, -14). It replaces any Offset set in the switch, including the label tip's.
            if (curMarker != null)
                curMarker.Offset = new Point(-curMarker.Size.Width / 2 + 1, -curMarker.Size.Height / 2 + 1);
            markItem.Etc["Marker"] = curMarker;

            if (curMarker.Tag == null) curMarker.Tag = markItem.Tag;

            // This replaces any tag set in the switch, such as the gimbal's "CM"/"gimbal" string
            // or the choice marker's item.
            curMarker.Tag = markItem.Tag == null ? markItem : markItem.Tag;

            curMarker.ZIndex = 2;
            return curMarker;
        }

        private void GenConnectLine(MarkAdmin admin)
        {
            if (admin == null) return;
            var overlay = GetOverlay(admin);
            // A single route named "Lines" per overlay is created on first use and reused
            // afterwards.
            if (!(overlay.Routes.Find(r => r.Name == "Lines") is GMapRoute route))
                overlay.Routes.Add(route = new GMapRoute(GenPosData(admin), "Lines")
                {
                    Shape = new Path
                    {
                        Stroke = PolyStroke,
                        Tag = 1
                    }
                });

            route.Points.Clear();
            var pts = GenPosData(admin);
            // With more than two points the line is closed back to the first point: A, B, C
            // becomes A, B, C, A. One or two points stay an open line.
            if (pts.Count > 2)
                pts.Add(pts[0]);
            route.Points.AddRange(pts);
            ((Path) route.Shape).Stroke = !admin.Property.IsLocked ? PolyStroke : PolyBrush;
        }

        private void GenRegionPolygon(MarkAdmin admin)
        {
            if (admin == null) return;
            var overlay = GetOverlay(admin);
            // Only polygons tagged with this admin are updated. Without an untagged polygon on the
            // overlay to act as anchor, nothing changes at all.
            var polys = overlay.Polygons.ToList().FindAll(m => m.Tag as MarkAdmin == admin);
            var anchor = overlay.Polygons.FirstOrDefault(m => m.Tag == null);
            if (anchor == null) return;
            foreach (var m in polys)
            {
                // An admin with no items has its polygons taken off instead of emptied.
                if (admin.MarkList.Count == 0)
                {
                    overlay.Polygons.Remove(m);
                    continue;
                }

                m.Points.Clear();

                m.Points.AddRange(GenPosData(admin));
                // The fill colour is read from a settings entry with "#" put in front; a value
                // that ColorConverter cannot parse makes this throw.
                var brushColor = (System.Windows.Media.Color) ColorConverter.ConvertFromString(
                    $"#{WinGlobal.Setting["地图围栏填充岸蓝=4, A"]}");
                // Only the active admin's polygon gets the settings colour; others are filled
                // grey, and the stroke turns grey when the admin is locked.
                m.Shape = new Polygon
                {
                    Fill = m.Tag == WinGlobal.ActiveAdmin
                        ? brushColor.ToBrush()
                        : PolyLockedBrush,
                    Stroke = !admin.Property.IsLocked ? PolyStroke : PolyLockedBrush,
                    StrokeThickness = 10 * MIconOpt.IconScale,
                    ContextMenu = WinGlobal.MenuMarkTag
                };
            }

            // The anchor's shape is bound to the overlay and the anchor together.
            if (anchor.Shape is FrameworkElement uiElement) uiElement.DataContext = new object[] {overlay, anchor};
        }

        private static List<PointLatLng> GenPosData(MarkAdmin admin)
        {
            var plst = new List<PointLatLng>();
            if (admin == null) return plst;
            // Each item must hold its position.
            plst.AddRange(admin.MarkList.Select(it => ToPointLatLng(it.Pos)));
            return plst;
        }

        #endregion

        #region Marker 移除方法

        public void Remove(MarkAdmin admin)
        {
            // Runs over a snapshot of the overlay, so clearing or untagging during the loop does
            // not disturb it; the result of FindAll is not used, only the work inside it.
            GetOverlay(admin).Markers.ToList().FindAll(m =>
            {
                var item = admin.MarkList.FirstOrDefault(i => i.Etc["Marker"] == m || i.Etc["LabMarker"] == m);
                if (item == null) return false;

                if (item != null)
                {
                    // A radius item's circle is untagged so circle lookups by item no longer find
                    // it.
                    if (item.Tag is MarkTag mk && mk.HasRadius)
                        mk.CircleMarker.Tag = null;

                    // A "marker" item clears the whole overlay; other items only lose their Tag.
                    if (item.Etc["UAV"] as string == "marker")
                        GetOverlay(admin).Clear();
                    else
                        item.Tag = null;
                }

                return true;
            });
        }

        #endregion

        #region 地图适配

        /// <summary>
        /// The marks drawn of each admin handed in; marks handed in alone are kept in _mItems.
        /// </summary>
        private readonly Dictionary<MarkAdmin, List<MarkItem>> _mDrawn = new Dictionary<MarkAdmin, List<MarkItem>>();
        /// <summary>
        /// Stands-alone marks are gathered in a list named "~items", which GetOverlay puts on the
        /// tool overlay and RenderItem draws as nodes.
        /// </summary>
        private readonly MarkAdmin _mItems = new MarkAdmin("~items");

        /// <summary>
        /// Owners change their marks in place from any thread, so the map redraws them on its own
        /// thread twice a second.
        /// </summary>
        private DispatcherTimer _mRedrawTmr;
        /// <summary>
        /// Captured when the renderer is built, so the timer ticks and all redrawing run on the
        /// constructing thread.
        /// </summary>
        private readonly Dispatcher _mDispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Registering an admin again resets its drawn list, so the next tick redraws all its
        /// items.
        /// </summary>
        public void AddMarkAdmin(MarkAdmin admin)
        {
            lock (_mDrawn)
                _mDrawn[admin] = new List<MarkItem>();
            WinGlobal.MarkAdmins.Add(admin);
            // The timer is created once, by the first registration; this DispatcherTimer
            // constructor starts it at once, at Background priority. Each tick copies the keys
            // under the lock, so admins added during a tick wait for the next one.
            if (_mRedrawTmr == null)
                _mRedrawTmr = new DispatcherTimer(TimeSpan.FromMilliseconds(500), DispatcherPriority.Background,
                    (s, e) => { lock (_mDrawn) _mDrawn.Keys.ToList().ForEach(Redraw); }, _mDispatcher);
        }

        public void AddMarkAdmin(MarkItem item)
        {
            // The "~items" list is registered lazily, on the first single mark.
            if (!_mDrawn.ContainsKey(_mItems))
                AddMarkAdmin(_mItems);
            _mItems.Add(item);
        }

        public void DelMarkAdmin(MarkAdmin admin)
        {
            lock (_mDrawn)
            {
                // An admin that was never registered, or is already removed, is ignored.
                if (!_mDrawn.TryGetValue(admin, out var drawn))
                    return;
                // Markers are taken off for the items drawn on the last tick, before the admin
                // stops being redrawn.
                drawn.ForEach(item => GetOverlay(admin).Markers.Remove(item.Etc["Marker"] as GMapMarker));
                _mDrawn.Remove(admin);
            }
            WinGlobal.MarkAdmins.Remove(admin);
            Remove(admin);
        }

        public void DelMarkAdmin(MarkItem item)
        {
            // The next tick sees the item in the drawn list but not in the "~items" list and takes
            // its marker off.
            _mItems.Delete(item);
        }

        /// <summary>
        /// Takes off the marks the admin no longer holds, draws the others and moves them to their
        /// positions; the marks of an admin whose "IsShow" is false are all taken off.
        /// </summary>
        private void Redraw(MarkAdmin admin)
        {
            // Called under the _mDrawn lock from the timer, so the drawn list is not changed
            // meanwhile.
            var drawn = _mDrawn[admin];
            List<MarkItem> items;
            try
            {
                // Only a boxed false hides the admin; a missing or null "IsShow" shows it. Items
                // without a position are left out, so a drawn item that loses its position has its
                // marker taken off.
                items = admin.Etc["IsShow"] is false ? new List<MarkItem>() : admin.MarkList.Where(i => i.Pos != null).ToList();
            }
            catch (InvalidOperationException)
            {
                // The owner changed the list while it was read; the next tick draws it.
                return;
            }
            // Markers of items no longer shown are removed; for drawn {A, B, C} and items {B, C,
            // D}, only A's marker goes, and D is built by the render call below.
            drawn.Except(items).ToList().ForEach(item => GetOverlay(admin).Markers.Remove(item.Etc["Marker"] as GMapMarker));
            drawn.Clear();
            drawn.AddRange(items);
            foreach (var item in items)
            {
                RenderItem(admin, item);
                // Every shown marker is moved to its item's position on each tick, so an owner's
                // move shows within about half a second.
                if (item.Etc["Marker"] is GMapMarker marker)
                    marker.Position = ToPointLatLng(item.Pos);
            }
        }

        #endregion

        /// <summary>
        /// Modify comes first, so it is the default value of a RenderAction.
        /// </summary>
        private enum RenderAction
        {
            Modify,
            Add,
            Delete
        }
    }
}
