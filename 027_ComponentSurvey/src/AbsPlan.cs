using System.Runtime.Serialization;

namespace Component.Survey
{
    /// <summary>
    /// A plan that holds other areas; its settings limit the flight.
    /// </summary>
    [DataContract]
    public class AbsPlan : PlanContainer
    {
        public AbsPlan()
        { }

        public AbsPlan(string name) : base(name)
        { }

        /// <summary>
        /// Longest reach (m) the settings allow, from MaxVoyage in km; 0 without settings.
        /// </summary>
        public double GetPowerLimit()
        {
            return Setting == null ? 0 : Setting.MaxVoyage * 1000.0;
        }
    }
}
