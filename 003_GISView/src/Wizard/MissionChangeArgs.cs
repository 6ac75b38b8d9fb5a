using System;
using System.Collections.Generic;

namespace GISView.Wizard
{
    /// <summary>
    /// The host's mode and the mission (its commands) once one is uploaded.
    /// </summary>
    public class MissionChangeArgs : EventArgs
    {
        public HostMode mode { get; set; }

        public IEnumerable<CommandInfo> mMission { get; set; }
    }
}
