using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Component.GD32;

namespace Component.UObj
{
    /// <summary>
    /// The part of the admin that the parameter editor uses: the settings of a file as its
    /// objects (UObjSetting), laid out in chunks to write them to the board.
    /// </summary>
    public partial class UObjAdmin
    {
        /// <summary>
        /// Bytes of each chunk of Data, in order (see Setization).
        /// </summary>
        public List<int> ChunkSize { get; private set; }

        /// <summary>
        /// Where each chunk starts in Data.
        /// </summary>
        public List<int> Offset { get; private set; }

        /// <summary>
        /// The records of the settings one after another.
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Makes the file's settings the admin's objects: a .lbin holds their records, any other
        /// file (.def) a setting a line, its id and value (decimal, or hex after 0x) apart by
        /// blanks, '=' or ','.
        /// </summary>
        public void GetUObjList(string fileName)
        {
            var settings = new List<UObjBase>();
            if (Path.GetExtension(fileName).ToLower() == ".lbin")
                using (var stream = File.OpenRead(fileName))
                    while (stream.Position < stream.Length)
                        settings.Add(new UObjSetting(stream));
            else
                foreach (var line in File.ReadAllLines(fileName).Where(l => l.Trim() != ""))
                {
                    var parts = line.Split(new[] { ' ', '\t', '=', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    settings.Add(new UObjSetting(Number(parts[0]), Number(parts[1])));
                }

            lock (this)
            {
                ObjList.Clear();
                ObjList.AddRange(settings);
            }
        }

        private static uint Number(string text) =>
            text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToUInt32(text.Substring(2), 16) : Convert.ToUInt32(text);

        /// <summary>
        /// Lays the settings out to be written: Data holds their records in order, and each setting
        /// starts a chunk of at most chunkSize bytes (so a chunk's index is its setting's).
        /// </summary>
        public void Setization(int chunkSize)
        {
            var data = new List<byte>();
            ChunkSize = new List<int>();
            Offset = new List<int>();
            foreach (var setting in Objs.Cast<UObjSetting>())
            {
                var bytes = setting.GetBytes();
                for (var i = 0; i < bytes.Length; i += chunkSize)
                {
                    Offset.Add(data.Count + i);
                    ChunkSize.Add(Math.Min(chunkSize, bytes.Length - i));
                }
                data.AddRange(bytes);
            }
            Data = data.ToArray();
        }
    }
}
