namespace Planner
{
    /// <summary>
    /// The unit lengths are shown in: "m" (metres, the default) or "ft" (feet).
    /// </summary>
    public static class Resource
    {
        public static string Measure { get; private set; } = "m";

        public static void SetMeasure(string code)
        {
            Measure = code == "ft" ? "ft" : "m";
        }

        public static double ToLength(double metres) => Measure == "ft" ? metres / 0.3048 : metres;
    }
}
