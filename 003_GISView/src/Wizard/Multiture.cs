namespace GISView.Wizard
{
    /// <summary>
    /// The multirotor's limits: its top speed (m/s) is the safety speed of the selected task.
    /// </summary>
    public class Multiture
    {
        public double MaxFlySpd => GlobalData.SelectedTask?.Parent?.Settings?.SafetySpeed.Speed ?? 0;
    }
}
