namespace Component.Survey
{
    public static class Uavs
    {
        /// <summary>
        /// The drone plans are made for: the current one of PrjAdmin.
        /// </summary>
        public static object GetDefUav()
        {
            return PrjAdmin.Uav;
        }
    }
}
