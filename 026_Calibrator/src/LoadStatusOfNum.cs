using System;
using System.Windows.Controls;
using HostShare.UAV.Usr;
using MahApps.Metro.Controls;

namespace Calibrator
{
    /// <summary>
    /// Shows the value named by the key's type: the configuration's entry, or the view's property.
    /// A missing entry leaves the box as it was.
    /// </summary>
    internal static class LoadStatusOfNum
    {
        public static void Execute(NumericUpDown num, object status)
        {
            var value = ConfigPath.Config.Value(status.GetType().Name);
            if (value != null) num.Value = value;
        }

        public static void Execute(NumericUpDown num, UserControl ctr, object status) =>
            num.Value = Convert.ToDouble(GetControlProperty.Execute(status.GetType().Name, ctr));
    }
}
