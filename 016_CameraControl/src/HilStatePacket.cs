/*
 * Binds HilStatePayload to the PacketV2 base as message 90, named HIL_STATE, through fixed
 * overrides, and keeps the payload in one backing field that the Payload property reads and writes
 * directly.
 */
using Mav2CommonEnum;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    ///  This packet is useful for high throughput applications such as hardware in the loop simulations.
    /// </summary>
    public class HilStatePacket : PacketV2<HilStatePayload>
    {
        public const int PacketMessageId = 90;

        private HilStatePayload _mPayload;

        public override int MessageId
        
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { 
                
                // Returns the literal 90 rather than PacketMessageId, so changing one without the
                // other makes the constant and this override disagree.
                return 90;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public override byte GetCrcEtra()
        
        {
            // Returns the same constant byte on every call; nothing in this class derives it from
            // the payload.
            return 183;
        }

        public override HilStatePayload Payload
        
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
                
                
                return "HIL_STATE";
                
            }
        }
    }
}
