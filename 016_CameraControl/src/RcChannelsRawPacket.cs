using System;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    /// Packet RcChannelsRaw.
    /// Auto generated from MESSAGE RC_CHANNELS_RAW
    ///  
    /// The PPM values of the RC channels received. 1000 is left or bottom
    /// See details at https://ardupilot.org/copter/docs/common-rc-setup.html. A value
    /// of UInt16.MaxValue implies the channel is unused.
    /// Generated from MESSAGE RC_CHANNELS_RAW 35
    /// </summary>
    public class RcChannelsRawPacket : PacketV2<RcChannelsRawPayload>
    {
        /// <summary>
        /// Id 35 and the seed 244 from GetCrcEtra are the standard values for RC_CHANNELS_RAW. The
        /// seed is folded into each frame's checksum, so a different value on either end makes
        /// every frame of this type fail the checksum.
        /// </summary>
        public const int PacketMessageId = 35;

        /// <summary>
        /// Null until assigned; nothing in this class creates a payload.
        /// </summary>
        private RcChannelsRawPayload payload;

        /// <summary>
        /// Gets the id of the packet's payload type.
        /// </summary>
        public override int MessageId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return PacketMessageId; }
        }

        /// <summary>
        /// Gets the CrcEtra for the packet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra() => // 244
            244;

        /// <summary>
        /// Gets or sets the packet's payload.
        /// </summary>
        public override RcChannelsRawPayload Payload
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return payload; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { payload = value; }
        }

        /// <summary>
        /// Gets the Name of this packet's type.
        /// </summary>
        public override string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "RC_CHANNELS_RAW"; }
        }
    }
}
