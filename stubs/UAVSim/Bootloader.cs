// Stand-in for the flight controller's bootloader (in-application programming), which cannot be
// had here. Its requests come as pass-through data (DATA_AP) on channel 0x0F: a command byte and
// its arguments in, the command and a status (0 done, 0x10 refused) out. Enter switches to it,
// Erase (size, uint32, up to its 1 MiB of flash) clears that much flash to 0xFF, Write (offset, uint32, then bytes)
// programs inside the erased size, and Verify (MD5 text as BitConverter.ToString gives it) is
// accepted when the flash has that MD5; the controller then runs the new firmware.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UAVSim
{
    public class Bootloader
    {
        public const byte Channel = 0x0F;

        private const byte Enter = 1, Erase = 2, Write = 3, Verify = 4, Ok = 0, Fail = 0x10;

        public const int Capacity = 1 << 20;

        public bool InIap { get; private set; }

        /// <summary>The firmware in flash; replaced by an erase.</summary>
        public byte[] Flash { get; private set; } = new byte[0];

        /// <summary>Firmware images verified so far.</summary>
        public int Updates { get; private set; }

        public byte[] Answer(byte[] request)
        {
            var cmd = request[0];
            return new[] { cmd, Handle(cmd, new BinaryReader(new MemoryStream(request, 1, request.Length - 1)), request.Length - 1) ? Ok : Fail };
        }

        private bool Handle(byte cmd, BinaryReader args, int size)
        {
            switch (cmd)
            {
                case Enter:
                    return InIap = true;
                case Erase when InIap && size == 4:
                    var length = args.ReadUInt32();
                    if (length > Capacity) return false;
                    Flash = new byte[length];
                    for (var i = 0; i < Flash.Length; i++) Flash[i] = 0xFF;
                    return true;
                case Write when InIap && size > 4:
                    var offset = args.ReadUInt32();
                    var bytes = args.ReadBytes(size - 4);
                    if (offset + bytes.Length > Flash.Length) return false;
                    Buffer.BlockCopy(bytes, 0, Flash, (int)offset, bytes.Length);
                    return true;
                case Verify when InIap:
                    using (var md5 = MD5.Create())
                        if (BitConverter.ToString(md5.ComputeHash(Flash)) != Encoding.ASCII.GetString(args.ReadBytes(size)))
                            return false;
                    InIap = false;
                    Updates++;
                    return true;
                default:
                    return false;
            }
        }
    }
}
