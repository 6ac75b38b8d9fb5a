/*
 * Implements a map tool for drawing an axis-aligned rectangle from two opposite corners. The first
 * left click fixes one corner, mouse moves track the other corner in a faint preview, and a second
 * left click or a right click finishes. Render then decides by the kind of objKey what happens to
 * the rectangle. It may be stored as four corners or as a closed five-point ring, turned into
 * regional-mission symbols that trigger the planning chain and a simulation, or, for other keys,
 * reordered, cut at diagonal edges and passed to obstacle handling.
 */
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Ellipse = System.Windows.Shapes.Ellipse;

namespace Planner.MapTools
{
    /// <summary>
    /// 绘制矩形
    /// </summary>
    internal class RectTool : BaseTool
    {
        /// <summary>
        /// 应用工具
        /// </summary>
        /// <param name="ctrl"></param>
        public override void Apply(GMapControl ctrl)
        {
            base.Apply(ctrl);

            this.ctrl.MouseDown += OnMapMouseDown;
            this.ctrl.MouseMove += OnMapMouseMove;

            route = new MapRoute(new List<PointLatLng>());
            route.Fill = new SolidColorBrush(Colors.Transparent);
            this.ctrl.Markers.Add(route);

            tipRoute = new MapRoute(new List<PointLatLng>());
            // The preview gets a zero-size ellipse as its shape, and the press handler below is
            // attached to that ellipse.
            tipRoute.Shape = new Ellipse { Width = 0, Height = 0 };
            tipRoute.Stroke = new SolidColorBrush(Colors.White);
            tipRoute.Opacity = 0.2;
            tipRoute.Shape.MouseDown += OnMapMouseDown;
            this.ctrl.Markers.Add(tipRoute);
        }

        /// <summary>
        /// 取消工具
        /// </summary>
        public override void UnApply()
        {
            this.ctrl.MouseDown -= OnMapMouseDown;
            this.ctrl.MouseMove -= OnMapMouseMove;
            this.ctrl.Markers.Remove(route);
            this.ctrl.Markers.Remove(tipRoute);
        }

        /// <summary>
        /// 当鼠标按下生成点并刷新轮廓
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMapMouseDown(object sender, MouseEventArgs e)
        {
            var pos = ctrl.FromLocalToLatLng((int)e.GetPosition(ctrl).X, (int)e.GetPosition(ctrl).Y);
            // A left click with anything other than two points starts over with the corner stored
            // twice, [pos, pos]. A left click while two points exist moves the second corner and
            // finishes.
            if (e.LeftButton == MouseButtonState.Pressed)   //左键
            {
                if (route.Points.Count != 2)
                {
                    route.Points.Clear();
                    route.Points.Add(pos);
                    route.Points.Add(pos);
                }
                else
                {
                    route.Points[1] = pos;
                    Complete();
                }
            }
            else if (e.RightButton == MouseButtonState.Pressed) //右键
            {
                // A right click finishes only when a first corner already exists.
                if (route.Points.Count == 2)
                {
                    Complete();
                }
            }
            // Handled stops a press on the preview from also reaching the map handler.
            isMouseDown = true;
            e.Handled = true;
        }

        /// <summary>
        /// 当鼠标移动刷新临时轮廓
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            var pos = ctrl.FromLocalToLatLng((int)e.GetPosition(ctrl).X, (int)e.GetPosition(ctrl).Y);
            // Nothing is previewed until a first corner exists.
            if (route.Points.Count == 0)
                return;
            // A one-point list grows to two so index 1 always holds the moving corner.
            if (route.Points.Count != 2)
                route.Points.Add(pos);
            route.Points[1] = pos;

            //绘制矩形
            {
                // The preview is rebuilt from scratch as a closed rectangle ring on every move.
                tipRoute.Points.Clear();
                //计算顺序点坐标
                tipRoute.Points.AddRange(GetOrderPoly(route.Points[0], route.Points[1]));
                tipRoute.RegenerateShape(ctrl);
            }
        }

        /// <summary>
        /// 完成绘制
        /// </summary>
        public override void Complete()
        {
            // After rendering, the corner list is emptied, so the next left click starts a new
            // rectangle.
            if (route.Points != null && route.Points.Count == 2)
            {
                Render(route.Points[0], route.Points[1]);
                route.Points.Clear();
            }
        }

        /// <summary>
        /// 获得矩形顶点
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <returns></returns>
        private List<PointLatLng> GetOrderPoly(PointLatLng startPos, PointLatLng endPos)
        {
            // Returns a closed five-point ring that walks the edges parallel to the latitude and
            // longitude axes. For example, start (lat 10, lng 20) and end (lat 12, lng 25) give
            // (10,20), (10,25), (12,25), (12,20), (10,20).
            var startX = startPos.Lng;
            var startY = startPos.Lat;
            var endX = endPos.Lng;
            var endY = endPos.Lat;
            return new List<PointLatLng>
                    {
                        new PointLatLng(startY,startX),
                        new PointLatLng(startY,endX),
                        new PointLatLng(endY,endX),
                        new PointLatLng(endY,startX),
                        new PointLatLng(startY,startX)
                    };
        }

        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        private void Render(PointLatLng startPos, PointLatLng endPos)
        {
            if (objKey is SearchBoun || objKey is arSingle || objKey is trackOneArTwice || objKey is trackOneArOnce) //矩形函搜索边界，区域侦查直升机，区域追踪左右侧直升机，区域追踪1次
            {
                var pnts = GetOrderPoly(startPos, endPos);
                // The closing point is dropped, so these keys store exactly four corners.
                objCollect[objKey] = pnts.Take(pnts.Count - 1).ToList();
                ctrl.PreferredCameraZoom = layerConfig.PosSelectZoom;
                ctrl.Position = new PointLatLng((startPos.Lat + endPos.Lat) / 2, (startPos.Lng + endPos.Lng) / 2);
                // Only arSingle releases objKey here; the other three keys stay selected.
                if (objKey is arSingle)
                    objKey = null;
            }
            else if (objKey is NormalSingle || objKey is NoFlySingle || objKey is enterLine || objKey is outLine)   //开放测区，禁飞区，起始点，返回点
            {
                // Outside the regional mission map, these keys store the closed five-point ring
                // and keep the preview drawn.
                if (!mainViewModel.IsRegionalMissionMap)  //区域任务地图
                {
                    route.Points[0] = startPos;
                    route.Points[1] = endPos;

                    tipRoute.Points.Clear();
                    tipRoute.Points.AddRange(GetOrderPoly(route.Points[0], route.Points[1]));
                    tipRoute.RegenerateShape(ctrl);

                    objCollect[objKey] = GetOrderPoly(route.Points[0], route.Points[1]);
                    ctrl.PreferredCameraZoom = layerConfig.PosSelectZoom;
                    ctrl.Position = new PointLatLng((startPos.Lat + endPos.Lat) / 2, (startPos.Lng + endPos.Lng) / 2);
                }
                else
                {
                    // A placeholder UAV is used unless both system and device selections are set,
                    // that is, neither equals -1.
                    UAVInfo uAV = new UAVInfo();
                    uAV.isRegional = true;
                    if (mainViewModel.ComboBoxSelectedSysSN != -1 && mainViewModel.ComboBoxSelectedDevSN != -1)
                    {
                        uAV = mainViewModel.UAVList.Find(x => x.SysSN == mainViewModel.ComboBoxSelectedSysSN && x.downLoadObj.DevSN == mainViewModel.ComboBoxSelectedDevSN);
                        uAV.drawPoly.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF2E85DE"));
                    }
                    if(objKey is NormalSingle)
                    {
                        //起点
                        Symbol regEnterLine;
                        // For a NormalSingle, a start-point symbol is created at the first corner
                        // and added to the enter list of the key being drawn, with that key as its
                        // owner.
                        regEnterLine = new Symbol("开始点1") { Name = "开始点1", Symb = symMili.滑翔机垂 };
                        regEnterLine.Pos = startPos;
                        regEnterLine.drawMode = eDrawMode.多边形;
                        (objKey as NormalSingle).enterLine.Add(regEnterLine);
                        regEnterLine.Owner = objKey as NormalSingle;

                        //绘制区域
                        var symb = objKey as NormalSingle;
                        // The symbol is centred on the rectangle, and its points follow the same
                        // closed corner order as GetOrderPoly.
                        symb.Pos = new PointLatLng((startPos.Lat + endPos.Lat) / 2, (startPos.Lng + endPos.Lng) / 2);
                        symb.drawMode = eDrawMode.多边形;
                        symb.Points.Clear();
                        symb.Points.Add(startPos);
                        symb.Points.Add(new PointLatLng(startPos.Lat, endPos.Lng));
                        symb.Points.Add(endPos);
                        symb.Points.Add(new PointLatLng(endPos.Lat, startPos.Lng));
                        symb.Points.Add(startPos);
                        mapItemCollect.AddSymbol(symb, symb.Owner.Index, ctrl, objKey);

                        {
                            // The Contains checks keep each owner listed at most once in the UAV's
                            // region list. symb.Owner and regEnterLine.Owner are different
                            // objects, so both are checked.
                            if (!uAV.regionalObj.region.Contains(symb.Owner))
                            {
                                uAV.regionalObj.region.Add(symb.Owner);
                            }
                            if (!uAV.regionalObj.region.Contains(regEnterLine.Owner))
                            {
                                uAV.regionalObj.region.Add(regEnterLine.Owner);
                            }
                        }
                        // With a download object present, the map is made transparent and then the
                        // three planning steps run in this order: plan points, route pre-planning,
                        // navigation points.
                        if (uAV.downLoadObj != null)
                        {
                            RegionalTransparentMap(); //区域任务透明化
                            AreaTaskAssignment.CalculatePlanPoints(uAV);
                            AreaRoutePrePlanning.PreAreaRoutePlanning(uAV);
                            AreaNavPointPlanning.InitNavPoint(uAV);
                        }
                        objKey = null;
                    }
                    else if (objKey is enterLine)
                    {
                        // enterLine stores the closed ring like the non-regional case. With an
                        // owner set, it also rewrites its own points and registers that owner with
                        // the UAV.
                        route.Points[0] = startPos;
                        route.Points[1] = endPos;

                        tipRoute.Points.Clear();
                        tipRoute.Points.AddRange(GetOrderPoly(route.Points[0], route.Points[1]));
                        tipRoute.RegenerateShape(ctrl);

                        objCollect[objKey] = GetOrderPoly(route.Points[0], route.Points[1]);
                        if((objKey as enterLine).Owner!=null)
                        {
                            (objKey as enterLine).Pos = new PointLatLng((startPos.Lat + endPos.Lat) / 2, (startPos.Lng + endPos.Lng) / 2);
                            (objKey as enterLine).Points.Clear();
                            (objKey as enterLine).Points.Add(startPos);
                            (objKey as enterLine).Points.Add(new PointLatLng(startPos.Lat, endPos.Lng));
                            (objKey as enterLine).Points.Add(endPos);
                            (objKey as enterLine).Points.Add(new PointLatLng(endPos.Lat, startPos.Lng));
                            (objKey as enterLine).Points.Add(startPos);

                            {
                                if(!uAV.regionalObj.region.Contains((objKey as enterLine).Owner))
                                {
                                    uAV.regionalObj.region.Add((objKey as enterLine).Owner);
                                }
                            }
                            if (uAV.downLoadObj != null)
                            {
                                RegionalTransparentMap(); //区域任务透明化                            
                                AreaTaskAssignment.CalculatePlanPoints(uAV);
                                AreaRoutePrePlanning.PreAreaRoutePlanning(uAV);
                                AreaNavPointPlanning.InitNavPoint(uAV);
                            }
                        }
                        objKey = null;
                    }
                    else if (objKey is outLine)
                    {
                        // outLine follows exactly the same steps as enterLine.
                        route.Points[0] = startPos;
                        route.Points[1] = endPos;

                        tipRoute.Points.Clear();
                        tipRoute.Points.AddRange(GetOrderPoly(route.Points[0], route.Points[1]));
                        tipRoute.RegenerateShape(ctrl);

                        objCollect[objKey] = GetOrderPoly(route.Points[0], route.Points[1]);
                        if ((objKey as outLine).Owner != null)
                        {
                            (objKey as outLine).Pos = new PointLatLng((startPos.Lat + endPos.Lat) / 2, (startPos.Lng + endPos.Lng) / 2);
                            (objKey as outLine).Points.Clear();
                            (objKey as outLine).Points.Add(startPos);
                            (objKey as outLine).Points.Add(new PointLatLng(startPos.Lat, endPos.Lng));
                            (objKey as outLine).Points.Add(endPos);
                            (objKey as outLine).Points.Add(new PointLatLng(endPos.Lat, startPos.Lng));
                            (objKey as outLine).Points.Add(startPos);

                            {
                                if (!uAV.regionalObj.region.Contains((objKey as outLine).Owner))
                                {
                                    uAV.regionalObj.region.Add((objKey as outLine).Owner);
                                }
                            }
                            if (uAV.downLoadObj != null)
                            {
                                RegionalTransparentMap(); //区域任务透明化                            
                                AreaTaskAssignment.CalculatePlanPoints(uAV);
                                AreaRoutePrePlanning.PreAreaRoutePlanning(uAV);
                                AreaNavPointPlanning.InitNavPoint(uAV);
                            }
                        }
                        objKey = null;
                    }
                    else
                    {
                        objKey = null;
                    }

                    // After any regional branch, the regional object of every UAV that has one is
                    // collected.
                    List<RegionalObj> regionals = new List<RegionalObj>();
                    foreach (var plane in mainViewModel.UAVList)
                    {
                        if (plane.regionalObj != null)
                        {
                            // Find returns the plane itself, so each regional object's ID becomes
                            // that plane's RtuName.
                            plane.regionalObj.ID = mainViewModel.UAVList.Find(x => x == plane).downLoadObj.RtuName;
                            regionals.Add(plane.regionalObj);
                        }
                    }
                    // The collection is serialized before the SIMULATE command executes.
                    mainViewModel.regionalList = JsonSQLiteHelper.Serialize(regionals);
                    RayCommand.SIMULATE.DoExecute(null);
                    Clear();

                    // The regional mission map flag is switched off before each UAV with a
                    // regional object is bound to the simulation database.
                    mainViewModel.IsRegionalMissionMap = false; //区域任务地图透明               
                    foreach (var plane in mainViewModel.UAVList)//新增区域任务数据库字段与航迹规划数据库字段创建
                    {
                        if (plane.regionalObj != null)
                        {
                            FillData.BindPlaneDataToSimulateTrajDatabase(plane);
                        }
                    }
                }
            }
            else
            {
                // For all other keys, the four corners are built as points with X for longitude
                // and Y for latitude.
                var startX = startPos.Lng;
                var startY = startPos.Lat;
                var endX = endPos.Lng;
                var endY = endPos.Lat;
                var pn = new List<Point>();
                pn.Add(new Point(startX, startY));
                pn.Add(new Point(endX, startY));
                pn.Add(new Point(endX, endY));
                pn.Add(new Point(startX, endY));


                // The centre is the mean of the four corners, built up by adding each coordinate
                // divided by n.
                var n = pn.Count;
                // 计算边界点中位数
                var midX = 0.0;
                var midY = 0.0;
                for (int i = 0; i < n; ++i)
                {
                    midX += pn.ElementAt(i).X / n;
                    midY += pn.ElementAt(i).Y / n;
                }
                // 圆周排序
                for (int i = 0; i < n; ++i)
                {
                    // Swap sort by ascending Atan2(dx, dy). With start (10,20) and end (12,25),
                    // the corners come out as (10,20), (12,20), (12,25), (10,25) whichever corner
                    // was clicked first.
                    for (int j = i; j < n; ++j)
                    {
                        var xa = pn.ElementAt(i).X;
                        var ya = pn.ElementAt(i).Y;
                        var xb = pn.ElementAt(j).X;
                        var yb = pn.ElementAt(j).Y;
                        var a = Math.Atan2(xa - midX, ya - midY);
                        var b = Math.Atan2(xb - midX, yb - midY);
                        // 计算顺序点坐标
                        if (a > b)
                        {
                            var t1 = pn.ElementAt(i);
                            pn[i] = pn.ElementAt(j);
                            pn[j] = t1;
                        }
                    }
                }
                // Without a key, the sorted corners are discarded.
                if (objKey == null)
                    return;
                objCollect[objKey] = new List<PointLatLng>();
                // The entry is replaced by a new list, converted back to (lat, lng).
                for (int i = 0; i < n; ++i)
                {
                    // Points are added to a fresh entry, converted back to
                    // (lat, lng).
                    objCollect[objKey].Add(new PointLatLng(pn.ElementAt(i).Y, pn.ElementAt(i).X));
                }
                // 闭合轮廓，最后一条边可能与其他边不在同一条线上，则强行闭合
                if (objCollect[objKey].First() != objCollect[objKey].Last())
                {
                    // A ring whose ends differ gets its first point appended. If the ends already
                    // match and the first two points are equal, the second point is removed
                    // instead.
                    objCollect[objKey].Add(objCollect[objKey].First());
                }
                else if (objCollect[objKey].Count>=2 && objCollect[objKey][0].Lat==objCollect[objKey][1].Lat && objCollect[objKey][0].Lng==objCollect[objKey][1].Lng)
                {
                    objCollect[objKey].RemoveAt(1);
                }
                // Index 0 is never copied into the new list, so the result starts at the second
                // point and ends at the first. With the ring (10,20), (12,20), (12,25), (10,25),
                // (10,20), the result is (12,20), (12,25), (10,25), (10,20).
                var tempPois = new List<PointLatLng>();
                for (int i = 0; i < objCollect[objKey].Count - 1; i++)
                {
                    // An edge where both latitude and longitude change gets three points inserted:
                    // the mid latitude at the start longitude, the higher latitude at the lower
                    // point's longitude, and the mid latitude at the end longitude.
                    if (objCollect[objKey][i].Lat != objCollect[objKey][i + 1].Lat && objCollect[objKey][i].Lng != objCollect[objKey][i + 1].Lng)
                    {
                        tempPois.Add(new PointLatLng((objCollect[objKey][i].Lat + objCollect[objKey][i + 1].Lat) / 2, objCollect[objKey][i].Lng));
                        tempPois.Add(new PointLatLng(
                                    (objCollect[objKey][i].Lat > objCollect[objKey][i + 1].Lat) ? objCollect[objKey][i].Lat : objCollect[objKey][i + 1].Lat,
                                    ((objCollect[objKey][i].Lat > objCollect[objKey][i + 1].Lat) ? objCollect[objKey][i + 1].Lng : objCollect[objKey][i].Lng))
                                    );
                        tempPois.Add(new PointLatLng((objCollect[objKey][i].Lat + objCollect[objKey][i + 1].Lat) / 2, objCollect[objKey][i + 1].Lng));
                    }
                    tempPois.Add(objCollect[objKey][i + 1]);
                }
                // The stored entry is replaced by the rebuilt list before the map is zoomed and
                // centred on the rectangle.
                objCollect[objKey] = tempPois;
                ctrl.PreferredCameraZoom = layerConfig.PosSelectZoom;
                ctrl.Position = new PointLatLng((startPos.Lat + endPos.Lat) / 2, (startPos.Lng + endPos.Lng) / 2);
                // For an obstacle key, the rebuilt list is passed directly to ObstacleRenew as the
                // boundary's point list.
                if (objKey is ObstacleBoun)
                {
                    var bp = new BoundaryPair { name = (objKey as ObstacleBoun).Name, poiList = objCollect[objKey] };
                    ObstacleRenew(bp);
                }
            }
        }
    }
}
