namespace PPKSolver
{
    public static class HostCommonControl
    {
        /// <summary>Ids of the map's layers.</summary>
        public static class OverlayControl
        {
            /// <summary>The solved points and lines.</summary>
            public const string DeviceLayer = "DeviceLayer";

            /// <summary>The ruler's measurements.</summary>
            public const string RulerLayer = "RulerLayer";
        }
    }
}
