using Component.Share.Language;

namespace HostShare
{
    /// <summary>
    /// Texts of the parts in the current language (TR): _ takes the text itself as its key;
    /// GetResStr takes a resource key ("@" in front is dropped) and one of its two forms.
    /// </summary>
    public static class T
    {
        public static string _(string text) => TR.Str(text);

        public static string GetResStr(string key, bool second) => TR.Str(key.TrimStart('@') + (second ? ".True" : ".False"));
    }
}
