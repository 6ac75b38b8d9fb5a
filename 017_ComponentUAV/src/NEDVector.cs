namespace Component.UAV
{
    /// <summary>
    /// North, east and down components.
    /// </summary>
    public struct NEDVector
    {
        public double N;
        public double E;
        public double D;
    }
}
