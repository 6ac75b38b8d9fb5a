using System.Windows;

namespace RTKBase
{
    public static class ModuleRes
    {
        /// <summary>Tells that the radio did not take the data.</summary>
        public static void ShowFailure()
        {
            MessageBox.Show(Strings.radioStartupFailed1);
        }
    }
}
