/*
 * Holds one mission item with integer x and y and converts it to and from a fixed 38-byte layout,
 * in the machine's byte order as BitConverter uses it. Deserialize and Serialize share one offset
 * map: four float params at 0–15, x and y as 32-bit ints at 16–23, z at 24, seq and command as
 * 16-bit values at 28 and 30, then six single bytes at 32–37. The properties read and write the
 * fields directly with no checks, so any values set are written as they are on the next Serialize.
 */
using System.Runtime.CompilerServices;
using HostShare;

namespace CameraControl
{
public class MissionItemIntPayload : IPayload
{
    /// <summary>
    /// CRC extra of MISSION_ITEM_INT (73).
    /// </summary>
    public const byte TargetEtra = 38;

    private float param1;
    private float param2;
    private float param3;
    private float param4;
    /// <summary>
    /// Kept as raw 32-bit integers; no scaling or conversion happens in this class.
    /// </summary>
    private int x;
    private int y;
    private float z;
    private ushort seq;
    /// <summary>
    /// Held as an enum but stored as two bytes in the layout, while frame and missionType take one
    /// byte each.
    /// </summary>
    private Mav2CommonEnum.MavCmd command;
    private byte targetSystem;
    private byte targetComponent;
    private Mav2CommonEnum.MavFrame frame;
    private byte current;
    private byte autocontinue;
    private Mav2CommonEnum.MavMissionType missionType;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte GetMaxByteSize()
    {
      // Sum of the field widths: 4 floats (16) + 2 ints (8) + z (4) + two 16-bit values (4) + six
      // bytes (6) = 38, the same count Serialize returns.
      return 38;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Deserialize(byte[] buffer, int offset, int payloadSize)
    {
      // Reads bytes offset through offset+37; a buffer shorter than offset+38 makes BitConverter
      // or the array indexer throw before all fields are set, leaving the earlier fields already
      // overwritten.
      this.param1 = System.BitConverter.ToSingle(buffer, offset);
      this.param2 = System.BitConverter.ToSingle(buffer, offset + 4);
      this.param3 = System.BitConverter.ToSingle(buffer, offset + 8);
      this.param4 = System.BitConverter.ToSingle(buffer, offset + 12);
      this.x = System.BitConverter.ToInt32(buffer, offset + 16);
      this.y = System.BitConverter.ToInt32(buffer, offset + 20);
      this.z = System.BitConverter.ToSingle(buffer, offset + 24);
      this.seq = System.BitConverter.ToUInt16(buffer, offset + 28);
      // Read as an unsigned 16-bit number and cast, so any value 0–65535 is accepted even if it
      // names no MavCmd member.
      this.command = (Mav2CommonEnum.MavCmd)System.BitConverter.ToUInt16(buffer, offset + 30);
      this.targetSystem = buffer[offset + 32];
      this.targetComponent = buffer[offset + 33];
      // A byte cast to the enum is not checked against its defined members either.
      this.frame = (Mav2CommonEnum.MavFrame)buffer[offset + 34];
      this.current = buffer[offset + 35];
      this.autocontinue = buffer[offset + 36];
      this.missionType = (Mav2CommonEnum.MavMissionType)buffer[offset + 37];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int Serialize(byte[] buffer, int index)
    {
      // Writes into the caller's buffer, which needs room for index+38 bytes; each GetBytes call
      // builds a small temporary array that is then copied in.
      System.BitConverter.GetBytes(this.param1).CopyTo(buffer, index);
      System.BitConverter.GetBytes(this.param2).CopyTo(buffer, index + 4);
      System.BitConverter.GetBytes(this.param3).CopyTo(buffer, index + 8);
      System.BitConverter.GetBytes(this.param4).CopyTo(buffer, index + 12);
      System.BitConverter.GetBytes(this.x).CopyTo(buffer, index + 16);
      System.BitConverter.GetBytes(this.y).CopyTo(buffer, index + 20);
      System.BitConverter.GetBytes(this.z).CopyTo(buffer, index + 24);
      System.BitConverter.GetBytes(this.seq).CopyTo(buffer, index + 28);
      // The cast fixes the written width at two bytes to match the offset 30 slot read by
      // Deserialize.
      System.BitConverter.GetBytes((ushort)this.command).CopyTo(buffer, index + 30);
      buffer[index + 32] = this.targetSystem;
      buffer[index + 33] = this.targetComponent;
      buffer[index + 34] = (byte)this.frame;
      buffer[index + 35] = this.current;
      buffer[index + 36] = this.autocontinue;
      buffer[index + 37] = (byte)this.missionType;
      // Adding this to index gives the next free position, e.g. index 10 + 38 = 48.
      return 38;
    }

    /// <summary>
    /// Plain accessors to param1; the value reaches the wire only through Serialize.
    /// </summary>
    public float Param1
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.param1;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.param1 = value;
      }
    }

    public float Param2
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.param2;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.param2 = value;
      }
    }

    public float Param3
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.param3;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.param3 = value;
      }
    }

    public float Param4
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.param4;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.param4 = value;
      }
    }

    /// <summary>
    /// X and Y below are stored unchanged as 32-bit integers at offsets 16 and 20.
    /// </summary>
    public int X
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.x;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.x = value;
      }
    }

    public int Y
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.y;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.y = value;
      }
    }

    public float Z
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.z;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.z = value;
      }
    }

    /// <summary>
    /// Sixteen bits, so sequence numbers run 0–65535.
    /// </summary>
    public ushort Seq
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.seq;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.seq = value;
      }
    }

    public Mav2CommonEnum.MavCmd Command
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.command;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.command = value;
      }
    }

    public byte TargetSystem
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.targetSystem;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.targetSystem = value;
      }
    }

    public byte TargetComponent
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.targetComponent;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.targetComponent = value;
      }
    }

    /// <summary>
    /// Serialize writes this as one byte, so an enum value above 255 would lose its high bits.
    /// </summary>
    public Mav2CommonEnum.MavFrame Frame
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.frame;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.frame = value;
      }
    }

    public byte Current
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.current;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.current = value;
      }
    }

    public byte Autocontinue
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.autocontinue;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.autocontinue = value;
      }
    }

    /// <summary>
    /// Also written as a single byte at offset 37, with the same 255 limit as Frame.
    /// </summary>
    public Mav2CommonEnum.MavMissionType MissionType
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return this.missionType;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
          this.missionType = value;
      }
    }
}
}
