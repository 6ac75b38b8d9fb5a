/*
 * Defines UObjAttiLimit, a state object whose MemberVar holds attitude limits: Pitch and Roll as
 * single bytes, then RollRate, PitchRate and YawRate as 16-bit unsigned values. With 1-byte
 * packing the struct is 8 bytes, and the fields sit at offsets 0, 1, 2, 4 and 6. The constructor
 * hands the type id to UObjBase, and every SetValue and GetValue overload forwards to UObjBase
 * unchanged. Because Member is a public field of struct type, not a property, code can change one
 * limit in place, for example obj.Member.Roll = 30.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace Component.UObj
{
  /************************************************/
  //生成时间: 2022/8/15 14:12
  /************************************************/
  public class UObjAttiLimit : UObjBase
  {
    /// <summary>
    /// The new modifier hides any inherited member named sUObjUID. This value reaches UObjBase only
    /// through the constructor argument, and it is set once per type before the first instance is
    /// built.
    /// </summary>
    private new static readonly uint sUObjUID = (uint)UObjType.UOBJ_ATTILIMIT_ID;
    //成员值
    public UObjAttiLimit.MemberVar Member; //对象的成员变量

    //初始化结构信息.当要序列化时需要.
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    void InitMetaData()
    {
    }

    //以下成员函数为一般构造函数,可根据需要进行修改.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public UObjAttiLimit()
    : base(sUObjUID)
    {
      // Runs after the UObjBase constructor has finished, so the base already holds the type id
      // when this call starts.
      InitMetaData();
    }

    //*****************************************************************
    //以下函数用于数据的序列化,尺寸计算,清零,及其它成员变量函数.
    //*****************************************************************
    [MethodImplAttribute(MethodImplOptions.NoInlining)]
    public override bool SetValue(byte memId, byte[] newVal, int startIndex)
    {
      // No member-specific handling happens here: memId, the buffer and startIndex go to UObjBase
      // as they are, and its bool result is returned.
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
     *  用以表明最大的指令量
     */
    public struct MemberVar
    {
      /*   0: Pitch                  Pitch Limit                                            aureg   u8	*/
      public byte Pitch;
      /*   1: Roll                   Roll Limit                                             aureg   u8	*/
      public byte Roll;
      /*   2: RollRate               Rate of Roll rad per second                                bodyrate u16	0.001*/
      public ushort RollRate;
      /*   4: PitchRate              Rate of Pitch rad per second                               bodyrate u16  0.001*/
      public ushort PitchRate;
      /*   6: YawRate                Rate of Yaw rad per second                                 bodyrate u16  0.001*/
      public ushort YawRate;
      /*    sizeof(MemberVar)=   8 */
    };
  }
}
