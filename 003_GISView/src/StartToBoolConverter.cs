/*
 * Implements the WPF IValueConverter interface, and both Convert and ConvertBack return null
 * whatever value, target type, parameter or culture they receive.
 */
using System;
using System.Windows.Data;

namespace GISView
{
    public class StartToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
