namespace HostShare.Global
{
    /// <summary>
    /// The mission being edited on the map: the heading of its chosen point.
    /// </summary>
    public class MissionAgent
    {
        public double ChoiceHeading { get; set; }

        public double GetChoiceHeading() => ChoiceHeading;
    }
}
