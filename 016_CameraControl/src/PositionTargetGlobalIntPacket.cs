using System.Runtime.CompilerServices;

namespace CameraControl {
  /**
	/// Reports the current commanded vehicle position, velocity, and
	/// acceleration as specified by the autopilot. This should match the
	/// commands sent in SET_POSITION_TARGET_GLOBAL_INT if the vehicle is being
	/// controlled this way.
	*/
    public class PositionTargetGlobalIntPacket : PacketV2<PositionTargetGlobalIntPayload>
    {
	    /// <summary>
	    /// Must match MessageId below. 87 is the autopilot's report of the target, separate from
	    /// 86, which sets it.
	    /// </summary>
	    public const int PacketMessageId = 87; //0x57;
        public override int MessageId
        { 
             [MethodImpl(MethodImplOptions.NoInlining)]
             get { return 87; }
        }
        
        /// <summary>
        /// CRC extra 150 is tied to this message's field layout. Sender and receiver must agree, or
        /// every frame of this type fails its checksum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra() {  return 150; }
        private PositionTargetGlobalIntPayload _payload;

        public override PositionTargetGlobalIntPayload Payload 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _payload; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _payload = value; }
        }

        public override string Name 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "POSITION_TARGET_GLOBAL_INT"; }
        }
    }}
