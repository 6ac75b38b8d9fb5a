/*
 * Holds a 32-byte record and copies it to and from a byte array at fixed offsets. The record is
 * made of one unsigned 64-bit time value, three 32-bit floats and three 32-bit unsigned counters.
 * Deserialize and Serialize share one layout: the 8-byte field comes first, then each 4-byte field
 * in declaration order. Both use BitConverter, so the byte order is the host's. GetMaxByteSize and
 * Serialize's return value both give 32.
 */
using System.Runtime.CompilerServices;

namespace CameraControl
{
    // message #241

    public class VibrationPayload : IPayload
{
    public ulong TimeUsec
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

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

/// <summary>
/// 8 bytes for TimeUsec plus six 4-byte fields gives 8 + 24 = 32.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public byte GetMaxByteSize()
{
    return 32;
}

/// <summary>
/// Needs 32 bytes from offset. A shorter buffer makes BitConverter throw after the earlier
/// properties are already set.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public void Deserialize(byte[] buffer, int offset, int payloadSize)
{
    this.TimeUsec = System.BitConverter.ToUInt64(buffer, offset);
    // The four bytes are reinterpreted bit for bit, so any pattern, including NaN, yields a float
    // without an exception.
    this.VibrationX = System.BitConverter.ToSingle(buffer, offset + 8);
    this.VibrationY = System.BitConverter.ToSingle(buffer, offset + 12);
    this.VibrationZ = System.BitConverter.ToSingle(buffer, offset + 16);
    this.Clipping0 = System.BitConverter.ToUInt32(buffer, offset + 20);
    this.Clipping1 = System.BitConverter.ToUInt32(buffer, offset + 24);
    this.Clipping2 = System.BitConverter.ToUInt32(buffer, offset + 28);
}

[MethodImpl(MethodImplOptions.NoInlining)]
public int Serialize(byte[] buffer, int index)
{
    System.BitConverter.GetBytes(this.TimeUsec).CopyTo(buffer, index);
    System.BitConverter.GetBytes(this.VibrationX).CopyTo(buffer, index + 8);
    System.BitConverter.GetBytes(this.VibrationY).CopyTo(buffer, index + 12);
    System.BitConverter.GetBytes(this.VibrationZ).CopyTo(buffer, index + 16);
    System.BitConverter.GetBytes(this.Clipping0).CopyTo(buffer, index + 20);
    System.BitConverter.GetBytes(this.Clipping1).CopyTo(buffer, index + 24);
    System.BitConverter.GetBytes(this.Clipping2).CopyTo(buffer, index + 28);
    // Bytes written. Adding this to index gives the next free position.
    return 32;
}
}
}
