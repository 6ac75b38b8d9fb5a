namespace RTKBase
{
    /// <summary>Commands to the base radio.</summary>
    public enum CmdEnum
    {
        /// <summary>Asks for the status report (string[]).</summary>
        E800UpgradeReport,
        /// <summary>Takes the events the report announced.</summary>
        FTransEvent,
        /// <summary>Lights one LED (its number as the parameter) and puts the others out.</summary>
        LedOnly,
        ClosePower
    }
}
