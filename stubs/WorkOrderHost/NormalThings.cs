// Stand-in for the work-order program the planner's UAV selector was written for: its store of
// default settings per aircraft, its work cache and its GPS device, none of which this repo has.
using System.Xml;
using Component.Survey;
using Component.UAV.Entity;

namespace Component.Share
{
    public static partial class NormalThings
    {
        public static partial class UavManager
        {
            /// <summary>
            /// The store of default settings per aircraft is not here, so there is no node.
            /// </summary>
            public static XmlElement GetDefaultSetNode(string uavId, DefaultSetType type) => null;
        }

        public static class UaviManager
        {
            /// <summary>
            /// The planner keeps its plans in the project file only, so there is nothing to read
            /// into the settings.
            /// </summary>
            public static void ReadWorkCache(PlanSetting setting, bool isTask)
            {
            }
        }

        /// <summary>
        /// The GPS device; this repo has none.
        /// </summary>
        public static object GpsManager => null;
    }
}
