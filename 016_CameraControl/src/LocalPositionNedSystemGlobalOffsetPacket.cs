using System.Runtime.CompilerServices;
using Mav2CommonEnum;

namespace CameraControl
{
    /// <summary>
    ///  The offset in X, Y, Z and yaw between the LOCAL_POSITION_NED messages of MAV X and the global coordinate frame in NED coordinates. Coordinate frame is right-handed, Z-axis down (aeronautical frame, NED / north-east-down convention)
    /// </summary>
    public class LocalPositionNedSystemGlobalOffsetPacket : PacketV2<LocalPositionNedSystemGlobalOffsetPayload>
    {
        /// <summary>
        /// Must stay equal to the value MessageId returns. That getter repeats the literal 89
        /// rather than reading this constant, so change both together.
        /// </summary>
        public const int PacketMessageId = 89;

        private LocalPositionNedSystemGlobalOffsetPayload _mPayload;

        public override int MessageId
        
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { 
                
                return 89;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public override byte GetCrcEtra()
        
        {
            // MAVLink checksum seed for message 89. It must match the peer's value for this
            // message, or the peer's checksum check rejects the frame.
            return 231;
        }

        public override LocalPositionNedSystemGlobalOffsetPayload Payload
        
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mPayload; }
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mPayload = value; }
        }

        public override string Name
        
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            
            get
            
            {
                
                
                return "LOCAL_POSITION_NED_SYSTEM_GLOBAL_OFFSET";
                
            }
        }
    }
}
