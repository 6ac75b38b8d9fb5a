using System.Collections.Generic;
using System.Windows;

namespace GISView.Wizard
{
    /// <summary>
    /// The pre-flight wizard in a window, with the snap interval the camera check fills in; the
    /// wizard's list of checked steps starts with it.
    /// </summary>
    public partial class WizardWindow : Window
    {
        public WizardWindow()
        {
            InitializeComponent();
            TaskWizard.ListCheckItem = TaskWizard.ListCheckItem ?? new List<string>();
        }
    }
}
