using System;
using System.Globalization;
using Component.GIS;

namespace Planner
{
    /// <summary>
    /// What TurboGCS hands the planner when it starts it: "lat;lng;project;survey" (the aircraft's
    /// position, the open project and the survey job). Unquoted, a name with spaces arrives split
    /// over several arguments, so they are joined again before the fields are read.
    /// </summary>
    public class StartArgs
    {
        public static StartArgs Current { get; set; } = new StartArgs();

        /// <summary>
        /// The aircraft's position, or null when the host had none (";;project;survey").
        /// </summary>
        public AbsPos Pos { get; private set; }

        public string Project { get; private set; } = "";

        public string Survey { get; private set; } = "";

        public static StartArgs Parse(string[] args)
        {
            var parts = string.Join(" ", args ?? new string[0]).Split(';');
            var result = new StartArgs();
            if (parts.Length >= 2 && TryNumber(parts[0], out var lat) && TryNumber(parts[1], out var lng))
                result.Pos = new AbsPos(lng, lat);
            if (parts.Length >= 3)
                result.Project = parts[2].Trim();
            if (parts.Length >= 4)
                result.Survey = string.Join(";", parts, 3, parts.Length - 3).Trim();
            return result;
        }

        /// <summary>
        /// The host writes the numbers in its own culture; the invariant form is taken as well.
        /// </summary>
        private static bool TryNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ||
                   double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
