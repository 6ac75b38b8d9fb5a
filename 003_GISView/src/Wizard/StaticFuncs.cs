using System.Collections.Generic;

namespace GISView.Wizard
{
    /// <summary>
    /// Texts kept by the name of the box they were typed in, for the next time the box is filled.
    /// </summary>
    public static class StaticFuncs
    {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        public static string Text(string name) => Texts.TryGetValue(name, out var text) ? text : string.Empty;

        public static void SetText(string name, string text) => Texts[name] = text;
    }
}
