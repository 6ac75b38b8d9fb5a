namespace Component.Survey
{
    /// <summary>
    /// 图传地图: Ratio is the map scale the radio picture is drawn at; 0 when not set.
    /// </summary>
    public class RadioMap
    {
        public double Ratio { get; set; }
    }
}
