  /*
   * Carries one position record for the given device id, tagged with the GPSPOS type id on the
   * base. Its fields form a packed 34-byte Member struct that mixes 32-bit integers, 16-bit values
   * and single-precision floats. The five overrides hand every access and clone to UObjBase
   * unchanged and return what it returns.
   */
  using Component.UObj;
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  
  namespace Component.UObj
  {
      /// <summary>
      /// 标记GPSPos抽象对象
      /// </summary>
      public class UObjGPSPos : UObjBase
      {
          /// <summary>
          /// With Pack = 1 the offsets are Lat 0, Lng 4, Alt 8, Hdg 12, AntYaw 14, YawOft 16, X 18,
          /// Y 22, Z 26 and TS 30, ending at 34. From X onward the 4-byte fields sit on unaligned
          /// offsets, which only packing allows.
          /// </summary>
          [StructLayout(LayoutKind.Sequential, Pack = 1)]
          public struct MemberVar
          {
              public Int32 Lat;
              public Int32 Lng;
              /// <summary>
              /// Alt, X, Y and Z are 4-byte single-precision floats, precise to about seven
              /// significant digits.
              /// </summary>
              public float Alt;
              public UInt16 Hdg;
              public UInt16 AntYaw;
              /// <summary>
              /// YawOft is signed while Hdg and AntYaw beside it are unsigned, so only YawOft can
              /// go below zero.
              /// </summary>
              public Int16 YawOft;
              public float X;
              public float Y;
              public float Z;
              /// <summary>
              /// TS is an unsigned 32-bit value; in unchecked arithmetic, 4294967295 plus 1 wraps
              /// to 0.
              /// </summary>
              public UInt32 TS;
          };
          public MemberVar Member;
  
          /// <summary>
          /// 初始化UObj的元数据
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          private void InitMetaData() {}
  
          /// <summary>
          /// 构造UObj对象
          /// </summary>
          /// <param name="instId">对象所映射的设备Id</param>
          [MethodImpl(MethodImplOptions.NoInlining)] 
          public UObjGPSPos(UInt16 instId) : base(UObjType.UOBJ_GPSPOS_ID, instId) {}
  
        
          /// <summary>
          /// 成员值设置
          /// </summary>
          /// <param name="memId">成员编号</param>
          /// <param name="newVal">新值缓冲区</param>
          /// <param name="startIndex">开始Copy的位置</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
          {
              return base.SetValue(memId, newVal, startIndex);
          }
  
          /// <summary>
          /// 成员值获取
          /// </summary>
          /// <param name="memId">成员编号</param>
          /// <param name="valBuf">读入的值缓冲区</param>
          /// <param name="startIndex">开始CopyTo的索引</param>
          /// <returns>CopyTo的Byte数</returns>
          [MethodImpl(MethodImplOptions.NoInlining)] 
          public override Int32 GetValue(Byte memId, Byte[] valBuf, Int32 startIndex)
          {
              return base.GetValue(memId, valBuf, startIndex);
          }
  
  
          /// <summary>
          /// 成员值设置
          /// </summary>
          /// <param name="memId">成员编号</param>
          /// <param name="newVal">新值</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override bool SetValue(Byte memId, Object newVal)
          {
              return base.SetValue(memId, newVal);
          }
  
          /// <summary>
          /// 成员值获取
          /// </summary>
          /// <param name="memId">成员编号</param>
          /// <param name="valBuf">读入的值对象副本</param>
          /// <returns>CopyTo的Byte数</returns>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override Int32 GetValue(Byte memId, ref Object valBuf)
          {
              // valBuf is passed by ref, so the base call may replace the caller's reference as
              // well as fill it.
              return base.GetValue(memId, ref valBuf);
          }
  
          /// <summary>
          /// UObj Clone
          /// </summary>
          /// <param name="uobj">Clone from</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override bool SetValue(UObjBase uobj)
          {
              return base.SetValue(uobj);
          }
      };
  }
