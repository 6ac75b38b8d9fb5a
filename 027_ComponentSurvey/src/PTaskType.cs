namespace Component.Survey
{
    /// <summary>
    /// Kind of free-line task: a plain line, or a collector's line whose points also hold a hover
    /// time.
    /// </summary>
    public enum PTaskType
    {
        PTask_Free = 0,
        PTask_CollectorFree = 1,
    }
}
