using System;
using Component.UAV;

namespace GISView
{
    /// <summary>
    /// What the dashboard shows of an aircraft, apart from the control that shows it: speeds in
    /// m/s, heights in m, attitude in degrees.
    /// </summary>
    public class DashboardReading
    {
        public float Speed, ClimbRate, Alt, Agl, Throttle, Battery, Roll, Pitch, Yaw;

        /// <summary>
        /// The readings of a RESERVE aircraft (read as Component.UAV.UAV); null for none or another type.
        /// </summary>
        public static DashboardReading Of(UAVItem item)
        {
            if (!(item is Component.UAV.UAV uav)) return null;
            var posi = uav.Position;
            var vel = uav.Velocity;
            // D points down, so -D is the height above home and -Vd the climb rate; 57.2958 is 180/π.
            return new DashboardReading
            {
                Speed = (float)Math.Sqrt(vel.N * vel.N + vel.E * vel.E),
                ClimbRate = (float)-vel.D,
                Alt = (float)(uav.HomeAlt - posi.D),
                Agl = (float)-posi.D,
                Throttle = (float)uav.Throttle,
                Battery = (float)uav.Battery,
                Roll = (float)(uav.Attitude.X * 57.2958),
                Pitch = (float)(uav.Attitude.Y * 57.2958),
                Yaw = (float)(uav.Attitude.Z * 57.2958)
            };
        }
    }
}
