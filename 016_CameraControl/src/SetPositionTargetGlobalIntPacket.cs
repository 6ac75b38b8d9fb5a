using System.Runtime.CompilerServices;

namespace CameraControl {
  /**
	/// Sets a desired vehicle position in a global coordinate system (WGS84).
	/// Used by an external controller to command the vehicle (manual
	/// controller or other system).
	*/
    public class SetPositionTargetGlobalIntPacket : PacketV2<SetPositionTargetGlobalIntPayload>
    {
	    /// <summary>
	    /// Must agree with MessageId below. 86 is the id that selects this message type on the
	    /// wire.
	    /// </summary>
	    public const int PacketMessageId = 86; //0x56;
        public override int MessageId
        { 
             [MethodImpl(MethodImplOptions.NoInlining)]
             get { return 86; }
        }
        
        /// <summary>
        /// CRC extra byte mixed into the checksum, tied to this message's field layout. Both ends
        /// must use 5, or every frame of this type fails its check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte GetCrcEtra() {  return 5; }
        private SetPositionTargetGlobalIntPayload _payload;

        public override SetPositionTargetGlobalIntPayload Payload 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _payload; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _payload = value; }
        }

        public override string Name 
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "SET_POSITION_TARGET_GLOBAL_INT"; }
        }
    }}
