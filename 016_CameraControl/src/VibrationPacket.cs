/*
 * Binds VibrationPayload to message id 241 and the name "VIBRATION" by overriding the PacketV2
 * members, and keeps the payload in a plain field.
 */
using System.Runtime.CompilerServices;

namespace CameraControl
{
    public class VibrationPacket : PacketV2<VibrationPayload>
{
    public const int PacketMessageId = 241;
    /// <summary>
    /// Null until the Payload setter runs. The getter returns the same object that was last
    /// assigned.
    /// </summary>
    private VibrationPayload payload;

    public override VibrationPayload Payload
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return payload; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set { payload = value; }
    }

    public override int MessageId
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return PacketMessageId; }
    }

    public override string Name
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return "VIBRATION"; }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override byte GetCrcEtra()
    {
        return 90;
    }
}
}
