// Stand-in for the Thumbnail photo decoder library (TbDecoder): decodes a photo file with GDI+
// and runs the options of a codec pipeline on it. "-rr" turns it by 180 degrees, "-rm N" by N
// quarter turns, "-hm 1" mirrors it left to right; the other options of the library ("-ps",
// "-p", "-b", "-k", "-d" and their values) change nothing here. A decoder acts as the image.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;

namespace Thumbnail
{
    public class TbDecoder : IDisposable
    {
        private static readonly ConcurrentDictionary<string, TbDecoder> Decoders = new ConcurrentDictionary<string, TbDecoder>();

        private readonly Bitmap _mImage;

        private TbDecoder(Bitmap image)
        {
            _mImage = image;
        }

        /// <summary>
        /// Off: the library's native pipeline is not used; decoding goes through GDI+ either way.
        /// </summary>
        public static bool SetPipeLine { get; set; } = true;

        /// <summary>
        /// The error of the last failed pipeline on this decoder's file.
        /// </summary>
        public string _Exception { get; private set; }

        public int Width => _mImage.Width;

        public int Height => _mImage.Height;

        public static implicit operator Image(TbDecoder decoder) => decoder._mImage;

        /// <summary>
        /// A decoder of the file, kept in table under the file name; null when it can't be decoded.
        /// </summary>
        public static TbDecoder CreateDecoder(string file, Hashtable table)
        {
            TbDecoder decoder = Decode(file);
            if (decoder == null) return null;
            table[file] = decoder;
            Decoders[file] = decoder;
            return decoder;
        }

        /// <summary>
        /// The photo after the pipeline's options; null when the file can't be decoded.
        /// </summary>
        public static TbDecoder RunCodecPipeline(string file, string options)
        {
            TbDecoder decoder = Decode(file);
            if (decoder == null) return null;
            string[] args = (options ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < args.Length; i++)
            {
                int value = i + 1 < args.Length && int.TryParse(args[i + 1], out int v) ? v : 0;
                if (args[i] == "-rr") decoder._mImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                else if (args[i] == "-rm")
                    for (int q = 0; q < ((value % 4) + 4) % 4; q++) decoder._mImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                else if (args[i] == "-hm" && value == 1) decoder._mImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            return decoder;
        }

        private static TbDecoder Decode(string file)
        {
            try
            {
                // Copied out of the stream, so the file is not held open.
                using (var stream = File.OpenRead(file))
                using (var image = Image.FromStream(stream))
                    return new TbDecoder(new Bitmap(image));
            }
            catch (Exception ex) when (ex is IOException || ex is ArgumentException || ex is UnauthorizedAccessException || ex is OutOfMemoryException)
            {
                if (file != null && Decoders.TryGetValue(file, out TbDecoder known)) known._Exception = ex.Message;
                return null;
            }
        }

        public void Dispose()
        {
            _mImage.Dispose();
        }
    }
}
