/*
 * Keeps a set of map mark layers in step with one UAVItem: the aircraft mark, waypoints, flown
 * trace, inserted-task points, shutter points, custom marks, a circular fence and polygon fences.
 * The constructor builds a template Style for each layer, stores it in that MarkAdmin's
 * Etc["Style"], loads the layers once from the item's current status, mission and fences, and then
 * follows the item's PropertyChanged event. Each change goes through OnUObjChanged, which picks a
 * handler by the runtime type of the changed value. The handlers clear and rebuild the affected
 * layer from UAVItem data, cloning the layer template for each new mark. Reg and UnReg add and
 * remove all layers on a map adapter and are meant to be paired on the same adapter.
 */
using Component.GIS;
using Component.GIS.RenderProperty;
using Component.Mission;
using Component.UAV;
using Component.UObj;
using Commons;
using DEV;
using static Component.TPLinkNS.LinkDef;
using System.Collections.Generic;
using System.Linq;

namespace HostShare.UAV
{
    public class GISProxy
    {
        /// <summary>
        /// The item whose state is drawn; every handler reads its data from here rather than from
        /// event arguments.
        /// </summary>
        private readonly UAVItem _mAItem;

        private readonly MarkAdmin _mWpMarkAdmin;//:导航点
        private readonly MarkAdmin _mTraceMarkAdmin;//:航迹点
        private readonly MarkAdmin _mShutterMarkAdmin;//:快门点
        private readonly MarkAdmin _mMiscMarkAdmin;//:自定义标注
        /// <summary>
        /// The single aircraft mark, kept as one MarkItem and updated in place rather than rebuilt.
        /// </summary>
        private readonly MarkItem _mUavMarkItem;//:飞机
        private readonly MarkAdmin _mInsTraceMarkAdmin;//:任务插入点
        private readonly MarkAdmin _mCFenceMarkAdmin;//:圆围栏
        /// <summary>
        /// One layer per entry of MarkConfig.PolyFenceStyles; the polygon fence handler indexes 0
        /// and 1, so at least two styles must exist.
        /// </summary>
        private readonly MarkAdmin[] _mPolyFenceMarkAdmin;//:多边形围栏
        #region ---Constructor---
        /// <summary>
        /// The layers must exist before the four OnUObjChanged calls at the end, since each handler
        /// writes into them, and the styles are stored first so those calls can clone them.
        /// </summary>
        public GISProxy(UAVItem aItem)
        {
            _mAItem = aItem;

            #region Mark Style
            Style pnsStyle = new Style();
            pnsStyle.HorOrg = Org.MID;
            pnsStyle.VerOrg = Org.BELOW;
            pnsStyle.Icon = Style.Dict["p3"];

            Style traceStyle = new Style();
            traceStyle.HorOrg = Org.MID;
            traceStyle.VerOrg = Org.BELOW;
            traceStyle.Icon = Style.Dict["svgCircle"];
            traceStyle.Fill = MarkConfig.FillWPIDColor;

            Style insStyle = new Style();
            insStyle.HorOrg = Org.MID;
            insStyle.VerOrg = Org.BELOW;
            insStyle.Icon = Style.Dict["svgCircle"];
            insStyle.Fill = MarkConfig.FillWPIDColor;

            Style wpStyle = new Style();
            wpStyle.HorOrg = Org.MID;
            wpStyle.VerOrg = Org.BELOW;
            wpStyle.Icon = Style.Dict["wp2"];
            wpStyle.Font = MarkConfig.FontWpId;
            wpStyle.Bckgnd = MarkConfig.SolidBrushWpId;

            Style shutterStyle = new Style();
            shutterStyle.HorOrg = Org.MID;
            shutterStyle.VerOrg = Org.ABOVE;
            shutterStyle.Icon = Style.Dict["pin"];
            shutterStyle.Font = MarkConfig.FontShutter;
            shutterStyle.Rotation = 22;

            Style uavStyle = new Style();
            uavStyle.HorOrg = Org.MID;
            uavStyle.VerOrg = Org.MID;
            uavStyle.Font = MarkConfig.FontUAVInfo;
            uavStyle.Bckgnd = MarkConfig.SolidBrushUAVInfo;
            uavStyle.Up = uavStyle.Down = true;
            // E20 gets its own image and every other type gets the dynamic image; OnUavInfoChanged
            // later distinguishes more types.
            uavStyle.ImgBase64 = aItem.UavType == UAVTYPE.E20 ? MarkConfig.UAV_Img_E20 : MarkConfig.UAV_Img_Dynamic;
            uavStyle.ImgBase64y = MarkConfig.UAV_Img_Yaw;

            Style cfenceStyle = new Style();
            cfenceStyle.HorOrg = Org.MID;
            cfenceStyle.VerOrg = Org.MID;
            cfenceStyle.Outline = MarkConfig.OutLinePenCFence;
            cfenceStyle.Bckgnd = MarkConfig.SolidBrushCFence;
            cfenceStyle.Font = MarkConfig.FontCFence;

            Style miscStyle = new Style();
            miscStyle.HorOrg = Org.MID;
            miscStyle.VerOrg = Org.BELOW;
            miscStyle.Icon = Style.Dict["location"];
            miscStyle.Font = MarkConfig.FontPosMain;
            miscStyle.Rotation = 45;
            #endregion
            #region Mark Item
            // The placeholder position stays until the first LocPos update, and IsAutoBearing is
            // overwritten from the mission's CfgAutoYaw during the initial refresh.
            _mUavMarkItem = new MarkItem(null) { Pos = new AbsPos() };
            _mUavMarkItem.Name = "飞机";
            _mUavMarkItem.Note = "";
            _mUavMarkItem.Pos.Lat = 39.91;//北京
            _mUavMarkItem.Pos.Lng = 116.41;
            _mUavMarkItem.IsAutoBearing = false;
            _mUavMarkItem.Yaw = 0;
            _mUavMarkItem.Style = uavStyle;
            _mUavMarkItem.Tag = null;
            #endregion
            #region Mark Admin
            _mWpMarkAdmin = new MarkAdmin("导航点");
            // Etc["Style"] is the layer template: handlers clone it for each new MarkItem, so
            // changing it later affects only marks built afterwards.
            _mWpMarkAdmin.Etc["Style"] = pnsStyle;
            _mWpMarkAdmin.Clear();

            _mTraceMarkAdmin = new MarkAdmin("航迹点");
            _mTraceMarkAdmin.Etc["Style"] = traceStyle;
            _mTraceMarkAdmin.Clear();

            _mInsTraceMarkAdmin = new MarkAdmin("任务插入点");
            _mInsTraceMarkAdmin.Etc["Style"] = insStyle;
            _mInsTraceMarkAdmin.Clear();

            _mShutterMarkAdmin = new MarkAdmin("快门点");
            _mShutterMarkAdmin.Etc["Style"] = shutterStyle;
            _mShutterMarkAdmin.Clear();

            _mMiscMarkAdmin = new MarkAdmin("自定义标注");
            _mMiscMarkAdmin.Etc["Style"] = miscStyle;
            _mMiscMarkAdmin.Clear();

            _mCFenceMarkAdmin = new MarkAdmin("圆围栏");
            _mCFenceMarkAdmin.Etc["Style"] = cfenceStyle;
            _mCFenceMarkAdmin.Clear();

            _mPolyFenceMarkAdmin = new MarkAdmin[MarkConfig.PolyFenceStyles.Length];
            for (int i = 0; i < MarkConfig.PolyFenceStyles.Length; ++i)
            {
                // The index is appended so each polygon layer has a distinct name.
                MarkAdmin ma = new MarkAdmin("多边形围栏" + i);
                ma.Etc["Style"] = MarkConfig.PolyFenceStyles[i];
                ma.Clear();
                _mPolyFenceMarkAdmin[i] = ma;
            }
            #endregion
            // Initial full refresh, where the default memId of 255 runs every branch. Status comes
            // before mission, so the mission's aircraft image choice overrides the status one. The
            // CmdStep branch only restyles waypoint marks that already exist, and at this point
            // there are none.
            OnUObjChanged(_mAItem.UAVSts);
            OnUObjChanged(_mAItem.Mission);
            OnUObjChanged(_mAItem.CFence);
            OnUObjChanged(_mAItem.PolyFence);
            // Reflection looks up the changed property by name and passes its value on; an unknown
            // name yields null, which falls to the default branch and does nothing. MiscState
            // values reach the handlers only through this path, since the constructor does not
            // refresh them.
            _mAItem.PropertyChanged += (s, e) => OnUObjChanged(typeof(UAVItem).GetProperty(e.PropertyName)?.GetValue(_mAItem));
        }
        #endregion

        #region ---Public---
        /// <summary>
        /// Adds every layer to the adapter, then hides the item's BuildMarkAdmin once it has been
        /// added.
        /// </summary>
        public void Reg(IGISAdapter adapter)
        {
            adapter.AddMarkAdmin(_mUavMarkItem);
            adapter.AddMarkAdmin(_mTraceMarkAdmin);
            adapter.AddMarkAdmin(_mInsTraceMarkAdmin);
            adapter.AddMarkAdmin(_mShutterMarkAdmin);
            adapter.AddMarkAdmin(_mWpMarkAdmin);
            adapter.AddMarkAdmin(_mMiscMarkAdmin);
            adapter.AddMarkAdmin(_mCFenceMarkAdmin);
            for (int i = 0; i < MarkConfig.PolyFenceStyles.Length; i++)
            {
                adapter.AddMarkAdmin(_mPolyFenceMarkAdmin[i]);
            }
            //Add Boundary
            adapter.AddMarkAdmin(_mAItem.BuildMarkAdmin);
            _mAItem.BuildMarkAdmin.Etc["IsShow"] = false;
        }

        /// <summary>
        /// Mirror of Reg: removes the same layers and sets BuildMarkAdmin visible again just before
        /// removing it.
        /// </summary>
        public void UnReg(IGISAdapter adapter)
        {
            adapter.DelMarkAdmin(_mUavMarkItem);
            adapter.DelMarkAdmin(_mTraceMarkAdmin);
            adapter.DelMarkAdmin(_mInsTraceMarkAdmin);
            adapter.DelMarkAdmin(_mShutterMarkAdmin);
            adapter.DelMarkAdmin(_mWpMarkAdmin);
            adapter.DelMarkAdmin(_mMiscMarkAdmin);
            adapter.DelMarkAdmin(_mCFenceMarkAdmin);
            for (int i = 0; i < MarkConfig.PolyFenceStyles.Length; i++)
            {
                adapter.DelMarkAdmin(_mPolyFenceMarkAdmin[i]);
            }
            //Del Boundary
            _mAItem.BuildMarkAdmin.Etc["IsShow"] = true;
            adapter.DelMarkAdmin(_mAItem.BuildMarkAdmin);
        }
        #endregion

        #region ---Private Methods---
        /// <summary>
        /// For UAVSts, memId selects one member to refresh and 255 refreshes all of them; for
        /// example memId equal to (byte)UAVStsObj.LocPos only moves the aircraft mark. The other
        /// types ignore memId and refresh everything they own.
        /// </summary>
        private void OnUObjChanged(object uobj, byte memId = 255)
        {
            switch (uobj)
            {
                case UAVSts _:
                    if (memId == 255 || memId == (byte)UAVStsObj.IsActived)
                    {
                        OnPropertyChanged("IsActived");
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.IsSameMission)
                    {
                        OnPropertyChanged("IsSameMission");
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.IsSameProfile)
                    {
                        OnPropertyChanged("IsSameProfile");
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.IsAirborn)
                    {
                        OnPropertyChanged("IsAirborn");
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.Cnnt)
                    {
                        OnUavCnntChanged();
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.Conf)
                    {
                        OnUavInfoChanged();
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.LocPos)
                    {
                        OnPropertyChanged("LocPos");
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.CmdStep)
                    {
                        OnCmdStepChanged();
                    }
                    if (memId == 255 || memId == (byte)UAVStsObj.OriPos)
                    {
                        OnPropertyChanged("OriPos");
                    }
                    break;
                // Each custom mark kind is refreshed on its own, and each handler removes its own
                // old mark by name before adding a new one.
                case MiscState _:
                    OnMiscMarkChanged("AsynAround");
                    OnMiscMarkChanged("GoAround");
                    OnMiscMarkChanged("Go2Poi");
                    OnMiscMarkChanged("Flylink");
                    break;
                // CfgRefYaw and CfgAutoSpeed both write the custom layer's IsShow flag, so after
                // this sequence CfgAutoSpeed decides it.
                case UAVMission _:
                    OnMissionChanged();
                    OnPropertyChanged("CfgRefYaw");
                    OnPropertyChanged("CfgAutoYaw");
                    OnPropertyChanged("CfgAutoSpeed");
                    break;
                case CFence _:
                    OnPropertyChanged("CFence");
                    break;
                case PolyFence _:
                    OnPropertyChanged("PolyFence");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Applies one named change to the map layers. IsActived, IsSameMission, IsSameProfile,
        /// IsAirborn and any name without a case change nothing here.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            switch (name)
            {
                case "IsActived":
                    break;
                case "LocPos":
                    // Only the coordinates of the existing aircraft mark are copied; the mark
                    // object stays the same.
                    _mUavMarkItem.Pos.Lat = _mAItem.UAVSts.LocPos.Lat;
                    _mUavMarkItem.Pos.Lng = _mAItem.UAVSts.LocPos.Lng;
                    break;
                case "OriPos":
                    {
                        // The trace layer is replaced wholesale by the OriPos history, which also
                        // drops any traces OnMissionChanged added.
                        _mTraceMarkAdmin.Clear();
                        // Select is lazy; the marks are created when AddRange enumerates lst.
                        IEnumerable<MarkItem> lst = _mAItem.UAVSts.OriPos.Select(p =>
                        {
                            MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                            item.Pos.Lat = p.Lat;
                            item.Pos.Lng = p.Lng;
                            return item;
                        });
                        _mTraceMarkAdmin.AddRange(lst);
                    }
                    break;
                case "CfgRefYaw":
                    _mMiscMarkAdmin.Etc["IsShow"] = _mAItem.Mission.CfgRefYaw;
                    break;
                case "CfgAutoYaw":
                    _mUavMarkItem.IsAutoBearing = _mAItem.Mission.CfgAutoYaw;
                    break;
                case "CfgAutoSpeed":
                    // Inverted: the custom layer is shown when automatic speed is off.
                    _mMiscMarkAdmin.Etc["IsShow"] = !_mAItem.Mission.CfgAutoSpeed;
                    break;
                case "CFence":
                    {
                        _mCFenceMarkAdmin.Clear();
                        MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                        item.Pos.Lat = _mAItem.CFence.CenterPos.Lat;
                        item.Pos.Lng = _mAItem.CFence.CenterPos.Lng;
                        item.Yaw = 0;
                        item.Note = "";
                        // DisType picks the label: ALL gives a fixed text, FLI shows CenterPos.Hgt
                        // to Altitude, ACT shows MinHgt to MaxHgt, and any other value leaves it
                        // empty.
                        switch (_mAItem.CFence.DisType)
                        {
                            case RALT.ALL:
                                item.Name = "全周范围";
                                break;
                            case RALT.FLI:
                                item.Name = $"[{_mAItem.CFence.CenterPos.Hgt}~{_mAItem.CFence.Altitude}]米";
                                break;
                            case RALT.ACT:
                                item.Name = $"距地[{_mAItem.CFence.MinHgt}~{_mAItem.CFence.MaxHgt}]米";
                                break;
                            default:
                                item.Name = "";
                                break;
                        }
                        // The template is cloned so the per-mark size set below does not alter the
                        // layer style.
                        item.Style = ((Style)_mCFenceMarkAdmin.Etc["Style"]).Clone();
                        // Radius is text parsed into the style's WH, and TryParse sets WH to 0 on
                        // failure, hence the fallback of 20. For example "150" gives 150, while
                        // "-5", "12.5" or "70000" fail and give 20.
                        bool isOk = ushort.TryParse(_mAItem.CFence.Radius, out item.Style.WH);
                        if (!isOk)
                        {
                            item.Style.WH = 20;
                        }
                        // Radius is kept equal to WH.
                        item.Radius = item.Style.WH;
                        _mCFenceMarkAdmin.Add(item);
                    }
                    break;
                case "PolyFence":
                    {
                        // Every polygon layer is cleared, but the circle layer is not, so
                        // single-vertex fences added below pile up there until the CFence case
                        // clears it.
                        for (int i = 0; i < _mPolyFenceMarkAdmin.Length; i++)
                        {
                            _mPolyFenceMarkAdmin[i].Clear();
                        }
                        // Labels already used by a polygon; a polygon whose label repeats goes to
                        // layer 1 instead of layer 0.
                        HashSet<string> polysText = new HashSet<string>();
                        for (int i = 0; i < _mAItem.PolyFence.FenceItemCount; i++)
                        {
                            MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                            FenceItem fItem = _mAItem.PolyFence.FenceItems[i];
                            for (int j = 0; j < fItem.PolyFenceVertCount; j++)
                            {
                                // This AbsPos constructor takes longitude before latitude.
                                item.Points.Add(new AbsPos(fItem.PolyFenceVertList[j].Lng, fItem.PolyFenceVertList[j].Lat));
                            }
                            item.Note = fItem.FenceName;
                            // The label mode comes from _mAItem.CFence.DisType, while the heights
                            // come from the fence item.
                            switch (_mAItem.CFence.DisType)
                            {
                                case RALT.ALL:
                                    item.Name = "全周范围";
                                    break;
                                case RALT.FLI:
                                    item.Name = $"[{fItem.MinHgt}~{fItem.MaxHgt}]米";
                                    break;
                                case RALT.ACT:
                                    item.Name = $"距地[{fItem.MinHgt}~{fItem.MaxHgt}]米";
                                    break;
                                default:
                                    item.Name = "";
                                    break;
                            }
                            // A single vertex is drawn as a circle at that point in the circle
                            // layer, using the fence's Radius with the same fallback of 20. Fences
                            // with no vertices produce no mark.
                            if (item.Points.Count == 1)
                            {
                                item.Style = ((Style)_mCFenceMarkAdmin.Etc["Style"]).Clone();
                                item.Pos.Lat = item.Points[0].Lat;
                                item.Pos.Lng = item.Points[0].Lng;
                                bool isOk = ushort.TryParse(fItem.Radius, out item.Style.WH);
                                if (!isOk)
                                {
                                    item.Style.WH = 20;
                                }
                                item.Radius = item.Style.WH;
                                _mCFenceMarkAdmin.Add(item);
                            }
                            else if (item.Points.Count > 1)
                            {
                                // Worked example: fences labelled A, B, A go to layers 0, 0, 1,
                                // and a fourth labelled A also goes to layer 1, so only the first
                                // two polygon layers are used.
                                int t = 0;
                                if (polysText.Contains(item.Name))
                                {
                                    t = 1;
                                }
                                else
                                {
                                    polysText.Add(item.Name);
                                }
                                item.Style = ((Style)_mPolyFenceMarkAdmin[t].Etc["Style"]).Clone();
                                _mPolyFenceMarkAdmin[t].Add(item);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Rebuilds one kind of custom mark from _mAItem.Misc. For the three flag-based kinds, a
        /// set Flag replaces the mark of that name with a new one at the stored centre or point,
        /// and a cleared Flag only removes it. Each such name therefore has at most one mark from
        /// this method.
        /// </summary>
        private void OnMiscMarkChanged(string name)//自定义标注:单飞盘旋/绕飞/跟踪/系绳
        {
            switch (name)
            {
                case "AsynAround":
                    if (_mAItem.Misc.AsynAround.Flag)
                    {
                        MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                        item.Pos.Lat = _mAItem.Misc.AsynAround.CenterPos.Lat;
                        item.Pos.Lng = _mAItem.Misc.AsynAround.CenterPos.Lng;
                        item.Name = "单飞盘旋点";
                        item.Note = "";
                        item.Yaw = 0;
                        // Starts from the layer template and then overrides icon, anchor and
                        // rotation; this mark keeps a rotation of 45, while the other kinds use 0.
                        item.Style = ((Style)_mMiscMarkAdmin.Etc["Style"]).Clone();
                        item.Style.Icon = Style.Dict["location"];
                        item.Style.HorOrg = Org.MID;
                        item.Style.VerOrg = Org.ABOVE;
                        item.Style.Rotation = 45;
                        // Removing before adding keeps a repeated refresh from stacking duplicate
                        // marks.
                        OnMiscMarkChanged_Clr("单飞盘旋点");
                        _mMiscMarkAdmin.Add(item);
                    }
                    else OnMiscMarkChanged_Clr("单飞盘旋点");
                    break;
                case "GoAround":
                    {
                        if (_mAItem.Misc.GotoAround.Flag)
                        {
                            MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                            item.Pos.Lat = _mAItem.Misc.GotoAround.CenterPos.Lat;
                            item.Pos.Lng = _mAItem.Misc.GotoAround.CenterPos.Lng;
                            item.Name = "绕飞对象点";
                            item.Note = "";
                            item.Yaw = 0;
                            item.Style = ((Style)_mMiscMarkAdmin.Etc["Style"]).Clone();
                            item.Style.Icon = Style.Dict["location"];
                            item.Style.HorOrg = Org.MID;
                            item.Style.VerOrg = Org.ABOVE;
                            item.Style.Rotation = 0;
                            OnMiscMarkChanged_Clr("绕飞对象点");
                            _mMiscMarkAdmin.Add(item);
                        }
                        else OnMiscMarkChanged_Clr("绕飞对象点");
                        break;
                    }
                case "Go2Poi":
                    if (_mAItem.Misc.GotoPoi.Flag)
                    {
                        MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                        item.Pos.Lat = _mAItem.Misc.GotoPoi.Pos.Lat;
                        item.Pos.Lng = _mAItem.Misc.GotoPoi.Pos.Lng;
                        item.Name = "跟踪指定点";
                        item.Note = "";
                        item.Yaw = 0;
                        item.Style = ((Style)_mMiscMarkAdmin.Etc["Style"]).Clone();
                        item.Style.Icon = Style.Dict["location"];
                        item.Style.HorOrg = Org.MID;
                        item.Style.VerOrg = Org.ABOVE;
                        item.Style.Rotation = 0;
                        OnMiscMarkChanged_Clr("跟踪指定点");
                        _mMiscMarkAdmin.Add(item);
                    }
                    else OnMiscMarkChanged_Clr("跟踪指定点");
                    break;
                case "Flylink":
                    // The endpoint marks are collected first, then both old endpoint marks are
                    // removed and the new list is added, so an endpoint that becomes unset
                    // disappears from the map.
                    List<MarkItem> lst = new List<MarkItem>();
                    // Each endpoint is drawn only when neither of its coordinates equals 999.
                    if (_mAItem.Misc.Flylink.FlyLinkBasePos[0].Lat != 999
                        && _mAItem.Misc.Flylink.FlyLinkBasePos[0].Lng != 999)
                    {
                        MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                        item.Pos.Lat = _mAItem.Misc.Flylink.FlyLinkBasePos[0].Lat;
                        item.Pos.Lng = _mAItem.Misc.Flylink.FlyLinkBasePos[0].Lng;
                        item.Name = "系绳起始点";
                        item.Note = "";
                        item.Yaw = 0;
                        item.Style = ((Style)_mMiscMarkAdmin.Etc["Style"]).Clone();
                        item.Style.Icon = Style.Dict["dot"];
                        item.Style.HorOrg = Org.MID;
                        item.Style.VerOrg = Org.ABOVE;
                        item.Style.Rotation = 0;
                        lst.Add(item);
                    }
                    if (_mAItem.Misc.Flylink.FlyLinkBasePos[1].Lat != 999
                        && _mAItem.Misc.Flylink.FlyLinkBasePos[1].Lng != 999)
                    {
                        MarkItem item = new MarkItem(null) { Pos = new AbsPos() };
                        item.Pos.Lat = _mAItem.Misc.Flylink.FlyLinkBasePos[1].Lat;
                        item.Pos.Lng = _mAItem.Misc.Flylink.FlyLinkBasePos[1].Lng;
                        item.Name = "系绳结束点";
                        item.Note = "";
                        item.Yaw = 0;
                        item.Style = ((Style)_mMiscMarkAdmin.Etc["Style"]).Clone();
                        item.Style.Icon = Style.Dict["dot"];
                        item.Style.HorOrg = Org.MID;
                        item.Style.VerOrg = Org.ABOVE;
                        item.Style.Rotation = 0;
                        lst.Add(item);
                    }
                    // ToList takes a snapshot of the matches so Delete is not called while
                    // MarkList is being enumerated.
                    foreach (MarkItem m in _mMiscMarkAdmin.MarkList.Where(p => p.Name == "系绳起始点" || p.Name == "系绳结束点").ToList()) _mMiscMarkAdmin.Delete(m);
                    _mMiscMarkAdmin.AddRange(lst);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Removes every custom mark whose Name matches exactly, using the same snapshot pattern;
        /// with no match it does nothing.
        /// </summary>
        private void OnMiscMarkChanged_Clr(string name)
        {
            foreach (MarkItem m in _mMiscMarkAdmin.MarkList.Where(p => p.Name == name).ToList())
                _mMiscMarkAdmin.Delete(m);
        }
        /// <summary>
        /// Rebuilds the waypoint, trace, shutter and inserted-task layers from scratch using
        /// mission slots 0 to 2, skipping empty ones. Each non-empty slot is compiled by
        /// FlyCompiler and its marks are appended by GenMapMarks. Waypoint icons are not recomputed
        /// here and only change on the next CmdStep update.
        /// </summary>
        private void OnMissionChanged()//当前任务
        {
            _mWpMarkAdmin.Clear();
            _mTraceMarkAdmin.Clear();
            _mShutterMarkAdmin.Clear();
            _mInsTraceMarkAdmin.Clear();
            // Only E20 gets a distinct image here, so a QRCap or M30 image set by OnUavInfoChanged
            // is replaced by the dynamic one whenever the mission refreshes.
            _mUavMarkItem.Style.ImgBase64 = _mAItem.UavType == UAVTYPE.E20 ? MarkConfig.UAV_Img_E20 : MarkConfig.UAV_Img_Dynamic;
            ((Style)_mCFenceMarkAdmin.Etc["Style"]).ImgBase64 = _mAItem.UavType == UAVTYPE.E20 ? MarkConfig.UAV_Img_E20 : MarkConfig.UAV_Img_Dynamic;
            for (int i = 0; i < 3; i++)
            {
                if (_mAItem.Mission[i].Count > 0)
                {
                    FlyCompiler cmp = new FlyCompiler(_mAItem.Mission[i]);
                    GenMapMarks(cmp);
                }
            }
        }
        /// <summary>
        /// Picks the aircraft image by UAV type for both the aircraft mark and the circle layer
        /// template. There are four outcomes: E20, QRCap, M30, and the dynamic image for any other
        /// type.
        /// </summary>
        private void OnUavInfoChanged()
        {
            _mUavMarkItem.Style.ImgBase64 = _mAItem.UavType switch
            {
                UAVTYPE.E20 => MarkConfig.UAV_Img_E20,//E20
                UAVTYPE.QRCap => MarkConfig.UAV_Img_QRCap,//QR20
                UAVTYPE.M30 => MarkConfig.UAV_Img_M30,//M30
                _ => MarkConfig.UAV_Img_Dynamic//EDG,P1
            };
            ((Style)_mCFenceMarkAdmin.Etc["Style"]).ImgBase64 = _mAItem.UavType switch
            {
                UAVTYPE.E20 => MarkConfig.UAV_Img_E20,//E20
                UAVTYPE.QRCap => MarkConfig.UAV_Img_QRCap,//QR20
                UAVTYPE.M30 => MarkConfig.UAV_Img_M30,//M30
                _ => MarkConfig.UAV_Img_Dynamic//EDG,P1
            };
        }
        /// <summary>
        /// Builds two lines of text: latitude and longitude with six decimals, then the CfgAutoHgt
        /// entry of MissionCfgItem.CfgAutoHgtStr, which requires CfgAutoHgt to be a valid key or
        /// index there.
        /// </summary>
        private string SetUavPosInfo()
        {
            string spos = _mAItem.UAVSts.LocPos.Lat.ToString("F6") + "," + _mAItem.UAVSts.LocPos.Lng.ToString("F6");
            string sAlt = MissionCfgItem.CfgAutoHgtStr[_mAItem.Mission.CfgAutoHgt];
            return spos + "\r\n" + sAlt;
        }
        private void OnUavCnntChanged()
        {
            // Only the mark's Name changes with the connection state.
            _mUavMarkItem.Name = _mAItem.UAVSts.Cnnt ? "飞机" : "飞机失联";
        }
        /// <summary>
        /// CmdStep packs a slot index above the low byte and a step number in the low byte. For
        /// example 0x0203 gives cIdx 2 and cmdStep 3, so a waypoint with Sequence 3 and Category 2
        /// or 255 gets wp1.
        /// </summary>
        private void OnCmdStepChanged()
        {
            int cIdx = _mAItem.UAVSts.CmdStep >> 8;
            int cmdStep = _mAItem.UAVSts.CmdStep & 0xFF;
            foreach (var item in _mWpMarkAdmin.MarkList)
            {
                // Icons are layered. wp3 is set first, then wp2 for non-pattern commands, then wp1
                // for the current step, so the later rules override the earlier ones. Items
                // without a command stay at wp3.
                item.Style.Icon = Style.Dict["wp3"];
                if (item.Tag == null)
                {
                    continue;
                }
                FlyCmdItem data = (FlyCmdItem)item.Tag;
                if (!IsPtnCmd(data.Id))
                {
                    item.Style.Icon = Style.Dict["wp2"];
                }
                // A Category of 255 matches the current step in any slot.
                if (data.Sequence == cmdStep && (data.Category == cIdx || data.Category == 255))
                {
                    item.Style.Icon = Style.Dict["wp1"];
                }
            }
        }      
        /// <summary>
        /// Appends the compiler's marks without clearing, so callers clear first, as
        /// OnMissionChanged does. While InsPoiStt is set, the traces also feed the inserted-task
        /// layer through the filter below.
        /// </summary>
        private void GenMapMarks(FlyCompiler cmp)
        {
            _mWpMarkAdmin.AddRange(cmp.Wps);
            _mShutterMarkAdmin.AddRange(cmp.Shutters);
            _mTraceMarkAdmin.AddRange(cmp.Traces);
            if (_mAItem.UAVSts.InsPoiStt)
            {
                // Every trace must carry its command in Tag, or this filter throws. A trace is
                // kept when its Category is non-zero or its Sequence is 0x87.
                _mInsTraceMarkAdmin.AddRange(cmp.Traces.Where(p => { FlyCmdItem d = (FlyCmdItem)p.Tag; return d.Category != 0 || d.Sequence == 0x87; }));
            }
        }
        /// <summary>
        /// Decides whether a command counts as a pattern command for the waypoint icon. It returns
        /// false whenever LocPos has a 999 coordinate or OriPos is empty, true for every command
        /// while StageStatus is REBACK, and otherwise true only for the listed command ids.
        /// </summary>
        private bool IsPtnCmd(int cmdId)//圆周 网格 故障返航（对应4个页面） 循迹
        {
            if (_mAItem.UAVSts.LocPos.Lat == 999 || _mAItem.UAVSts.LocPos.Lng == 999
                || _mAItem.UAVSts.OriPos.Count == 0)
            {
                return false;
            }
            if (_mAItem.UAVSts.StageStatus == (byte)FlightStage.REBACK)
            {
                return true;
            }
            if (cmdId == 0x6513 || cmdId == 0x6514 || cmdId == 0x6516 || cmdId == 0x6515 || cmdId == 0x650A
                || cmdId == 0x6512 || cmdId == 0x8710 || cmdId == 0x8711 || cmdId == 0x8712 || cmdId == 0x8713
                || cmdId == 0x8714 || cmdId == 0x8715 || cmdId == 0x8716 || cmdId == 0x8717 || cmdId == 0x8718
                || cmdId == 0x8719 || cmdId == 0x86FE || cmdId == 0x8AFF || cmdId == 0x8BFF || cmdId == 0x8CFF)
            {
                return true;
            }
            return false;
        }

        #endregion
    }

}
