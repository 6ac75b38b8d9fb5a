using System;
using Component.Survey;

namespace GISView.Wizard
{
    /// <summary>
    /// A speed command of a line (m/s); Bind gives the speed command it is held to, no faster
    /// than the speed given.
    /// </summary>
    public class TaskChangeSpd : CmdSpeed
    {
        public TaskChangeSpd(double speed) : base((float)speed, 1, 1)
        {
        }

        public TaskCmd Bind(double maxSpeed) => new TaskChangeSpd(Math.Min(Speed, maxSpeed));
    }
}
