namespace GISView.MapTools
{
    /// <summary>
    /// What the map tools ask of an aircraft: set the speeds of the mission's parts, send the
    /// mission's commands.
    /// </summary>
    public enum UAVAction
    {
        MissionMixSpeed,
        SetCommands
    }
}
