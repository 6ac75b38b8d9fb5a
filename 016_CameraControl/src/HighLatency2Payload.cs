using System;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    /// Compact aircraft status laid out as MAVLink HIGH_LATENCY2. Most fields are narrowed to one
    /// or two bytes, so they carry scaled values rather than plain units.
    /// </summary>
    public class HighLatency2Payload : IPayload
{
    /// <summary>
    /// An unsigned 32-bit millisecond count wraps after 4,294,967,296 ms, about 49.7 days.
    /// </summary>
    public uint Timestamp
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

/// <summary>
/// Degrees times 1e7 fit an int: 47.3977419° becomes 473977419, and a longitude of ±180° becomes
/// ±1,800,000,000, still under int.MaxValue.
/// </summary>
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

public Mav2CommonEnum.HlFailureFlag FailureFlags
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    get;

    [MethodImpl(MethodImplOptions.NoInlining)]
    set;
}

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

/// <summary>
/// A byte tops out at 255, so a 0–359° heading cannot be held in whole degrees. It is sent in 2°
/// steps, so 90 means 180°.
/// </summary>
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

/// <summary>
/// Signed so that a negative value can mark an unknown level alongside 0–100 percent.
/// </summary>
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
