using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace Component.UObj
{
  /************************************************/
  //生成时间: 2022/8/9 15:25
  /************************************************/
  public class UObjGPSSat : UObjBase
  {
    private new static readonly uint sUObjUID = (uint)UObjType.UOBJ_GPSSAT_ID;
    //成员值
    public UObjGPSSat.MemberVar Member; //对象的成员变量

    //初始化结构信息.当要序列化时需要.
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    //以下成员函数为一般构造函数,可根据需要进行修改.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public UObjGPSSat(ushort instId)
    : base(instId, sUObjUID)
    {
      // Member is a struct field, so every count and accuracy starts at 0 until written, and
      // Status 0 means NoFix by its own field comment. Pack = 1 is what gives the 23-byte size.
      // The three u8 fields end at offset 3, so HDOP starts at 3 rather than 4, the u16 fields and
      // the s16 GeoidSep run to 15, and FixedTS and TS take 15 and 19. Under default alignment
      // HDOP would move to 4, FixedTS to 16 and TS to 20, giving 24 bytes, so a byte-offset reader
      // would misplace every field after Status.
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
     *  Sats Num.  Fix Flage,  HDOP,  VDOP,  HAcc,  VAcc,  SAcc,  GeoidSep,  FixedTS,  TS
     */
    public struct MemberVar
    {
      /*   0: SatNum1                       Satellites Number, 1 for gps ,2 for bei dou                       	u8 */
      public byte SatsNum1;
      /*   1: SatNum2                       Satellites Number                                                   u8 */
      public byte SatsNum2;
      /*   2: Status                        =NoFix:0, Fix2D=1, Fix3D=2, DiffGPS Mode: Fix2D=3, Fix3D=4, DGPS System=5  u8    */
      public byte Status;
      /*   3: HDOP                          Horizontal Dilution of Precision                            HDOP    u16  */
      public ushort HDOP;
      /*   5: VDOP                          Vertical Dilution of Precision                              VDOP    u16  */
      public ushort VDOP;
      /*   7: HAcc                          poisition accuracy in meters                                HAcc    u16 */
      public ushort HAcc;
      /*   9: VAcc                          vertical accuracy in meters                                 VAcc    u16 */
      public ushort VAcc;
      /*  11: SAcc                          speed accuracy in meters per second                         SAcc    u16 */
      public ushort SAcc;
      /*  13: GeoidSep                      geoid separation in meters                                  GeoidSep    s16 */
      public Int16 GeoidSep;
      /*  15: FixedTS            fixed TS                                                         FixedTS        u32 */
      public UInt32 FixedTS;
      /*  19: TS                 TS                                                               TS             u32 */
      public UInt32 TS;
      /*    sizeof(MemberVar)=  23 */
    };
  }
}
