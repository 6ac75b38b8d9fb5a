// Stand-in for the maker's host/child program library: a child process the host starts and
// talks to through the named pipe called after its UUID.
using System;
using System.Diagnostics;

namespace Company.Component.Share
{
    public class Subprocess
    {
        public Process PProcess { get; } = new Process();

        public string UUID { get; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Runs when the child has ended.
        /// </summary>
        public Action<EventArgs> OnExit { get; set; }

        /// <summary>
        /// Starts the child and makes it the one HostApplication invokes; false when it can't start.
        /// </summary>
        public bool Start()
        {
            PProcess.EnableRaisingEvents = true;
            PProcess.Exited += (sender, args) => OnExit?.Invoke(args);
            try
            {
                if (!PProcess.Start()) return false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                return false;
            }
            HostApplication.Instance.Child = this;
            return true;
        }
    }
}
