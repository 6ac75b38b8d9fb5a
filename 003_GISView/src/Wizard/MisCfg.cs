using Component.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// Air speed and return speed as the ground holds them of the selected aircraft (0 without
    /// one).
    /// </summary>
    public class MisCfg
    {
        public MisCfg(UAVItem uav)
        {
            if (uav == null) return;
            AirSpeed = uav.StatusLct.Dima.dma_Q0;
            RtlAirSpeed = uav.StatusLct.Dima.dma_Q26;
        }

        public double AirSpeed { get; }

        public double RtlAirSpeed { get; }
    }
}
