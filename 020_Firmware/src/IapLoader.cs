using System;
using System.IO;
using System.Linq;
using System.Text;
using Component.TPLinkNS;

namespace Firmware
{
    /// <summary>
    /// Sends a firmware payload to the flight controller's bootloader (in-application programming).
    /// The requests go as pass-through data to the autopilot (MESSAGE.DATA_AP) on Channel: a command
    /// byte and its arguments; the answer repeats the command and adds a status byte (0 done).
    /// Enter switches to the bootloader, Erase (size, uint32) clears that many bytes of flash, Write
    /// (offset, uint32, then up to ChunkSize bytes) programs them, and Verify (the payload's MD5
    /// text, FirmwareImage.FileMd5) is accepted when the flash holds the same. Each answer sends the
    /// next request, on the link's receive thread.
    /// </summary>
    public class IapLoader
    {
        public const byte Channel = 0x0F;
        public const int ChunkSize = 240;

        public enum Cmd : byte
        {
            Enter = 1,
            Erase = 2,
            Write = 3,
            Verify = 4
        }

        private readonly TPLink _mLink;
        private readonly BinaryReader _mImage;
        private Cmd _mPending;

        public IapLoader(TPLink link, BinaryReader image)
        {
            _mLink = link;
            _mImage = image;
        }

        public ActionState State { get; private set; } = ActionState.None;

        /// <summary>
        /// Payload bytes the bootloader has taken.
        /// </summary>
        public long Sent { get; private set; }

        /// <summary>
        /// Null while the update runs; true once the bootloader accepted the payload.
        /// </summary>
        public bool? Result { get; private set; }

        public void Start()
        {
            _mImage.BaseStream.Position = 0;
            _mLink.PacketReceived += OnPacket;
            State = ActionState.EnterMode;
            Send(Cmd.Enter, new byte[0]);
        }

        private void Send(Cmd cmd, byte[] args)
        {
            _mPending = cmd;
            var data = new[] { (byte)cmd }.Concat(args).ToArray();
            _mLink.SendDataAP(Channel, data, data.Length);
        }

        private void SendChunk()
        {
            var chunk = _mImage.ReadBytes(ChunkSize);
            if (chunk.Length > 0)
            {
                State = ActionState.Downloading;
                Send(Cmd.Write, BitConverter.GetBytes((uint)Sent).Concat(chunk).ToArray());
                return;
            }
            State = ActionState.Verify;
            _mImage.BaseStream.Position = 0;
            Send(Cmd.Verify, Encoding.ASCII.GetBytes(FirmwareImage.FileMd5(_mImage.BaseStream)));
        }

        /// <summary>
        /// A packet is the frame after its sync word: message, code, length, then the data.
        /// </summary>
        private void OnPacket(TPLink lnk, byte[] packet, int len)
        {
            if (len < 5 || packet[0] != (byte)MESSAGE.DATA_AP || packet[1] != Channel || packet[3] != (byte)_mPending) return;
            if (packet[4] != 0)
            {
                Finish(false);
                return;
            }
            switch (_mPending)
            {
                case Cmd.Enter:
                    State = ActionState.Initialized;
                    Send(Cmd.Erase, BitConverter.GetBytes((uint)_mImage.BaseStream.Length));
                    break;
                case Cmd.Erase:
                    State = ActionState.Erased;
                    SendChunk();
                    break;
                case Cmd.Write:
                    Sent = _mImage.BaseStream.Position;
                    SendChunk();
                    break;
                case Cmd.Verify:
                    Finish(true);
                    break;
            }
        }

        private void Finish(bool success)
        {
            _mLink.PacketReceived -= OnPacket;
            State = ActionState.None;
            Result = success;
        }
    }
}
