namespace GISView.Wizard
{
    /// <summary>
    /// Whether the wizard's prompts are shown (HostWizard.showText).
    /// </summary>
    public class WizardMessage
    {
        public bool IsShowed { get; set; }
    }
}
