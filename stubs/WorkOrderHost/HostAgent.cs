using Component.GIS.Entity;

namespace Planner
{
    /// <summary>
    /// Stand-in for the agent of the work-order host program, which holds the commands of the
    /// devices it controls. That program is not part of this repo, so no command is configured.
    /// </summary>
    public static class HostAgent
    {
        public static string GetSupportCmd(SupportCmdType type) => null;
    }
}
