using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Component.UObj;
using Component.Transact;
using Component.UAV;
using Component.FlightPlanning;
using Component.GIS;
using Component.GIS.Helper;
using Component.Property;
using Component.Property.EntityPropertys;
using Component.Property.EntityPropertys.Regular;
using Component.Share;

using UPropertyAttachEvent = Component.Property.Dynamic.PropertyAttach.UPropertyAttachEvent;
using UPropertyAttach = Component.Property.Dynamic.PropertyAttach.UPropertyAttach;
using UProperty = Component.Property.Dynamic.Property.UProperty;

using UAVTYPE = Component.UObj.UAVTYPE;
using MAV_CMD = Component.UAV.MAV_CMD;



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

        public static void Init()
        {
        }

        public static void DeInit(bool saveCfg = true)
        {
        }

        private void LoadCfg()
        {
        }

        public static void SaveCfg()
        {
        }

        private static void RegProperty(object aItem)
        {
        }

        private void Add(UAVItem aItem)
        {
        }

        internal static MarkItem GetMarkItem(object aItem)
        {
            return null;
        }

        internal static MarkAdmin UavMarkAdmin
        {
            get { return null; }
        }


        private static void UnSelect(object aItem)
        {
        }

        public static void Select(UAVItem aItem)
        {
        }

        public static void DownloadPos(UAVItem aItem)
        {
        }

        public static void MsgFirError(string info)
        {
        }

        public static UAVItem Select(int index)
        {
            return null;
        }

        public static UAVItem Select(string name)
        {
            // A null name returns null without any lookup.
            if (name == null)
                return null;
            return null;
        }

        public static UAVItem Find(string name)
        {
            if (name == null)
                return null;

            return null;
        }

        public static UAVItem CurUav
        {
            get { return null; }
            // Private setter: only this class can change the current drone.
            private set { }
        }

        /// <summary>
        /// Read-only view, so callers cannot add or remove drones through it.
        /// </summary>
        public static ReadOnlyCollection<UAVItem> UavList
        {
            get { return null; }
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

        internal static void StopTransactEngine()
        {
        }


        public static bool IsSetUavModel = false;


    }
}
