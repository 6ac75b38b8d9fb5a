/*
 * A fault-injection window whose buttons set the static fault flags and fault voltage on SimData.
 * The two GPS toggle buttons lock each other out: while one is checked the other is disabled, so
 * this form never sets both GPS faults at once.
 */
using System.Windows;

namespace HILSim
{
    /// <summary>
    /// FaultForm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FaultForm
    {
        public FaultForm()
        {
            InitializeComponent();
            // The voltage button's caption comes from the resources at construction.
            BtnSetVolt.Content = Properties.Resources.FAILURE;
        }

        /// <summary>
        /// A voltage (V) in the box makes the autopilot see that battery voltage; an empty or
        /// unreadable box takes the fault back.
        /// </summary>
        private void BtnSetVolt_OnClick(object sender, RoutedEventArgs e)
        {
            // TryParse uses the current culture and yields 0 on failure. For example, "11.1" sets
            // IsBatFail and FaultVolt to 11.1, while "abc" clears the flag and leaves FaultVolt at
            // 0.
            SimData.IsBatFail = float.TryParse(TextVolt.Text, out var volt);
            SimData.FaultVolt = volt;
        }

        private void BtnGpsFail_OnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate state is treated the same as
            // unchecked.
            if (BtnGpsFail.IsChecked == true)
            {
                // Disabling the other toggle is what keeps the GPS-fail and GPS-lost faults apart.
                BtnGpsLost.IsEnabled = false;
                BtnGpsFail.Content = Properties.Resources.RECOVER;
                SimData.IsGPSFail = true;
            }
            else
            {
                BtnGpsLost.IsEnabled = true;
                BtnGpsFail.Content = Properties.Resources.FAILURE;
                SimData.IsGPSFail = false;
            }
        }

        private void BtnGpsLost_OnClick(object sender, RoutedEventArgs e)
        {
            if (BtnGpsLost.IsChecked == true)
            {
                BtnGpsFail.IsEnabled = false;
                BtnGpsLost.Content = Properties.Resources.RECOVER;
                SimData.IsGPSLost = true;
            }
            else
            {
                BtnGpsFail.IsEnabled = true;
                BtnGpsLost.Content = Properties.Resources.FAILURE;
                SimData.IsGPSLost = false;
            }
        }
    }
}
