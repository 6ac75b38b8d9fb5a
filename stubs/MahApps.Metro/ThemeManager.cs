// Stand-in for MahApps.Metro (MahApps.Metro.ThemeManager): registers accent and theme resource
// addresses by name. The stand-in applies no theme, so the dictionaries are not loaded.
using System;
using System.Collections.Generic;

namespace MahApps.Metro
{
    public static class ThemeManager
    {
        private static readonly Dictionary<string, Uri> Accents = new Dictionary<string, Uri>();
        private static readonly Dictionary<string, Uri> AppThemes = new Dictionary<string, Uri>();

        /// <summary>False when an accent of that name is already registered.</summary>
        public static bool AddAccent(string name, Uri resourceAddress)
        {
            if (Accents.ContainsKey(name)) return false;
            Accents.Add(name, resourceAddress);
            return true;
        }

        /// <summary>False when a theme of that name is already registered.</summary>
        public static bool AddAppTheme(string name, Uri resourceAddress)
        {
            if (AppThemes.ContainsKey(name)) return false;
            AppThemes.Add(name, resourceAddress);
            return true;
        }
    }
}
