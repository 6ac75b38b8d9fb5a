/*
 * A one-way WPF converter that turns a StartPos value into a radio button's checked state, using
 * the binding parameter to say which preset the button stands for.
 */
using Component.Survey;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Planner
{
    internal class StartToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be an integer text; anything else makes int.Parse throw.
            int para = int.Parse(parameter.ToString());
            // For example, parameter "2" with value StartPos.B gives true, and a parameter of 5
            // gives false.
            switch (para)
            {
                case 1: return (StartPos)value == StartPos.A;
                case 2: return (StartPos)value == StartPos.B;
                case 3: return (StartPos)value == StartPos.C;
                case 4: return (StartPos)value == StartPos.D;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No value goes back to the source.
            return null;
        }
    }
}
