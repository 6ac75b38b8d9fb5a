namespace Component.Survey
{
    /// <summary>
    /// 喷洒参数: the path precision (m) a sprayer needs.
    /// </summary>
    public class SprayParam
    {
        public int PathPrecision { get; set; }
    }
}
