namespace CameraControl
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Payload holding a boot-time stamp, eighteen raw channel values, a channel count and a signal
    /// strength reading. Its backing fields total 42 bytes: 4 for the uint, 18 × 2 for the
    /// channels, and 1 each for the count and the signal strength.
    /// </summary>
    public class RcChannelsPayload : IPayload
    {
        /// <summary>
        /// As a uint, this wraps to 0 after 4,294,967,296 counts. At one count per millisecond,
        /// that is about 49.7 days.
        /// </summary>
        private uint timeBootMs;

        /// <summary>
        /// Each raw channel is a ushort, so its value runs from 0 to 65535.
        /// </summary>
        private ushort chan1Raw;

        private ushort chan2Raw;

        private ushort chan3Raw;

        private ushort chan4Raw;

        private ushort chan5Raw;

        private ushort chan6Raw;

        private ushort chan7Raw;

        private ushort chan8Raw;

        private ushort chan9Raw;

        private ushort chan10Raw;

        private ushort chan11Raw;

        private ushort chan12Raw;

        private ushort chan13Raw;

        private ushort chan14Raw;

        private ushort chan15Raw;

        private ushort chan16Raw;

        private ushort chan17Raw;

        private ushort chan18Raw;

        /// <summary>
        /// A byte, so the count can reach 255 even though only eighteen channel fields exist.
        /// </summary>
        private byte chancount;

        /// <summary>
        /// Signal strength fits in one byte, from 0 to 255.
        /// </summary>
        private byte rssi;

        /// <summary>
        /// The byte return type caps any reported payload size at 255.
        /// </summary>
        public byte GetMaxByteSize()
        {
            return 0;
        }

        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
        }

        public int Serialize(byte[] buffer, int index)
        {
            return 0;
        }

        public uint TimeBootMs
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan1Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan2Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan3Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan4Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan5Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan6Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan7Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan8Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan9Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan10Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan11Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan12Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan13Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan14Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan15Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan16Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan17Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public ushort Chan18Raw
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte Chancount
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public byte Rssi
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public RcChannelsPayload()
        {
        }
    }
}
