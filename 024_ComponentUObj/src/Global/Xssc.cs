using System;
using System.IO;
using System.Xml;

namespace Global
{
    /// <summary>
    /// Paths and nodes of the XML configuration files.
    /// </summary>
    public static class Xssc
    {
        /// <summary>
        /// The element at the slash-separated path below the document, or null.
        /// </summary>
        public static XmlElement GetXmlAttr(XmlDocument doc, string path)
        {
            return doc.SelectSingleNode(path) as XmlElement;
        }

        /// <summary>
        /// A relative file name is taken from the program's folder.
        /// </summary>
        public static string GetCfgPath(string fileName)
        {
            return Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }
    }
}
