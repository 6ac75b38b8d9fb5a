using System.IO;
using System.Xml.Serialization;

namespace HostShare.Other
{
    public static class XmlExtension
    {
        /// <summary>
        /// The object the XML file at path holds, as XmlSerializer writes it.
        /// </summary>
        public static T ReadXml<T>(this string path)
        {
            using (var stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
