/*
 * Reads and writes the fields of MAVLink v2 frames in place in a byte array. Each helper takes the
 * array and the index of the frame's start marker, and works at fixed offsets from it: marker,
 * length, two flag bytes, sequence, system and component ids, and a three-byte message id, with
 * the payload at offset 10. The CRC follows the payload, and the optional 13-byte signature
 * follows the CRC. Header and payload must be written before SetCrc, because the CRC covers them.
 */
namespace CameraControl
{
    public static class PacketV2Helper
    {
        public class Signature : ISignature, ISerializable
        {
            
            private bool _isPresent;
            private int _byteSize;
            private byte _linkId;
            private ulong _timestamp;
            private ulong _sign;

            public bool IsPresent { get => _isPresent; set => _isPresent = value; }
            /// <summary>
            /// Stays 0 until Serialize or Deserialize runs, then holds 13.
            /// </summary>
            public int ByteSize { get => _byteSize; private set => _byteSize = value; }
            public byte LinkId { get => _linkId; set => _linkId = value; }
            public ulong Timestamp { get => _timestamp; set => _timestamp = value; }
            public ulong Sign { get => _sign; set => _sign = value; }

            public int Deserialize(byte[] buffer, int offset)
            {
                // link id, then 6-byte timestamp and 6-byte signature, both little endian
                this.LinkId = buffer[offset];
                this.Timestamp = Read48(buffer, offset + 1);
                this.Sign = Read48(buffer, offset + 7);
                // Only Deserialize sets this flag; Serialize leaves it as it is.
                this.IsPresent = true;
                this.ByteSize = SignatureByteSize;
                // Returns the number of bytes consumed, so the caller can advance its offset.
                return SignatureByteSize;
            }

            public int GetMaxByteSize()
            {
                return SignatureByteSize;
            }

            public int Serialize(byte[] buffer, int offset)
            {
                buffer[offset] = this.LinkId;
                // Only the low 48 bits of Timestamp and Sign are written, so a larger value does
                // not survive a round trip.
                for (var i = 0; i < 6; i++)
                {
                    buffer[offset + 1 + i] = (byte)(this.Timestamp >> (8 * i));
                    buffer[offset + 7 + i] = (byte)(this.Sign >> (8 * i));
                }
                this.ByteSize = SignatureByteSize;
                return SignatureByteSize;
            }

            private static ulong Read48(byte[] buffer, int offset)
            {
                ulong value = 0;
                // Walks from the highest byte down, so buffer[offset] ends up least significant;
                // bytes 01 02 00 00 00 00 give 0x0201.
                for (var i = 5; i >= 0; i--)
                {
                    value = (value << 8) | buffer[offset + i];
                }
                return value;
            }

        }
        
        public const byte MagicMarkerV2     = 0xFD;
        /// <summary>
        /// 12 bytes of header and CRC, at most 255 payload bytes and a 13-byte signature: 12 + 255
        /// + 13 = 280.
        /// </summary>
        public const int  PacketV2MaxSize = 280;
        /// <summary>
        /// Ten header bytes plus the two CRC bytes.
        /// </summary>
        public const int PacketV2FrameSize = 12;
        public const int PaylodStartIndexInFrame = 10;
        public const int SignatureByteSize = 13;

        /// <summary>
        /// Shared by all callers; the byte cast keeps only the low 8 bits, so the first value is 1
        /// and the sequence wraps from 255 to 0.
        /// </summary>
        private static int sequence;

        /// <summary>
        /// One sequence for every frame this program sends, so the receiver can count lost frames.
        /// </summary>
        public static byte NextSequence() => (byte)System.Threading.Interlocked.Increment(ref sequence);
        /// <summary>
        /// Stores the id as three little-endian bytes; bits above 24 are dropped, so 0x01000005 is
        /// stored as 5.
        /// </summary>
        public static void SetMessageId(byte[] buffer, int frameStartIndex, int messageId)
        {
            buffer[frameStartIndex + 7] = (byte)messageId;
            buffer[frameStartIndex + 8] = (byte)(messageId >> 8);
            buffer[frameStartIndex + 9] = (byte)(messageId >> 16);
        }
        public static int GetMessageId(byte[] buffer, int frameStartIndex) {return buffer[frameStartIndex + 7] | (buffer[frameStartIndex + 8] << 8) | (buffer[frameStartIndex + 9] << 16);}

        /// <summary>
        /// Bit 0 of the incompatibility flags marks a signed frame.
        /// </summary>
        public static bool CheckSignaturePresent(byte[] buffer, int inx) { return (GetIncompatFlags(buffer, inx) & 0x01) != 0; }
       

        public static void SetStx(byte[] buffer, int inx) {buffer[inx] = MagicMarkerV2;}

        public static bool CheckStx(byte[] buffer, int inx) {return buffer[inx] == MagicMarkerV2;}


        /// <summary>
        /// Unlike CheckStx, this returns false instead of throwing when inx lies outside the array.
        /// </summary>
        public static bool VerifyStx(byte[] buffer, int inx) {return inx >= 0 && inx < buffer.Length && CheckStx(buffer, inx);}

        public static byte GetPayloadSize(byte[] buffer, int inx) {return buffer[inx + 1];}

        public static void SetPayloadSize(byte[] buffer, int inx, byte size) {buffer[inx + 1] = size;}

        public static byte GetIncompatFlags(byte[] buffer, int inx) {return buffer[inx + 2];}

        public static void SetIncompatFlags(byte[] buffer, int inx, byte value) {buffer[inx + 2] = value;}

        public static byte GetCompatFlags(byte[] buffer, int inx) {return buffer[inx + 3];}

        public static void SetCompatFlags(byte[] buffer, int inx, byte value) {buffer[inx + 3] = value;}

        public static byte GetSequence(byte[] buffer, int inx) {return buffer[inx + 4];}

        public static void SetSequence(byte[] buffer, int inx, byte value) {buffer[inx + 4] = value;}

        public static byte GetSystemId(byte[] buffer, int inx) {return buffer[inx + 5];}

        public static void SetSystemId(byte[] buffer, int inx, byte value) {buffer[inx + 5] = value;}

        public static byte GetComponenId(byte[] buffer, int inx) {return buffer[inx + 6];}

        public static void SetComponenId(byte[] buffer, int inx, byte value) {buffer[inx + 6] = value;}

        public static bool VerifyCrc(byte[] buffer, int inx, byte crcEtra)
        {
            // The stored CRC is little-endian and sits right after the payload; a 4-byte payload
            // at inx 0 puts it at indices 14 and 15.
            var crcIndex = inx + PaylodStartIndexInFrame + GetPayloadSize(buffer, inx);
            return CalcCrc(buffer, inx, crcEtra, GetPayloadSize(buffer, inx)) == (buffer[crcIndex] | (buffer[crcIndex + 1] << 8));
        }

        /// <summary>
        /// Covers the header after the start marker and the payload, then the CRC extra.
        /// </summary>
        private static ushort    CalcCrc(byte[] buffer, int inx, byte crcEtra,  byte payloadSize)
        {
            // Covers 9 header bytes plus the payload, starting at inx + 1, so neither the marker
            // nor the signature is included; a 4-byte payload gives bytes 1 through 13.
            var crc = X25Crc.Accumulate(buffer, X25Crc.CrcSeed, inx + 1, PaylodStartIndexInFrame - 1 + payloadSize);
            return X25Crc.Accumulate(crcEtra, crc);
        }

        /// <summary>
        /// The signature, when present, follows the two CRC bytes.
        /// </summary>
        public static int GetSignatureStartIndex(byte[] buffer, int inx) {return inx + PacketV2FrameSize + GetPayloadSize(buffer, inx);}

        /// <summary>
        /// Changing any header or payload byte after this call makes VerifyCrc fail, so this must
        /// be the last write before the signature.
        /// </summary>
        public static void SetCrc(byte[] buffer, int inx, byte crcEtra)
        {
            var crc = CalcCrc(buffer, inx, crcEtra, GetPayloadSize(buffer, inx));
            var crcIndex = inx + PaylodStartIndexInFrame + GetPayloadSize(buffer, inx);
            buffer[crcIndex] = (byte)crc;
            buffer[crcIndex + 1] = (byte)(crc >> 8);
        }

        /// <summary>
        /// Always reads a frame that starts at index 0 and returns a new array sized by its length
        /// byte; a length of 0 gives an empty array.
        /// </summary>
        public static byte[] GetPaylod(byte[] buffer)
        {
            var payload = new byte[GetPayloadSize(buffer, 0)];
            System.Array.Copy(buffer, PaylodStartIndexInFrame, payload, 0, payload.Length);
            return payload;
        }
        public static class X25Crc
        {
            public const ushort CrcSeed = ushort.MaxValue;
            
            public static ushort Accumulate(string s, ushort crc)
            {
                // Each char is cast to byte, so only its low 8 bits enter the CRC.
                foreach (var c in s)
                {
                    crc = Accumulate((byte)c, crc);
                }
                return crc;
            }
            public static ushort Accumulate(byte[] bytes, ushort crc, int start, int cnt)
            {
                // Processes cnt bytes from start; a cnt of 0 returns crc unchanged.
                for (var i = start; i < start + cnt; i++)
                {
                    crc = Accumulate(bytes[i], crc);
                }
                return crc;
            }

            /// <summary>
            /// CRC-16/MCRF4XX step (polynomial 0x1021 reflected), as MAVLink uses it.
            /// </summary>
            public static ushort Accumulate(byte b, ushort crc)
            {
                var tmp = (byte)(b ^ (byte)crc);
                tmp ^= (byte)(tmp << 4);
                return (ushort)((crc >> 8) ^ (tmp << 8) ^ (tmp << 3) ^ (tmp >> 4));
            }
        }

    }
}
