namespace CameraControl
{
    public static class PacketV2Helper
    {
        /// <summary>
        /// Optional block that follows the checksum; IsPresent tells whether a frame carries one,
        /// and ByteSize can be changed only inside this class.
        /// </summary>
        public class Signature : ISignature, ISerializable
        {
            
            private bool _isPresent;
            private int _byteSize;
            private byte _linkId;
            private ulong _timestamp;
            private ulong _sign;

            public bool IsPresent { get => _isPresent; set => _isPresent = value; }
            public int ByteSize { get => _byteSize; private set => _byteSize = value; }
            public byte LinkId { get => _linkId; set => _linkId = value; }
            public ulong Timestamp { get => _timestamp; set => _timestamp = value; }
            public ulong Sign { get => _sign; set => _sign = value; }

            public int Deserialize(byte[] buffer, int offset)
            {
                
                return 0;
            }

            public int GetMaxByteSize()
            {
                
                return 0;
            }

            public int Serialize(byte[] buffer, int offset)
            {
                
                return 0;
            }

        }
        
        public const byte MagicMarkerV2     = 0xFD;
        public const int  PacketV2MaxSize = 279;
        public const int PacketV2FrameSize = 13;
        /// <summary>
        /// Offsets are counted from the frame's first byte, so the header fields take frame
        /// positions 0 to 9 and the payload begins right after them.
        /// </summary>
        public const int PaylodStartIndexInFrame = 10;
        public const int SignatureByteSize = 13;
        /// <summary>
        /// Every accessor takes the index of the frame's first byte, so a frame may sit anywhere
        /// inside a larger receive buffer.
        /// </summary>
        public static void SetMessageId(byte[] buffer, int frameStartIndex, int messageId) {}
        public static int GetMessageId(byte[] buffer, int frameStartIndex) {return 0;}

        public static bool CheckSignaturePresent(byte[] buffer, int inx) { return true; }
       

        public static void SetStx(byte[] buffer, int inx) {}

        public static bool CheckStx(byte[] buffer, int inx) {return true;}


        public static bool VerifyStx(byte[] buffer, int inx) {return true;}

        public static byte GetPayloadSize(byte[] buffer, int inx) {return 0;}

        public static void SetPayloadSize(byte[] buffer, int inx, byte size) {}

        public static byte GetIncompatFlags(byte[] buffer, int inx) {return 0;}

        public static void SetIncompatFlags(byte[] buffer, int inx, byte value) {}

        public static byte GetCompatFlags(byte[] buffer, int inx) {return 0;}

        public static void SetCompatFlags(byte[] buffer, int inx, byte value) {}

        public static byte GetSequence(byte[] buffer, int inx) {return 0;}

        public static void SetSequence(byte[] buffer, int inx, byte value) {}

        public static byte GetSystemId(byte[] buffer, int inx) {return 0;}

        public static void SetSystemId(byte[] buffer, int inx, byte value) {}

        public static byte GetComponenId(byte[] buffer, int inx) {return 0;}

        public static void SetComponenId(byte[] buffer, int inx, byte value) {}

        /// <summary>
        /// crcEtra is a per-message byte mixed into the checksum, so it must equal the one passed
        /// to SetCrc when the frame was built.
        /// </summary>
        public static bool VerifyCrc(byte[] buffer, int inx, byte crcEtra) {return true;}

        private static ushort    CalcCrc(byte[] buffer, int inx, byte crcEtra,  byte payloadSize){ return 0; }

        public static int GetSignatureStartIndex(byte[] buffer, int inx) {return 0;}

        public static void SetCrc(byte[] buffer, int inx, byte crcEtra) {}

        public static byte[] GetPaylod(byte[] buffer) {return null;}
        public static class X25Crc
        {
            /// <summary>
            /// Start every new checksum from this seed; each Accumulate returns the running value
            /// to pass into the next call.
            /// </summary>
            public const ushort CrcSeed = ushort.MaxValue;
            
            public static ushort Accumulate(string s, ushort crc) {return 0;}
            public static ushort Accumulate(byte[] bytes, ushort crc, int start, int cnt) {return 0;}

            public static ushort Accumulate(byte b, ushort crc) {return 0;}
        }

    }
}
