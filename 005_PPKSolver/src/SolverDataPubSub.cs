using System;
using System.Collections.Generic;

namespace PPKSolver
{
    /// <summary>What the views share about the solve: the selected rover file, the base files and the signals between them.</summary>
    public class SolverDataPubSub
    {
        public static SolverDataPubSub Instance { get; } = new SolverDataPubSub();

        /// <summary>Called with the file chosen in the file lists (null clears nothing: the detail view ignores it).</summary>
        public Action<GnssFileItem> SelectedGnssFileProjectTree;

        /// <summary>The rover file to solve.</summary>
        public GnssFileItem SelectedRevFile { get; set; }

        /// <summary>The base files to solve the rover against.</summary>
        public List<GnssFileItem> BaseFiles { get; set; }

        /// <summary>Raised by SignalToRender: the map draws the selected rover's solution again.</summary>
        public event Action RenderEvent;

        public void SignalToRender()
        {
            RenderEvent?.Invoke();
        }
    }
}
