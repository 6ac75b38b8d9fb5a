/*
 * Defines five data-object types, each a UObjBase subclass built from a UObjClass code and an
 * instance id, that keeps its payload in a public MemberVar struct field. Every SetValue and
 * GetValue override passes its arguments unchanged to the UObjBase version and returns that
 * result. This means the byte-buffer, object and object-copy paths are all handled in the base
 * class. MemberVar uses sequential layout with Pack=1, so its fields sit back to back in declared
 * order with no padding, and that order fixes each field's byte offset.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Component.Share;

namespace Component.UObj
{
public class UObjPolyfence: UObjBase
{
    
    /// <summary>
    /// Holds six latitude and longitude pairs as Int32, then Alt, Inverted and PtNum. With no
    /// padding the marshaled size is 12 × 4 + 2 + 1 + 1 = 52 bytes, with Alt at offset 48, Inverted
    /// at 50 and PtNum at 51. Reordering or retyping any field shifts every offset after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct MemberVar
    {
        public Int32 P1Lat;
        public Int32 P1Lng;
        public Int32 P2Lat;
        public Int32 P2Lng;
        public Int32 P3Lat;
        public Int32 P3Lng;
        public Int32 P4Lat;
        public Int32 P4Lng;
        public Int32 P5Lat;
        public Int32 P5Lng;
        public Int32 P6Lat;
        public Int32 P6Lng;
        public UInt16 Alt;
        public byte  Inverted;
        public byte  PtNum;
    }

    /// <summary>
    /// This is a field rather than a property, so a caller can assign one member in place, such as
    /// Member.Alt = 5, without copying the struct out and writing it back.
    /// </summary>
    public MemberVar  Member;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    /// <summary>
    /// Hands the POLYFENCE class code and the caller's instance id to the base constructor, which
    /// runs before InitMetaData.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public UObjPolyfence(UInt16 instId)
        :base((ushort)UObjClass.POLYFENCE, instId)
    {
        InitMetaData();
    }
    
    /// <summary>
    /// Adds no behavior of its own: memId, the buffer and startIndex go straight to UObjBase, and
    /// its result is returned as is.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, Byte[] newVal, int startIndex)
    {
        return base.SetValue(memId, newVal, startIndex);
    }

    /// <summary>
    /// Reading into a caller's buffer is handled entirely by the base class.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, Byte[] valBuf, int startIndex)
    {
        return base.GetValue(memId, valBuf, startIndex);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, object newVal)
    {
        return base.SetValue(memId, newVal);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, ref object valBuf)
    {
        return base.GetValue(memId, ref valBuf);
    }
    
    /// <summary>
    /// Copying from another object is left wholly to UObjBase.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(UObjBase uobj)
    {
        return base.SetValue(uobj);
    }
}// public class UObjPolyfence: UObjBase

public class UObjPIDSetting: UObjBase
{
    
    /// <summary>
    /// Holds nine 4-byte Single values, 36 bytes in all with no padding, so Kp is at offset 0 and
    /// CutOff at offset 32.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct MemberVar
    {
        public Single Kp;
        public Single Ki;
        public Single Kd;
        public Single Kff;
        public Single ILimit;
        public Single Max;
        public Single Min;
        public Single Slew;
        public Single CutOff;
    }

    /// <summary>
    /// It is a public field like the other Member fields, so single members can be set in place.
    /// </summary>
    public MemberVar  Member;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    /// <summary>
    /// Passes the PID_SETTING class code and the caller's instance id unchanged to the base
    /// constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public UObjPIDSetting(UInt16 instId)
        :base((ushort)UObjClass.PID_SETTING, instId)
    {
        InitMetaData();
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, Byte[] newVal, int startIndex)
    {
        return base.SetValue(memId, newVal, startIndex);
    }

    /// <summary>
    /// Forwards to UObjBase and returns its int result unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, Byte[] valBuf, int startIndex)
    {
        return base.GetValue(memId, valBuf, startIndex);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, object newVal)
    {
        return base.SetValue(memId, newVal);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, ref object valBuf)
    {
        return base.GetValue(memId, ref valBuf);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(UObjBase uobj)
    {
        return base.SetValue(uobj);
    }
}// public class UObjPIDSetting: UObjBase

public class UObjPIDStatus: UObjBase
{
    
    /// <summary>
    /// The eight Single values take offsets 0 through 31. The two byte fields IntegralEn and
    /// DerivativeEn then land at offsets 32 and 33, for 34 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct MemberVar
    {
        public Single P;
        public Single I;
        public Single D;
        public Single FF;
        public Single LastError;
        public Single LastDerivative;
        public Single LastInput;
        public Single LastOutput;
        public byte  IntegralEn;
        public byte  DerivativeEn;
    }

    public MemberVar  Member;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    /// <summary>
    /// Passes the PID_STATUS class code and the caller's instance id to the base constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public UObjPIDStatus(UInt16 instId)
        :base((ushort)UObjClass.PID_STATUS, instId)
    {
        InitMetaData();
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, Byte[] newVal, int startIndex)
    {
        return base.SetValue(memId, newVal, startIndex);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, Byte[] valBuf, int startIndex)
    {
        return base.GetValue(memId, valBuf, startIndex);
    }

    /// <summary>
    /// Object-based writes go to UObjBase unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, object newVal)
    {
        return base.SetValue(memId, newVal);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, ref object valBuf)
    {
        return base.GetValue(memId, ref valBuf);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(UObjBase uobj)
    {
        return base.SetValue(uobj);
    }
}// public class UObjPIDStatus: UObjBase

public class UObjWindEst: UObjBase
{
    
    /// <summary>
    /// Holds three signed 16-bit velocity components at offsets 0, 2 and 4, then the unsigned Hdg
    /// at offset 6, for 8 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct MemberVar
    {
        public Int16 VelN;
        public Int16 VelE;
        public Int16 VelD;
        public UInt16 Hdg;
    }

    public MemberVar  Member;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    /// <summary>
    /// Unlike the other constructors, this one takes no argument and always passes instance id 0,
    /// so every object of this type carries that same id.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public UObjWindEst()
        :base((ushort)UObjClass.WIND_EST, 0)
    {
        InitMetaData();
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, Byte[] newVal, int startIndex)
    {
        return base.SetValue(memId, newVal, startIndex);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, Byte[] valBuf, int startIndex)
    {
        return base.GetValue(memId, valBuf, startIndex);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, object newVal)
    {
        return base.SetValue(memId, newVal);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, ref object valBuf)
    {
        return base.GetValue(memId, ref valBuf);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(UObjBase uobj)
    {
        return base.SetValue(uobj);
    }
}// public class UObjWindEst: UObjBase

public class UObjVibEst: UObjBase
{
    
    /// <summary>
    /// Holds three Int16 values at offsets 0, 2 and 4, for 6 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct MemberVar
    {
        public Int16 X;
        public Int16 Y;
        public Int16 Z;
    }

    public MemberVar  Member;
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    /// <summary>
    /// Passes the VIB_EST class code and the caller's instance id to the base constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public UObjVibEst(UInt16 instId)
        :base((ushort)UObjClass.VIB_EST, instId)
    {
        InitMetaData();
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, Byte[] newVal, int startIndex)
    {
        return base.SetValue(memId, newVal, startIndex);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, Byte[] valBuf, int startIndex)
    {
        return base.GetValue(memId, valBuf, startIndex);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, object newVal)
    {
        return base.SetValue(memId, newVal);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, ref object valBuf)
    {
        return base.GetValue(memId, ref valBuf);
    }
    
    /// <summary>
    /// Forwards to UObjBase like the other overrides, so copying between objects follows the base
    /// class's rules.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool SetValue(UObjBase uobj)
    {
        return base.SetValue(uobj);
    }
}// public class UObjVibEst: UObjBase

}// namespace Component.UObj
