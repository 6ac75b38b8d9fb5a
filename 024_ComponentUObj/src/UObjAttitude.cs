/*
 * Defines UObjAttitude, a state object whose packed MemberVar carries 13 single-precision floats,
 * 52 bytes with no padding. Roll, Pitch and Yaw sit at offsets 0 to 8, quaternion parts Q1 to Q4
 * at 12 to 24, then fields named for the sine and cosine of each angle at 28 to 48. Nothing in
 * this class computes Q1 to Q4 or the sine and cosine fields from the angles, so they hold only
 * what callers write into Member. Construction passes the type id to UObjBase, and all value
 * access overloads forward to it unchanged.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace Component.UObj
{
  /************************************************/
  //生成时间: 2022/8/15 22:10
  /************************************************/
  public class UObjAttitude : UObjBase
  {
    /// <summary>
    /// Read by the constructor below. As a static readonly field it is initialized before the first
    /// instance is created, so base(sUObjUID) always receives the assigned enum value.
    /// </summary>
    private new static readonly uint sUObjUID = (uint)UObjType.UOBJ_ATTITUDE_ID;
    //成员值
    public UObjAttitude.MemberVar Member; //对象的成员变量

    //初始化结构信息.当要序列化时需要.
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    //以下成员函数为一般构造函数,可根据需要进行修改.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public UObjAttitude()
    : base(sUObjUID)
    {
      // Called once per instance, after UObjBase has been built with the type id.
      InitMetaData();
    }

    //*****************************************************************
    //以下函数用于数据的序列化,尺寸计算,清零,及其它成员变量函数.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, byte[] newVal, int startIndex)
    {
      // The member id, source buffer and start index pass straight to UObjBase, and reading bytes
      // into any of the 13 float fields is left to it.
      return base.SetValue(memId, newVal, startIndex);
    }
    //
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override int GetValue(byte memId, byte[] valBuf, int startIndex)
    {
      // Delegates to UObjBase and returns its int result unchanged. This class adds no bounds
      // check on valBuf or startIndex.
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
      // Copying from another UObjBase is done wholly by the base class, and no attitude fields are
      // handled here.
      return base.SetValue(uobj);
    }

    //可以通过调用SetName及SetDesc存储和提取对象的名称及描述信息
    //需要先调用UObjLDS_EC.InitClass来引用ID,名称及描述数据表.

    //起始类内为与序列化相关的常数,需要时再输出.以减少类的编译.

    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)] //1-byte packing.
    /*
     *  Quaternion          M_1,  Roll,  Pitch,  Yaw
     */
    public struct MemberVar
    {
      /*   0: Roll                roll angle                                            rad f32  */
      public float Roll;
      /*   4: Pitch               pitch angle                                           rad f32  */
      public float Pitch;
      /*   8: Yaw                 yaw angle                                             rad f32  */
      public float Yaw;
      /*  12: Q1                                                                            f32  */
      public float Q1;
      /*  16: Q2                                                                            f32  */
      public float Q2;
      /*  20: Q3                                                                            f32  */
      public float Q3;
      /*  24: Q4                                                                            f32  */
      public float Q4;
      /*  28: SinR                                                                          f32  */
      public float SinR;
      /*  32: SinP                                                                          f32  */
      public float SinP;
      /*  36: SinY                                                                          f32  */
      public float SinY;
      /*  40: CosR                                                                          f32  */
      public float CosR;
      /*  44: CosP                                                                          f32  */
      public float CosP;
      /*  48: CosY                                                                          f32  */
      public float CosY;
      /*    sizeof(MemberVar)=  52 */
    };
  }
}
