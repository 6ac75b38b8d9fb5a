/*
 * Defines UObjGPSAccel, a state object holding an acceleration as north, east and down components.
 * These are three floats in meters per second squared, packed into a 12-byte MemberVar at offsets
 * 0, 4 and 8. Unlike UObjAttitude, its constructor takes an instance id and passes it to UObjBase
 * together with the type id. Every value access overload forwards to UObjBase.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace Component.UObj
{
  /************************************************/
  //生成时间: 2022/8/15 22:15
  /************************************************/
  public class UObjGPSAccel : UObjBase
  {
    private new static readonly uint sUObjUID = (uint)UObjType.UOBJ_GPSACCEL_ID;
    //成员值
    public UObjGPSAccel.MemberVar Member; //对象的成员变量

    //初始化结构信息.当要序列化时需要.
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    //以下成员函数为一般构造函数,可根据需要进行修改.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public UObjGPSAccel(ushort instId)
    : base(instId, sUObjUID)
    {
      // By this point UObjBase has received both instId and the type id, in that argument order.
      InitMetaData();
    }

    //*****************************************************************
    //以下函数用于数据的序列化,尺寸计算,清零,及其它成员变量函数.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, byte[] newVal, int startIndex)
    {
      return base.SetValue(memId, newVal, startIndex);
    }
    //
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, byte[] valBuf, int startIndex)
    {
      return base.GetValue(memId, valBuf, startIndex);
    }
    //
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, object newVal)
    {
      // On the boxed value path, newVal arrives as an object and goes to UObjBase unchanged, and
      // no conversion to float is done in this class.
      return base.SetValue(memId, newVal);
    }
    //
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, ref object valBuf)
    {
      // valBuf is passed by ref, so UObjBase may replace the object the caller holds. The int
      // result is returned as is.
      return base.GetValue(memId, ref valBuf);
    }
    //
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override bool SetValue(UObjBase uobj)
    {
      return base.SetValue(uobj);
    }

    //可以通过调用SetName及SetDesc存储和提取对象的名称及描述信息
    //需要先调用UObjLDS_EC.InitClass来引用ID,名称及描述数据表.

    //起始类内为与序列化相关的常数,需要时再输出.以减少类的编译.

    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] //1-byte packing.
    /*
     *  Accel. NED in meters per second ^2
    */
    public struct MemberVar
    {
      /*   0: North         acceleration north in meters per second ^2            m/s2 f32  */
      public float North;
      /*   4: East          acceleration east in meters per second ^2             m/s2 f32  */
      public float East;
      /*   8: Down          acceleration down in meters per second ^2             m/s2 f32  */
      public float Down;
      /*    sizeof(MemberVar)=  12 */
    };
  }
}
