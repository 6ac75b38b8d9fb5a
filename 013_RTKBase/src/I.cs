namespace RTKBase
{
    /// <summary>Numbers from the window's text values.</summary>
    public static class I
    {
        /// <summary>The value's text as an integer, 0 when it is none.</summary>
        public static int Str(object value)
        {
            return Str(value, 0);
        }

        /// <summary>The value's text as an integer, def when it is none.</summary>
        public static int Str(object value, int def)
        {
            return int.TryParse(value?.ToString(), out var number) ? number : def;
        }
    }
}
