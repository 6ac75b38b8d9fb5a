using System.Runtime.CompilerServices;
using HostShare;

namespace CameraControl
{
/// <summary>
/// VFR_HUD message
/// </summary>
public class VfrHudPayload : IPayload
{
    /// <summary>
    /// Airspeed, groundspeed, altitude and climb are floats.
    /// </summary>
    private float airspeed;
    private float groundspeed;
    private float alt;
    private float climb;
    /// <summary>
    /// Heading is a signed 16-bit value and throttle an unsigned 16-bit value, so both are whole
    /// numbers with narrower ranges than the float fields.
    /// </summary>
    private short heading;
    private ushort throttle;

    /// <summary>
    /// Get max byte size
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte GetMaxByteSize()
    {
      // The byte return type caps the reported size at 255.
      return 0;
    }

    /// <summary>
    /// Deserialize payload
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Deserialize(byte[] buffer, int offset, int payloadSize)
    {
    }

    /// <summary>
    /// Serialize payload
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int Serialize(byte[] buffer, int index)
    {
      return 0;
    }

    public float Airspeed
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]set
        {
        }
    }

    public float Groundspeed
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		set
        {
        }
    }

    public float Alt
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		set
        {
        }
    }

    public float Climb
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]set
        {
        }
    }

    public short Heading
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]set
        {
        }
    }

    public ushort Throttle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		set
        {
        }
    }
}
}
