using System.Runtime.CompilerServices;
using HostShare;

namespace CameraControl
{
/// <summary>
/// Mission item whose X and Y are 32-bit integers while Z stays a float. Through IPayload, a packet
/// can size, write and read it without knowing its fields.
/// </summary>
public class MissionItemIntPayload : IPayload
{
    private float param1;
    private float param2;
    private float param3;
    private float param4;
    /// <summary>
    /// X and Y hold signed 32-bit values, so any coordinate outside the int range cannot be stored
    /// here.
    /// </summary>
    private int x;
    private int y;
    private float z;
    /// <summary>
    /// Seq is unsigned 16-bit, so it covers 0 to 65535 and cannot hold a negative index.
    /// </summary>
    private ushort seq;
    private Mav2CommonEnum.MavCmd command;
    private byte targetSystem;
    private byte targetComponent;
    private Mav2CommonEnum.MavFrame frame;
    /// <summary>
    /// Current and Autocontinue are kept as single bytes rather than bools, so values other than 0
    /// and 1 can be stored.
    /// </summary>
    private byte current;
    private byte autocontinue;
    private Mav2CommonEnum.MavMissionType missionType;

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

    public float Param1
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public float Param2
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public float Param3
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public float Param4
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public int X
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public int Y
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public float Z
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public ushort Seq
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public Mav2CommonEnum.MavCmd Command
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return default(Mav2CommonEnum.MavCmd);
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public byte TargetSystem
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public byte TargetComponent
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public Mav2CommonEnum.MavFrame Frame
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return default(Mav2CommonEnum.MavFrame);
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public byte Current
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public byte Autocontinue
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return 0;
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }

    public Mav2CommonEnum.MavMissionType MissionType
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get
      {
        return default(Mav2CommonEnum.MavMissionType);
      }
      [MethodImpl(MethodImplOptions.NoInlining)] set
      {
      }
    }
}
}
