using System;
using System.Windows;

namespace PPKSolver
{
    /// <summary>Services the views share: the legend pens and the progress of the solver.</summary>
    public class ProjectIoC
    {
        /// <summary>Raised with the percentage done and a text while the solver works.</summary>
        public event Action<float, string> ProgressBarEvent;

        /// <summary>The legend pen "Pen{id}" (1 to 5) of the application's resources.</summary>
        public object GetResources(int id)
        {
            return Application.Current?.TryFindResource("Pen" + id);
        }

        internal void ReportProgress(float percent, string info)
        {
            ProgressBarEvent?.Invoke(percent, info);
        }
    }
}
