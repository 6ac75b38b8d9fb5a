  /*
   * Holds one battery-setting record for the device whose id is passed to the constructor, which
   * tags the base object with the BATSETTING type id. The record's values live in the public
   * Member struct, a packed 12-byte block. Each of the five overrides passes every read, write and
   * whole-object copy straight to UObjBase with no added checks, so their behaviour is exactly the
   * base's.
   */
  using Component.UObj;
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  
  namespace Component.UObj
  {
      /// <summary>
      /// 标记BatSetting抽象对象
      /// </summary>
      public class UObjBatSetting : UObjBase
      {
          /// <summary>
          /// Sequential layout with Pack = 1 leaves no padding, so offsets follow field order:
          /// LowVolt 0, Scale 2, Offset 4, then the six single bytes at 6 through 11, for 12 bytes
          /// in all. Reordering or widening a field moves every later offset.
          /// </summary>
          [StructLayout(LayoutKind.Sequential, Pack = 1)]
          public struct MemberVar
          {
              public UInt16 LowVolt;
              public UInt16 Scale;
              /// <summary>
              /// Offset is the only signed field here and holds -32768 to 32767, while LowVolt and
              /// Scale are unsigned and hold 0 to 65535.
              /// </summary>
              public Int16 Offset;
              public Byte VoltADC;
              public Byte CurADC;
              public Byte PortNum;
              public Byte Type;
              public Byte BaudRate;
              public Byte SMBusAddr;
          };
          /// <summary>
          /// Member is a struct held by value, so reading it into a local and editing the local
          /// leaves this object unchanged; edits must go through the field itself, as in
          /// obj.Member.PortNum = 2.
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
          public UObjBatSetting(UInt16 instId) : base(UObjType.UOBJ_BATSETTING_ID, instId) {}
  
        
          /// <summary>
          /// 成员值设置
          /// </summary>
          /// <param name="memId">成员编号</param>
          /// <param name="newVal">新值缓冲区</param>
          /// <param name="startIndex">开始Copy的位置</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
          {
              // Delegates unchanged. The NoInlining attribute on each override keeps it a real
              // call rather than letting the JIT fold it into the caller.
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
