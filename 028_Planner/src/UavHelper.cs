using System.Data;
using System.Linq;
using Component.GIS;

namespace Planner
{
    public static class UavHelper
    {
        /// <summary>
        /// The aircraft uav of the UAV table: a Multicopter for MULTIROTOR, a FixedWing for
        /// FIXEDWING and VTOL; null when there is no such row.
        /// </summary>
        public static void GetItemByUuid(int uav, out object item)
        {
            var row = Sql.GetUavs().Rows.Cast<DataRow>().FirstOrDefault(r => r["Uav"].ToDouble() == uav);
            var param = new FlightParam { Speed = row == null ? 0 : row["Speed"].ToDouble() };
            switch (row?["Type"].ToString())
            {
                case "MULTIROTOR":
                    item = new Multicopter { FlightParam = param };
                    break;
                case "FIXEDWING":
                case "VTOL":
                    item = new FixedWing { FlightParam = param };
                    break;
                default:
                    item = null;
                    break;
            }
        }
    }
}
