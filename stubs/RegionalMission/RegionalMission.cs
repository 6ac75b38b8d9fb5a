// Stand-in: the regional mission of the map application these tools come from (an aircraft's
// area assignment, route pre-planning, navigation points and trajectory simulation, with its
// command and data store). The planner does not run it: only RectTool calls it, on a branch
// reached when MainViewModel.IsRegionalMissionMap is set, which nothing in the planner does. The
// data types hold what RectTool reads and writes; the engine calls leave the aircraft as it is.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Planner.MapTools
{
    /// <summary> An aircraft of the regional mission: its numbers, outline and regional areas. </summary>
    public class UAVInfo
    {
        public bool isRegional;
        public int SysSN;
        public DownLoadObj downLoadObj;
        public MapRoute drawPoly;
        public RegionalObj regionalObj = new RegionalObj();
    }

    public class DownLoadObj
    {
        public int DevSN;
        public string RtuName;
    }

    public class RegionalObj
    {
        public string ID;
        public List<NormalSingle> region = new List<NormalSingle>();
    }

    public static class AreaTaskAssignment
    {
        public static void CalculatePlanPoints(UAVInfo uav)
        {
        }
    }

    public static class AreaRoutePrePlanning
    {
        public static void PreAreaRoutePlanning(UAVInfo uav)
        {
        }
    }

    public static class AreaNavPointPlanning
    {
        public static void InitNavPoint(UAVInfo uav)
        {
        }
    }

    public static class FillData
    {
        public static void BindPlaneDataToSimulateTrajDatabase(UAVInfo uav)
        {
        }
    }

    public class RayCommand
    {
        public static RayCommand SIMULATE { get; } = new RayCommand();

        public void DoExecute(object parameter)
        {
        }
    }

    public static class JsonSQLiteHelper
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value);
    }
}
