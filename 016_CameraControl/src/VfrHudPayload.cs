/*
 * Holds the six values of a VFR_HUD message and converts them to and from a fixed 20-byte layout
 * in the machine's byte order. Deserialize and Serialize use the same offsets: four floats at
 * 0–15, a signed 16-bit heading at 16 and an unsigned 16-bit throttle at 18. The properties set
 * and get the fields with no range checks.
 */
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
    /// Fields follow the layout order; the four floats come first, then the two 16-bit values.
    /// </summary>
    private float airspeed;
    private float groundspeed;
    private float alt;
    private float climb;
    private short heading;
    private ushort throttle;

    /// <summary>
    /// Get max byte size
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte GetMaxByteSize()
    {
      // 4 floats × 4 bytes (16) + two 16-bit values (4) = 20, matching what Serialize returns.
      return 20;
    }

    /// <summary>
    /// Deserialize payload
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Deserialize(byte[] buffer, int offset, int payloadSize)
    {
      // Reads bytes offset through offset+19; a buffer shorter than offset+20 makes BitConverter
      // throw partway, leaving earlier fields already overwritten.
      this.airspeed = System.BitConverter.ToSingle(buffer, offset);
      this.groundspeed = System.BitConverter.ToSingle(buffer, offset + 4);
      this.alt = System.BitConverter.ToSingle(buffer, offset + 8);
      this.climb = System.BitConverter.ToSingle(buffer, offset + 12);
      // Signed, so stored bytes above 0x7FFF come back as negative headings.
      this.heading = System.BitConverter.ToInt16(buffer, offset + 16);
      // Unsigned, covering 0–65535 with no scaling applied here.
      this.throttle = System.BitConverter.ToUInt16(buffer, offset + 18);
    }

    /// <summary>
    /// Serialize payload
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int Serialize(byte[] buffer, int index)
    {
      // The caller's buffer needs room for index+20 bytes; each GetBytes call builds a temporary
      // array that is copied in.
      System.BitConverter.GetBytes(this.airspeed).CopyTo(buffer, index);
      System.BitConverter.GetBytes(this.groundspeed).CopyTo(buffer, index + 4);
      System.BitConverter.GetBytes(this.alt).CopyTo(buffer, index + 8);
      System.BitConverter.GetBytes(this.climb).CopyTo(buffer, index + 12);
      System.BitConverter.GetBytes(this.heading).CopyTo(buffer, index + 16);
      System.BitConverter.GetBytes(this.throttle).CopyTo(buffer, index + 18);
      // Adding this to index gives the next free position, e.g. 0 + 20 = 20.
      return 20;
    }

    public float Airspeed
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return this.airspeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]set
        {
            this.airspeed = value;
        }
    }

    public float Groundspeed
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return this.groundspeed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		set
        {
            this.groundspeed = value;
        }
    }

    public float Alt
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return this.alt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		set
        {
            this.alt = value;
        }
    }

    public float Climb
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return this.climb;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]set
        {
            this.climb = value;
        }
    }

    /// <summary>
    /// Short range −32768 to 32767; nothing here wraps or limits it to a compass range.
    /// </summary>
    public short Heading
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return this.heading;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]set
        {
            this.heading = value;
        }
    }

    /// <summary>
    /// Any ushort is accepted; no percentage or other limit is enforced here.
    /// </summary>
    public ushort Throttle
    {
        [MethodImpl(MethodImplOptions.NoInlining)]get
        {
            return this.throttle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		set
        {
            this.throttle = value;
        }
    }
}
}
