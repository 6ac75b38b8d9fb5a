using System.Linq;
using System.Windows.Controls;
using HostShare.UAV.Usr;

namespace Calibrator
{
    /// <summary>
    /// Fills a list with the battery channel numbers (BatteryNo) of the configured board line and
    /// selects the first; false when there are none.
    /// </summary>
    internal static class LoadStatusOfCbo
    {
        public static bool Execute(ComboBox cbo, object status)
        {
            cbo.ItemsSource = Enumerable.Range(0, ConfigPath.Config.Product == ProductType.Aln ? 16 : 12).ToList();
            cbo.SelectedIndex = 0;
            return cbo.Items.Count > 0;
        }
    }
}
