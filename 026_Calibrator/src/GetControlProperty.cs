using System.Windows.Controls;

namespace Calibrator
{
    /// <summary>
    /// Reads a value of a control: a value taken on the control's own thread (through its
    /// dispatcher when asked and needed), or a public property of a view by name.
    /// </summary>
    internal static class GetControlProperty
    {
        public static object Execute(Control ctl, object value, bool useInvoke = true) =>
            !useInvoke || ctl.Dispatcher.CheckAccess() ? value : ctl.Dispatcher.Invoke(() => value);

        public static object Execute(string propertyName, UserControl ctr) =>
            ctr?.GetType().GetProperty(propertyName)?.GetValue(ctr);
    }
}
