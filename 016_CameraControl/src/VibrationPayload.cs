using System.Runtime.CompilerServices;

namespace CameraControl
{
    // message #241

    public class VibrationPayload : IPayload
{
    /// <summary>
    /// Microseconds need 64 bits: a uint would wrap after 4,294,967,296 µs, about 71.6 minutes.
    /// </summary>
    public ulong TimeUsec
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

/// <summary>
/// Vibration levels are floats, so fractions keep their precision without the scaling the
/// HighLatency2Payload byte fields need.
/// </summary>
public float VibrationX
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public float VibrationY
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public float VibrationZ
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

/// <summary>
/// Clipping counts per accelerometer. As uint they wrap to 0 after 4,294,967,295.
/// </summary>
public uint Clipping0
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public uint Clipping1
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public uint Clipping2
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

[MethodImpl(MethodImplOptions.NoInlining)]
public byte GetMaxByteSize()
{
    return 0;
}

[MethodImpl(MethodImplOptions.NoInlining)]
public void Deserialize(byte[] buffer, int offset, int payloadSize)
{
}

[MethodImpl(MethodImplOptions.NoInlining)]
public int Serialize(byte[] buffer, int index)
{
    return 0;
}
}
}
