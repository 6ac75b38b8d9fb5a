using System;
using System.Data;
using System.Linq;
using Component.UObj;

namespace Component.Survey
{
    /// <summary>
    /// 机型参数: looked up in the UAV parameter table (init/参数设置/无人机参数设置.csv).
    /// </summary>
    public static class UAVRef
    {
        /// <summary>
        /// The spraying parameters of the row whose 机型 and 播撒类型 match; null without one.
        /// </summary>
        public static SprayParam GetSprayParam(UAVTYPE uav, StartType type)
        {
            var dt = PrjAdmin.DtUavSetting;
            if (dt == null || !dt.Columns.Contains("机型") || !dt.Columns.Contains("播撒类型") || !dt.Columns.Contains("航线精度"))
                return null;
            var row = dt.Rows.Cast<DataRow>().FirstOrDefault(r => r["机型"].ToString() == uav.ToString() && r["播撒类型"].ToString() == type.ToString());
            return row == null ? null : new SprayParam { PathPrecision = Convert.ToInt32(row["航线精度"]) };
        }
    }
}
