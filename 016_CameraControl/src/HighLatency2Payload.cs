/*
 * Holds one fixed-size 42-byte record of mixed-width fields and copies it to and from a byte array
 * at a given position. Deserialize and Serialize use the same hard-coded offsets, so on the same
 * machine a record written by one is read back unchanged by the other. The widest fields come
 * first: three 4-byte values, then six 2-byte values, then eighteen single bytes. Multi-byte
 * fields go through BitConverter, so they use the host's byte order. GetMaxByteSize and
 * Serialize's return value both report 42, which a caller can use to size a buffer or advance its
 * position.
 */
using System;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    public class HighLatency2Payload : IPayload
{
    public uint Timestamp
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public int Latitude
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public int Longitude
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public ushort CustomMode
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public short Altitude
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public short TargetAltitude
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public ushort TargetDistance
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public ushort WpNum
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

/// <summary>
/// Stored as a 2-byte unsigned value at offset 22. The casts in both directions keep any bit
/// pattern, including bits that match no named flag.
/// </summary>
public Mav2CommonEnum.HlFailureFlag FailureFlags
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

/// <summary>
/// Serialize narrows this to one byte at offset 24. Deserialize casts the stored byte back without
/// checking it against the defined members.
/// </summary>
public Mav2CommonEnum.MavType Type
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public Mav2CommonEnum.MavAutopilot Autopilot
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte Heading
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte TargetHeading
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte Throttle
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte Airspeed
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte AirspeedSp
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte Groundspeed
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte Windspeed
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte WindHeading
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte Eph
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public byte Epv
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

/// <summary>
/// Signed single byte at offset 36. The casts between sbyte and byte keep the two's-complement
/// bits, so -5 is written as 251, and 251 reads back as -5.
/// </summary>
public sbyte TemperatureAir
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public sbyte ClimbRate
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public sbyte Battery
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public sbyte Custom0
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public sbyte Custom1
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

public sbyte Custom2
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

/// <summary>
/// The last field, Custom2, sits at offset 41, so the record needs 42 bytes. This value must stay
/// equal to Serialize's return value and to the offsets used in both methods.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public byte GetMaxByteSize()
{
    return 42;
}

/// <summary>
/// The buffer must hold at least 42 bytes from offset. If it is shorter, BitConverter or the array
/// indexer throws partway through, after the earlier properties have already been overwritten.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public void Deserialize(byte[] buffer, int offset, int payloadSize)
{
    // For example, with offset 10 the timestamp occupies buffer[10..13], Latitude starts at 14,
    // and Custom2 is read from buffer[51].
    this.Timestamp = BitConverter.ToUInt32(buffer, offset);
    this.Latitude = BitConverter.ToInt32(buffer, offset + 4);
    this.Longitude = BitConverter.ToInt32(buffer, offset + 8);
    this.CustomMode = BitConverter.ToUInt16(buffer, offset + 12);
    this.Altitude = BitConverter.ToInt16(buffer, offset + 14);
    this.TargetAltitude = BitConverter.ToInt16(buffer, offset + 16);
    this.TargetDistance = BitConverter.ToUInt16(buffer, offset + 18);
    this.WpNum = BitConverter.ToUInt16(buffer, offset + 20);
    this.FailureFlags = (Mav2CommonEnum.HlFailureFlag)BitConverter.ToUInt16(buffer, offset + 22);
    // From here on each field is one byte, so the offsets rise by one up to 41.
    this.Type = (Mav2CommonEnum.MavType)buffer[offset + 24];
    this.Autopilot = (Mav2CommonEnum.MavAutopilot)buffer[offset + 25];
    this.Heading = buffer[offset + 26];
    this.TargetHeading = buffer[offset + 27];
    this.Throttle = buffer[offset + 28];
    this.Airspeed = buffer[offset + 29];
    this.AirspeedSp = buffer[offset + 30];
    this.Groundspeed = buffer[offset + 31];
    this.Windspeed = buffer[offset + 32];
    this.WindHeading = buffer[offset + 33];
    this.Eph = buffer[offset + 34];
    this.Epv = buffer[offset + 35];
    this.TemperatureAir = (sbyte)buffer[offset + 36];
    this.ClimbRate = (sbyte)buffer[offset + 37];
    this.Battery = (sbyte)buffer[offset + 38];
    this.Custom0 = (sbyte)buffer[offset + 39];
    this.Custom1 = (sbyte)buffer[offset + 40];
    this.Custom2 = (sbyte)buffer[offset + 41];
}

/// <summary>
/// Writes the record into buffer at index and returns the number of bytes written. Each multi-byte
/// field becomes a small array from GetBytes, which CopyTo then places. If fewer than 42 bytes
/// remain, an exception is thrown after the earlier fields have been written.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]
public int Serialize(byte[] buffer, int index)
{
    BitConverter.GetBytes(this.Timestamp).CopyTo(buffer, index);
    BitConverter.GetBytes(this.Latitude).CopyTo(buffer, index + 4);
    BitConverter.GetBytes(this.Longitude).CopyTo(buffer, index + 8);
    BitConverter.GetBytes(this.CustomMode).CopyTo(buffer, index + 12);
    BitConverter.GetBytes(this.Altitude).CopyTo(buffer, index + 14);
    BitConverter.GetBytes(this.TargetAltitude).CopyTo(buffer, index + 16);
    BitConverter.GetBytes(this.TargetDistance).CopyTo(buffer, index + 18);
    BitConverter.GetBytes(this.WpNum).CopyTo(buffer, index + 20);
    // Narrowing to ushort writes exactly two bytes, matching the ToUInt16 read at offset 22.
    BitConverter.GetBytes((ushort)this.FailureFlags).CopyTo(buffer, index + 22);
    buffer[index + 24] = (byte)this.Type;
    buffer[index + 25] = (byte)this.Autopilot;
    buffer[index + 26] = this.Heading;
    buffer[index + 27] = this.TargetHeading;
    buffer[index + 28] = this.Throttle;
    buffer[index + 29] = this.Airspeed;
    buffer[index + 30] = this.AirspeedSp;
    buffer[index + 31] = this.Groundspeed;
    buffer[index + 32] = this.Windspeed;
    buffer[index + 33] = this.WindHeading;
    buffer[index + 34] = this.Eph;
    buffer[index + 35] = this.Epv;
    buffer[index + 36] = (byte)this.TemperatureAir;
    buffer[index + 37] = (byte)this.ClimbRate;
    buffer[index + 38] = (byte)this.Battery;
    buffer[index + 39] = (byte)this.Custom0;
    buffer[index + 40] = (byte)this.Custom1;
    buffer[index + 41] = (byte)this.Custom2;
    // Same count as GetMaxByteSize. Adding it to index gives the first byte after the record.
    return 42;
}
}
}
