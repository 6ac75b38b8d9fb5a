using System;
using System.ComponentModel;

namespace HostShare.Other
{
    /// <summary>
    /// Runs BackActionEvent on a worker thread for Owner, then CompleteEvent on the thread that
    /// called Excute.
    /// </summary>
    public class WorkBackGround<T>
    {
        public WorkBackGround(T owner)
        {
            Owner = owner;
        }

        public T Owner { get; }

        public event DoWorkEventHandler BackActionEvent;

        public event Action CompleteEvent;

        /// <summary>
        /// Starts the work; argument reaches BackActionEvent as e.Argument.
        /// </summary>
        public void Excute(object argument)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => BackActionEvent?.Invoke(Owner, e);
            worker.RunWorkerCompleted += (sender, e) => CompleteEvent?.Invoke();
            worker.RunWorkerAsync(argument);
        }
    }
}
