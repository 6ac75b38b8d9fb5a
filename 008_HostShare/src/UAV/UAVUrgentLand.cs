using System.Windows;
using Component.UAV;
using Component.Transact;
using Component.GIS;

namespace HostShare.UAV
{
    /// <summary>
    /// Emergency-landing settings, kept in static state shared by the whole process.
    /// </summary>
    public class UAVUrgentLand
    {
        private static bool _mUseFixedLandPos;

        private static bool _mIsEnabled;

        private static AbsPos _mFixedLandPos;

        public static AbsPos FixedLandPos
        {
            get { return _mFixedLandPos; }
            set { _mFixedLandPos = value; }
        }

        public static bool IsEnabled
        {
            get { return _mIsEnabled;  }
            set { _mIsEnabled = value; }
        }

        /// <summary>
        /// True while no fixed landing point is in use, so an emergency landing goes home.
        /// </summary>
        public static bool IsLandHome
        {
            get { return !_mUseFixedLandPos; }
            set { _mUseFixedLandPos = !value; }
        }

        /// <summary>
        /// Uses pos as the landing point and sends it to the current drone.
        /// </summary>
        public static void FixedLand(AbsPos pos)
        {
            FixedLandPos = pos;
            _mUseFixedLandPos = true;
            UAVUtil.SetLandPos(pos);
        }

        private static void OnTranSetMission(object sender)
        {
        }


        private static string PosStr(double lng, double lat)
        {
            return null;
        }

        /// <summary>
        /// Runs once, before any static member is first used, so the feature starts enabled with no
        /// fixed landing point in use.
        /// </summary>
        static UAVUrgentLand()
        {
            _mUseFixedLandPos = false;
            _mIsEnabled = true;
        }


    }
}
