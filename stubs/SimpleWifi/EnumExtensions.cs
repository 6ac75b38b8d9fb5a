// Stand-in for SimpleWifi (EnumExtensions): readable text for an enum value.
using System;
using System.ComponentModel;
using System.Linq;

namespace SimpleWifi
{
    public static class EnumExtensions
    {
        /// <summary>The value's [Description] text, else its name.</summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return attribute?.Description ?? value.ToString();
        }
    }
}
