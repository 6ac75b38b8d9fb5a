/*
 * Keeps named text tables read from XML, plus one selected table that the rest of the component
 * reads as Current. LoadXmlDefinition must run before SelectLanguage can find a name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Component.Share.Language
{
    /// <summary>
    /// 多语言服务：读入语言定义文件（Languages\Language.xml），选定当前语言
    /// 文件格式：&lt;Languages&gt;&lt;Language Name="Chinese"&gt;&lt;Text Key="..."&gt;文本&lt;/Text&gt;...
    /// </summary>
    public static class LanguageService
    {
        /// <summary>
        /// Maps each language name to its key-to-text table. Loading a language with the same name
        /// again replaces its whole table.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> _mLanguages =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// 当前语言的文本表，未选定语言时为空表
        /// </summary>
        internal static Dictionary<string, string> Current { get; private set; } = new Dictionary<string, string>();

        public static void LoadXmlDefinition(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            // Only Language elements directly under the root are read, and only their direct Text
            // children.
            foreach (XmlElement lang in doc.DocumentElement.SelectNodes("Language"))
            {
                var texts = new Dictionary<string, string>();
                // A repeated Key keeps its last text.
                foreach (XmlElement text in lang.SelectNodes("Text"))
                    texts[text.GetAttribute("Key")] = text.InnerText;
                _mLanguages[lang.GetAttribute("Name")] = texts;
            }
        }

        public static void SelectLanguage(string name)
        {
            // An unknown name throws and leaves Current unchanged.
            if (!_mLanguages.TryGetValue(name, out var texts))
                throw new ArgumentException("语言未定义：" + name, nameof(name));
            // Current refers to the stored table itself, so a later load under the same name does
            // not change Current.
            Current = texts;
        }
    }
}
