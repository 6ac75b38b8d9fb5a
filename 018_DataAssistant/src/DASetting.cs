/*
 * Keeps the application settings in static properties and persists them as Setting.xml in the
 * WinForms user application-data folder. Load sets SavePath and then either applies defaults or
 * reads the child elements of the DASetting root. Save writes a new document holding only
 * LastFilePath. Save depends on SavePath, which is set only by Load, so Load must run first.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DataAssistant
{
    internal static class DASetting
    {
        internal static string SavePath { get; set; }

        internal static string LastFilePath { get; set; }

        internal static void Load()
        {
            SavePath = Application.UserAppDataPath;
            // 从XML配置文件的DASetting节对应的XmlNode读取各个设定项
            if (!File.Exists(Path.Combine(SavePath, "Setting.xml")))
            {
                SetDefault();
            }
            else
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(SavePath, "Setting.xml"));
                // The XPath is evaluated from the document node, so it matches only a root element
                // named DASetting; otherwise the thrown XmlException reaches the catch in
                // App_OnStartup.
                var list = doc.SelectSingleNode("DASetting");
                if (list == null)
                {
                    throw new XmlException("节点配置未找到");
                }
                for (int i = 0; i < list.ChildNodes.Count; i++)
                {
                    XmlNode node = list.ChildNodes[i];
                    // Unknown child elements are ignored, and if LastFilePath appears twice the
                    // later value wins.
                    switch (node.Name)
                    {
                        case "LastFilePath":
                            LastFilePath = node.InnerText;
                            break;
                    }
                }
            }
        }

        private static void SetDefault()
        {
            LastFilePath = "";
        }

        internal static void Save()
        {
            // The file is rebuilt from scratch, so any elements that Load ignored are dropped on
            // save.
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateElement("DASetting");
            doc.AppendChild(root);

            // LastFilePath
            XmlNode fileNode = doc.CreateElement("LastFilePath");
            fileNode.AppendChild(doc.CreateTextNode(LastFilePath));
            root.AppendChild(fileNode);

            doc.Save(Path.Combine(SavePath, "Setting.xml"));
        }
    }
}
