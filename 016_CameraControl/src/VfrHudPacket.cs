/*
 * Ties message id 74 and the name VFR_HUD to a VfrHudPayload by overriding the members of
 * PacketV2. The payload is kept in a plain field with no copying or validation. GetCrcEtra returns
 * a fixed byte for this message kind.
 */
using System.Runtime.CompilerServices;
using HostShare;

namespace CameraControl
{
public class VfrHudPacket : PacketV2<VfrHudPayload>
{
    /// <summary>
    /// The packet message id
    /// </summary>
    public const int PacketMessageId = 74;
    /// <summary>
    /// Null until Payload is set; the getter returns the stored reference unchanged.
    /// </summary>
    private VfrHudPayload payload;

    /// <summary>
    /// The message Id
    /// </summary>
    public override int MessageId
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
        {
            return PacketMessageId;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override byte GetCrcEtra()
    {
      // Constant per message type, independent of the payload's values.
      return 20;
    }

    public override VfrHudPayload Payload
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
            return this.payload;
      }

      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
            this.payload = value;
      }
    }

    public override string Name
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
        {
            return "VFR_HUD";
        }
    }
}
}
