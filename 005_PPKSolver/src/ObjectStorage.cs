using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace PPKSolver
{
    /// <summary>
    /// The open project's objects by key, each kept as its DataContract XML. Every Store writes the
    /// project file again, so the file always holds what was stored last.
    /// </summary>
    public static class ObjectStorage
    {
        private static readonly Dictionary<string, string> _mItems = new Dictionary<string, string>();

        /// <summary>The project file; null while no project is open (objects are then kept in memory only).</summary>
        public static string FilePath { get; private set; }

        /// <summary>Opens the project file, or starts an empty project there when the file does not exist.</summary>
        public static void Open(string filePath)
        {
            _mItems.Clear();
            FilePath = filePath;
            if (!File.Exists(filePath))
                return;
            using (var reader = XmlReader.Create(filePath))
                foreach (var item in (Dictionary<string, string>)new DataContractSerializer(typeof(Dictionary<string, string>)).ReadObject(reader))
                    _mItems[item.Key] = item.Value;
        }

        public static void Store(string key, object value)
        {
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text))
                    new DataContractSerializer(value.GetType()).WriteObject(writer, value);
                _mItems[key] = text.ToString();
            }
            if (FilePath == null)
                return;
            using (var writer = XmlWriter.Create(FilePath, new XmlWriterSettings { Indent = true }))
                new DataContractSerializer(typeof(Dictionary<string, string>)).WriteObject(writer, _mItems);
        }

        /// <summary>The object stored under the key, or default(T) when there is none.</summary>
        public static T Restore<T>(string key)
        {
            if (!_mItems.TryGetValue(key, out var xml))
                return default;
            using (var reader = XmlReader.Create(new StringReader(xml)))
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
        }

        /// <summary>The number stored under the key, 0 when there is none.</summary>
        public static long GetInt64(string key)
        {
            return Restore<long>(key);
        }
    }
}
