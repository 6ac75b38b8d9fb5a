using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Component.GIS;
using Component.Share;
using Component.Survey;

namespace Planner
{
    /// <summary>
    /// The planner's tables (UAV, Camera, CombinePlanTask) in the SQLite file the "DataBase"
    /// setting names. A file without them gets them from Planner.sql beside the program.
    /// </summary>
    public static class Sql
    {
        private static bool _mReady;

        private static void Ready()
        {
            if (_mReady)
                return;
            if (Convert.ToInt64(DBHelper.ExecuteScalar("select count(*) from sqlite_master where name = 'Camera'")) == 0)
                DBHelper.ExecNonQuery(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Planner.sql")));
            _mReady = true;
        }

        public static DataTable Query(string sql)
        {
            Ready();
            return DBHelper.Execute(sql)?.Tables[0];
        }

        public static DataTable GetUavs()
        {
            Ready();
            return DBHelper.Query("select * from UAV order by Uav");
        }

        public static DataTable GetCameras(int uav)
        {
            Ready();
            return DBHelper.Query("select * from Camera where Uav = @uav", new SQLiteParameter("@uav", uav));
        }

        /// <summary>
        /// Ground metres a pixel of camera (its row among the UAV's cameras) covers for each metre
        /// of height: pixel size over focal length. 0 when there is no such camera.
        /// </summary>
        public static double GetCameraParam(int uav, int camera)
        {
            var rows = GetCameras(uav).Rows;
            if (camera < 0 || camera >= rows.Count || rows[camera]["Focal"].ToDouble() <= 0)
                return 0;
            return rows[camera]["Px"].ToDouble() / 1000 / rows[camera]["Focal"].ToDouble();
        }

        /// <summary>
        /// Records that tasks of area areaUuid were joined into the outline combine.
        /// </summary>
        public static void AddNewCombinePlanTask(List<PlanTask> tasks, List<AbsPos> combine, string areaUuid)
        {
            Ready();
            DBHelper.ExecNonQuery("insert into CombinePlanTask (Area, Tasks, Outline) values (@area, @tasks, @outline)",
                new SQLiteParameter("@area", areaUuid),
                new SQLiteParameter("@tasks", string.Join(";", tasks.Select(t => t.Name))),
                new SQLiteParameter("@outline", string.Join(";", combine.Select(p => $"{p.Lng:R},{p.Lat:R}"))));
        }
    }
}
