using System.Windows;
using Component.UAV;
using Component.Transact;
using Component.GIS;
using Component.GIS.Helper;
using Component.Property;
using Component.Property.EntityPropertys;
using Component.Property.EntityPropertys.Regular;

namespace HostShare.UAV
{
    /// <summary>
    /// Emergency-landing settings, kept in static state shared by the whole process.
    /// </summary>
    public class UAVUrgentLand
    {
        private static bool __FixedLandPos;

        private static bool __IsEnabled;

        public static AbsPos FixedLandPos
        {
            get { return null; }
            set { }
        }

        public static bool IsEnabled
        {
            get { return true;  }
            set { }
        }

        public static bool IsLandHome
        {
            get { return true; }
            set { }
        }

        public static void FixedLand(AbsPos pos)
        {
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
            __FixedLandPos = false;
            __IsEnabled = true;
        }


    }
}
