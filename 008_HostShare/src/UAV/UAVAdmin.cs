using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Component.UObj;
using Component.Transact;
using Component.UAV;
using Component.GIS;
using Component.Share;

using UAVTYPE = Component.UObj.UAVTYPE;



namespace HostShare.UAV
{
    /// <summary>
    /// Fleet registry. State is split between one private instance, which holds the list and the
    /// marker group, and static members, which hold the current drone and the events.
    /// </summary>
    public class UAVAdmin
    {
        private static UAVAdmin _theInst;

        private readonly List<UAVItem> _mUavList;

        private readonly MarkAdmin _mUavMarkAdmin;

        /// <summary>
        /// Static, so the current drone is shared across the whole process rather than held per
        /// instance.
        /// </summary>
        private static UAVItem _curUav;

        /// <summary>
        /// Private, so instances can only be created inside this class and kept in _theInst.
        /// </summary>
        private UAVAdmin()
        {
            _mUavList = new List<UAVItem>();
            // The drone marker group is looked up by name once, when the instance is built.
            _mUavMarkAdmin = MarkAdmin.FindMarkAdmin("无人机");
        }

        /// <summary>
        /// Builds the fleet from the configuration and selects its first drone. A second call keeps
        /// the fleet that is there.
        /// </summary>
        public static void Init()
        {
            if (_theInst != null)
                return;
            _theInst = new UAVAdmin();
            _theInst.LoadCfg();
            Select(0);
        }

        public static void DeInit(bool saveCfg = true)
        {
            if (_theInst == null)
                return;
            if (saveCfg)
                SaveCfg();
            StopTransactEngine();
            foreach (var item in _theInst._mUavList)
            {
                item.BeginDisConnect();
                var gisProxy = item.Property<GISProxy>(nameof(GISProxy)).Value;
                GISAdmin.GISReadyEvent -= gisProxy.Reg;
                GISAdmin.GISRemoveEvent -= gisProxy.UnReg;
                GISAdmin.Adapters.ForEach(gisProxy.UnReg);
            }
            _theInst._mUavMarkAdmin.Clear();
            _theInst = null;
            _curUav = null;
        }

        /// <summary>
        /// One drone per configured entry, keeping its motion too (Component.UAV.UAV); the host needs
        /// a current drone from the start, so an empty configuration gives one default drone.
        /// </summary>
        private void LoadCfg()
        {
            foreach (var cfg in HostConfig.Config.UAVs)
            {
                var item = new Component.UAV.UAV(cfg.Name) { UavType = cfg.Type };
                try
                {
                    if (!string.IsNullOrEmpty(cfg.ConnName))
                        item.Property<string>("CommDesc").Value = cfg.ConnName;
                }
                catch (System.Exception)
                {
                    // A descriptor no link can be made from leaves the drone without one until the
                    // host sets a valid one; the program still starts.
                }
                Add(item);
            }
            if (_mUavList.Count == 0)
                Add(new Component.UAV.UAV());
        }

        /// <summary>
        /// Writes every drone back with its type and, once one is set, its last link descriptor.
        /// </summary>
        public static void SaveCfg()
        {
            if (_theInst == null)
                return;
            foreach (var item in _theInst._mUavList)
            {
                var cfg = HostConfig.Config.UAVs.FirstOrDefault(u => u.Name == item.Name);
                if (cfg == null)
                    HostConfig.Config.UAVs.Add(cfg = new UAVConfig { Name = item.Name });
                cfg.Type = item.UavType;
                if (!string.IsNullOrEmpty(item.Property<string>("CommDesc").Value))
                    cfg.ConnName = item.Property<string>("CommDesc").Value;
            }
            HostConfig.Config.Save();
        }

        /// <summary>
        /// The named values the host watches: the operating state follows the link and the
        /// transactions, and the link keeper runs while the drone is connected.
        /// </summary>
        private static void RegProperty(UAVItem item)
        {
            var operState = item.Property<UavOperState>("UavOperState");
            operState.Value = UavOperState.DisConnected;
            item.Property<bool>("LiteMode");
            item.Property<LinkKeep>("LinkKeep").Value = new LinkKeep(item);
            // The drone's own marks go to every map that shows marks, now and later.
            var gisProxy = item.Property<GISProxy>(nameof(GISProxy)).Value = new GISProxy(item);
            GISAdmin.Adapters.ForEach(gisProxy.Reg);
            GISAdmin.GISReadyEvent += gisProxy.Reg;
            GISAdmin.GISRemoveEvent += gisProxy.UnReg;
            item.Property<bool>("Connected").Changed += (p, connected) =>
            {
                var linkKeep = item.Property<LinkKeep>("LinkKeep").Value;
                if (connected)
                {
                    linkKeep?.Start();
                    UavEvent.OnConnectionListChanged(item.DataLink);
                }
                else
                    linkKeep?.Stop();
                operState.Value = connected ? UavOperState.Connected : UavOperState.DisConnected;
                return true;
            };
            item.Property<bool>("Replay").Changed += (p, replay) =>
            {
                operState.Value = replay ? UavOperState.Replaying : UavOperState.DisConnected;
                return true;
            };
            item.EvTransactBegin += (sender, trans) => operState.Value = UavOperState.Transacting;
            item.EvTransactEnd += (sender, trans) =>
                operState.Value = sender.IsConnected ? UavOperState.Connected : UavOperState.DisConnected;
            item.Property<AbsPos>("Pos").Changed += (p, pos) =>
            {
                var mark = GetMarkItem(item);
                if (mark != null)
                {
                    mark.Pos = pos;
                    UavMarkAdmin.NotifyMarkChanged(item, mark);
                }
                return true;
            };
        }

        private void Add(UAVItem aItem)
        {
            RegProperty(aItem);
            _mUavList.Add(aItem);
            _mUavMarkAdmin.Add(new MarkItem(_mUavMarkAdmin) { Name = aItem.Name, Tag = aItem });
        }

        /// <summary>
        /// The drone's mark in the drone marker group, or null for a drone that is not in the fleet.
        /// </summary>
        internal static MarkItem GetMarkItem(object aItem)
        {
            return UavMarkAdmin?.MarkList.FirstOrDefault(m => m.Tag == aItem);
        }

        internal static MarkAdmin UavMarkAdmin
        {
            get { return _theInst?._mUavMarkAdmin; }
        }


        private static void UnSelect(object aItem)
        {
            var mark = GetMarkItem(aItem);
            if (mark != null)
                mark.IsSelected = false;
        }

        public static void Select(UAVItem aItem)
        {
            UnSelect(_curUav);
            CurUav = aItem;
            // The setting pages write to the selected aircraft (Component.UAV.UAV.SelectedItem).
            Component.UAV.UAV.SelectedItem = aItem as Component.UAV.UAV;
            var mark = GetMarkItem(aItem);
            if (mark != null)
                mark.IsSelected = true;
            UavSelected?.Invoke(aItem);
        }

        public static void DownloadPos(UAVItem aItem)
        {
            DownloadPosEvent?.Invoke(aItem);
        }

        public static void MsgFirError(string info)
        {
            FirmwareError?.Invoke(info);
        }

        /// <summary>
        /// An index outside the fleet selects nothing and returns null.
        /// </summary>
        public static UAVItem Select(int index)
        {
            if (index < 0 || index >= (UavList?.Count ?? 0))
                return null;
            Select(UavList[index]);
            return CurUav;
        }

        public static UAVItem Select(string name)
        {
            // A null name returns null without any lookup.
            if (name == null)
                return null;
            var item = Find(name);
            if (item != null)
                Select(item);
            return item;
        }

        public static UAVItem Find(string name)
        {
            if (name == null)
                return null;

            return UavList?.FirstOrDefault(u => u.Name == name);
        }

        /// <summary>
        /// The drone that already holds a fence with this id, or null when none does.
        /// </summary>
        public static UAVItem FindById(string id)
        {
            return UavList?.FirstOrDefault(u => u.PolyFence.FenceItems.Any(f => f.FenceName == id));
        }

        public static UAVItem CurUav
        {
            get { return _curUav; }
            // Private setter: only this class can change the current drone.
            private set { _curUav = value; }
        }

        /// <summary>
        /// Read-only view, so callers cannot add or remove drones through it.
        /// </summary>
        public static ReadOnlyCollection<UAVItem> UavList
        {
            get { return _theInst?._mUavList.AsReadOnly(); }
        }

        public delegate void UavSelectHandle(UAVItem uav);
        /// <summary>
        /// Static events keep their handlers alive until those handlers unsubscribe.
        /// </summary>
        public static event UavSelectHandle UavSelected;

        public delegate void DownloadPosHandle(UAVItem uav);
        public static event DownloadPosHandle DownloadPosEvent;

        public delegate void FirmwareHandle(string info);
        public static event FirmwareHandle FirmwareError;

        /// <summary>
        /// Cancels the transaction each drone is running.
        /// </summary>
        internal static void StopTransactEngine()
        {
            foreach (var item in _theInst._mUavList)
                item.TransactMgr.Current?.Cancel();
        }


        public static bool IsSetUavModel = false;


    }
}
