using HostShare.UAV;

namespace GISView.Wizard
{
    /// <summary>
    /// What the wizard pages share: the selected aircraft, the wizard's window and the custom
    /// break line setting of the break page.
    /// </summary>
    public static class GL
    {
        public static Component.UAV.UAVItem UAV => UAVAdmin.CurUav;

        public static WizardWindow WizardWindow { get; set; }

        /// <summary>
        /// Whether the break page offers a custom line to resume on, and the number the first line
        /// shows as.
        /// </summary>
        public static bool UseUseCustomLine { get; set; } = true;

        public static int CustomLineBaseIndex { get; set; } = 1;
    }
}
