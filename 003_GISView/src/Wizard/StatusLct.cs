using Component.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// The aircraft's settings the wizard writes as registers (Dima).
    /// </summary>
    public class StatusLct
    {
        public StatusLct(UAVItem uav)
        {
            Dima = new Dima(uav);
        }

        public Dima Dima { get; }
    }
}
