using System;
using System.Collections.Generic;
using System.Linq;
using Component.Mission;

namespace GISView.MapTools
{
    /// <summary>
    /// A mission as it goes up: its commands, where each flies to, and (after SetUpMAVTask) the
    /// frames that are sent; AltRelative tells whether their altitudes are above home.
    /// </summary>
    public class PlaneMission
    {
        public PlaneMission(List<FlyCmdItem> missions)
        {
            Commands = missions.ToList();
            FlyCommands = Commands.Select(c => new FlyCommand
            {
                locationLat = BitConverter.ToInt32(c.Value.Bytes, 0), locationLng = BitConverter.ToInt32(c.Value.Bytes, 4)
            }).ToList();
        }

        public List<FlyCmdItem> Commands { get; }

        public List<FlyCommand> FlyCommands { get; }

        public int MissionCount => Commands.Count;

        public bool AltRelative { get; private set; }

        public byte[] Bytes { get; private set; } = new byte[0];

        public void SetUpMAVTask(bool altRelative)
        {
            AltRelative = altRelative;
            Bytes = Commands.SelectMany((c, i) =>
            {
                c.Sequence = (short)i;
                return c.GetBytes();
            }).ToArray();
        }
    }
}
