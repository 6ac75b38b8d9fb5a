namespace Component.UAV
{
    /// <summary>
    /// How far a drone has got with the operation it was given.
    /// </summary>
    public class OpStatus
    {
        public enum eStatus : byte
        {
            Idle = 0,
            Running = 1,
            Finished = 2
        }

        public eStatus Status { get; set; }
    }
}
