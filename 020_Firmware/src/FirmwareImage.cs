using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using Component.Share;

namespace Firmware
{
    /// <summary>
    /// The firmware image file: its 512-byte header is stripped, and the payload goes to the
    /// bootloader. Also the controller's settings as read back.
    /// </summary>
    public static class FirmwareImage
    {
        /// <summary>
        /// A read-back of the settings (8-byte records, then their CRC16) is intact when the CRC16
        /// over all of it is 0; then its records, less the CRC, are what a .lbin file holds, else null.
        /// </summary>
        public static byte[] SettingRecords(byte[] readBack) =>
            readBack.Length >= 2 && CRC16.Calc(readBack, 0, readBack.Length) == 0 ? readBack.Take(readBack.Length - 2).ToArray() : null;

        public static string FileMd5(Stream stream)
        {
            var md5Str = "";
            try
            {
                // Read in 128 KiB chunks.
                int bufferSize = 131072;
                var buffer = new byte[bufferSize];

                var md5 = new MD5CryptoServiceProvider();

                int readLength = 0;

                while ((readLength = stream.Read(buffer, 0, bufferSize)) > 0)
                {
                    // Chunks are fed in file order, and the output buffer may be the input buffer
                    // itself.
                    md5.TransformBlock(buffer, 0, readLength, buffer, 0);
                }

                // An empty final block completes the hash so that Hash can be read.
                md5.TransformFinalBlock(buffer, 0, 0);

                // Any read or hash error is swallowed and leaves the result empty.
                md5Str = BitConverter.ToString(md5.Hash);

                Thread.Sleep(200);
            }
            catch (Exception)
            {
            }

            return md5Str;
        }

        /// <summary>
        /// Writes the payload to &lt;name&gt;_encrypted.bin beside the image, which is kept, and
        /// returns that file's path; "" when the image can't be read.
        /// </summary>
        public static string DecodeImage(string filePath)
        {
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open);
                BinaryReader reader = new BinaryReader(fs);
                // The payload is the file length rounded down to an even count, minus the 512-byte
                // header. For a 10,001-byte file that is 10,000 - 512 = 9,488 bytes. A file
                // shorter than 512 bytes gives a negative size, the allocation throws, and the
                // method returns "".
                Byte[] payload = new Byte[Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Length % 2L) - 512];
                // Skip the 512-byte header so the payload starts at the first byte after it.
                reader.BaseStream.Seek(512L, SeekOrigin.Begin);
                int size = Convert.ToInt32(reader.BaseStream.Length - reader.BaseStream.Length % 2L) - 512;
                for (uint i = 0; i < size; i++)
                { payload[i] = reader.ReadByte(); }
                // The payload file takes the image's name without its extension, in its folder.
                string name = Path.GetFileNameWithoutExtension(filePath);
                string folder = Path.GetDirectoryName(filePath);
                fs.Close();
                fs = new FileStream(Path.Combine(folder, name + "_encrypted.bin"), FileMode.Create);

                BinaryWriter writer = new BinaryWriter(fs);
                writer.Write(payload);  //写入这些字节
                fs.Close();
                fs.Dispose();
                writer.Dispose();
                return Path.Combine(folder, name + "_encrypted.bin");

            }
            catch (System.Exception)
            {
                return "";
            }

        }
    }
}
