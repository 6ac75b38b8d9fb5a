using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace Component.UObj
{
  /************************************************/
  //生成时间: 2022/8/17 20:31
  /************************************************/
  public class UObjGPSVel : UObjBase
  {
    private new static readonly uint sUObjUID = (uint)UObjType.UOBJ_GPSVEL_ID;
    //成员值
    public UObjGPSVel.MemberVar Member; //对象的成员变量

    //初始化结构信息.当要序列化时需要.
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    //以下成员函数为一般构造函数,可根据需要进行修改.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public UObjGPSVel(ushort instId)
    : base(instId, sUObjUID)
    {
      // Member is a struct field, so North, East, Down, GndSpd and TS all read 0 until written.
      // The packed layout is four 4-byte floats at offsets 0, 4, 8 and 12, then the u32 TS at 16,
      // giving 20 bytes. Every field already sits on its natural alignment, so these offsets are
      // the same with or without Pack = 1. InitMetaData runs only after the base constructor has
      // received instId and sUObjUID.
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
      return base.SetValue(memId, newVal);
    }
    //
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, ref object valBuf)
    {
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
     *  Vel. NED in meters per second
        gndSpd.Cm_Per_Sec    Ground speed meters per second
        TS                   gps received time stamp (from start-up in seconds)
    */
    public struct MemberVar
    {
      /*   0: Vel.North.Cm_Per_Sec        vel north in meters per second                m/s   f32	*/
      public float North;
      /*   4: Vel.East.Cm_Per_Sec         vel east in meters per second                 m/s   f32	*/
      public float East;
      /*   8: Vel.Down.Cm_Per_Sec         vel down in meters per second                 m/s   f32	*/
      public float Down;
      /*  12: GndSpd.Cm_Per_Sec                                                              f32	*/
      public float GndSpd;
      /*  16: TS                         gps received time stamp                       TS    u32  */
      public UInt32 TS;
      /*    sizeof(MemberVar)=  20 */
    };
  }
}
