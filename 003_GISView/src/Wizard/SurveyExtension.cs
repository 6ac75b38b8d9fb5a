using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Component.Survey;
using Component.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// What the altitude page reads of the survey model under its own names: a line's commands,
    /// kind and speed; a command's number, the speed command it is held to, its distance to the
    /// line and its own commands; the aircraft's limits.
    /// </summary>
    public static class SurveyExtension
    {
        private class Bound
        {
            public TaskCmd PreCmd;
            public double DistToLine;
            public readonly List<TaskCmd> CmdList = new List<TaskCmd>();
        }

        private static readonly ConditionalWeakTable<TaskCmd, Bound> Bounds = new ConditionalWeakTable<TaskCmd, Bound>();

        extension(TaskLine line)
        {
            public List<TaskCmd> CmdList => line.Cmds;

            public LINE_TYPE LineType => line.isTieLine ? LINE_TYPE.LINE_TIE : LINE_TYPE.LINE_COVER;

            public double QwerySpeed => line.SpeedCmd?.Speed ?? 0;
        }

        extension(TaskCmd cmd)
        {
            public int Id => cmd.Sn;

            public TaskCmd PreCmd
            {
                get => Bounds.GetOrCreateValue(cmd).PreCmd;
                set => Bounds.GetOrCreateValue(cmd).PreCmd = value;
            }

            public double DistToLine
            {
                get => Bounds.GetOrCreateValue(cmd).DistToLine;
                set => Bounds.GetOrCreateValue(cmd).DistToLine = value;
            }

            public List<TaskCmd> CmdList => Bounds.GetOrCreateValue(cmd).CmdList;
        }

        extension(UAV uav)
        {
            public Multiture Multiture => new Multiture();
        }
    }
}
