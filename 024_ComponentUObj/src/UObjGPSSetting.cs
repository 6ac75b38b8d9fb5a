  /*
   * Keeps one settings record for the given device id, tagged with the GPSSETTING type id. The
   * values live in a packed 16-byte Member struct. Each value accessor and the clone override
   * forward to UObjBase with the same arguments, so this class adds no checking of its own.
   */
  using Component.UObj;
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  
  namespace Component.UObj
  {
      /// <summary>
      /// 标记GPSSetting抽象对象
      /// </summary>
      public class UObjGPSSetting : UObjBase
      {
          /// <summary>
          /// In the packed layout, the six bytes PortNum to Type fill offsets 0 to 5, then YawOft
          /// takes 6, MinHdop 8 and MinSatCnt 9, followed by OftX 10, OftY 12 and OftZ 14, for 16
          /// bytes. Inserting a field before YawOft shifts all later offsets.
          /// </summary>
          [StructLayout(LayoutKind.Sequential, Pack = 1)]
          public struct MemberVar
          {
              /// <summary>
              /// The first six fields are single bytes, each limited to 0 to 255.
              /// </summary>
              public Byte PortNum;
              public Byte BaudRate;
              public Byte DataBit;
              public Byte StopBit;
              public Byte Parity;
              public Byte Type;
              /// <summary>
              /// This is a signed 16-bit field with a range of -32768 to 32767; OftX, OftY and OftZ
              /// below share this range.
              /// </summary>
              public Int16 YawOft;
              public Byte MinHdop;
              public Byte MinSatCnt;
              public Int16 OftX;
              public Int16 OftY;
              public Int16 OftZ;
          };
          /// <summary>
          /// Member is held by value, so obj.Member.MinSatCnt = 4 changes this object, but var m =
          /// obj.Member; m.MinSatCnt = 4; does not.
          /// </summary>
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
          public UObjGPSSetting(UInt16 instId) : base(UObjType.UOBJ_GPSSETTING_ID, instId) {}
  
        
          /// <summary>
          /// 成员值设置
          /// </summary>
          /// <param name="memId">成员编号</param>
          /// <param name="newVal">新值缓冲区</param>
          /// <param name="startIndex">开始Copy的位置</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
          {
              // Forwards unchanged to the base and returns its success flag.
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
