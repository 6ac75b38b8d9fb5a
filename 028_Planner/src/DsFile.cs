using System;
using System.IO;
using Component.Share.Language;

namespace Planner
{
    /// <summary>
    /// The planner's own files: the language strings (as the host loads them) and the id of this
    /// user, made once and kept in UserGuid.dat beside the program.
    /// </summary>
    public static class DsFile
    {
        public static string UserGuidFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserGuid.dat");

        private static string _mUserGuid;

        public static string UserGuid
        {
            get
            {
                if (_mUserGuid == null)
                    _mUserGuid = File.Exists(UserGuidFile) && Guid.TryParse(File.ReadAllText(UserGuidFile).Trim(), out var id)
                        ? id.ToString()
                        : Guid.NewGuid().ToString();
                return _mUserGuid;
            }
        }

        /// <summary>
        /// Reads Languages/Language.xml beside the program and picks English for "en", else
        /// Chinese; without the file, or that language, the texts stay their keys.
        /// </summary>
        public static void InitStrings()
        {
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", "Language.xml");
            if (!File.Exists(file))
                return;
            LanguageService.LoadXmlDefinition(file);
            try
            {
                LanguageService.SelectLanguage(cfg.LangCode == "en" ? "English" : "Chinese");
            }
            catch (ArgumentException)
            {
            }
        }

        public static void WriteUserGuid()
        {
            File.WriteAllText(UserGuidFile, UserGuid);
        }
    }
}
