using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Component.Share;


namespace Component.UObj
{
      /// <summary>
      /// AHRS Setting값
      /// 저장목적이 아니므로 DB연동을 하지 않는다
      /// </summary>
      public class UObjAHRSSetting : UObjBase
      {
            /// <summary>
            /// Six floats followed by one byte make 25 bytes, because Pack = 1 adds no trailing
            /// padding. With default packing the struct would round up to 28, and the record would
            /// no longer match.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct MemberVar
            {
                  /// <summary>
                  /// Proportional Gain
                  /// </summary>
                  public float Kp;      /*0*/

                  /// <summary>
                  /// Integral Gain
                  /// </summary>
                  public float Ki;      /*4*/

                  /// <summary>
                  /// 자신의 가속도 보정이 꺼졌을 때 Kp 설정
                  /// </summary>
                  public float AccelOmega;      /*8*/

                  /// <summary>
                  /// AccelZeta at offset 12 follows AccelOmega at 8. Swapping their order would
                  /// swap what the other end reads into each.
                  /// </summary>
                  public float AccelZeta;      /*12*/

                  /// <summary>
                  /// 자기장 보정이 꺼졌을 때 kp설정
                  /// </summary>
                  public float MagOmega;      /*16*/

                  /// <summary>
                  /// MagZeta at offset 20 follows MagOmega at 16 and is the last float before the
                  /// single MagMode byte at 24.
                  /// </summary>
                  public float MagZeta;      /*20*/

                  /// <summary>
                  /// Magnetometer 검출 알고리즘 사용 여부
                  /// </summary>
                  public byte MagMode;      /*24*/

            }
            /// <summary>
            /// This is a public value-type field, so Member.Kp = x updates this object directly,
            /// while a copy of Member does not.
            /// </summary>
            public MemberVar Member;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private void InitMetaData()
            {
            }


            /// <summary>
            /// 생성자
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public UObjAHRSSetting()
                  : base(UObjType.UOBJ_AHRSSETTING_ID)
            {  //base()는 UObjBase의 default생성자를 말하며 생략 가능하다!
                  InitMetaData();
            }

            /// <summary>
            /// <para> 설명        : UObj의 Tlv형식의 바이너리 데이터를 수신 IP 버퍼에서 멤버변수로 setting한다. </para>
            /// </summary>
            /// <param name="memId">멤버ID</param>
            /// <param name="newVal">버퍼 데이터</param>
            /// <param name="startIndex">시작 인덱스</param>
            /// <returns>수행결과 (true, false)</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool SetValue(byte memId, byte[] newVal, int startIndex)
            {
                  if (base.SetValue(memId, newVal, startIndex) == true)
                  {
                        return true;
                  }
                  // False comes back whenever the base rejects the id or the buffer.
                  return false;
            }

            /// <summary>
            /// <para> 설명        : 멤버변수에 setting되어 있는 해당 멤버ID의 멤버변수 값을 주어진 버퍼에 쓴다(저장 목적은 아니다). </para>
            /// <para> Port -&gt; 하위 Unit</para>
            /// </summary>
            /// <param name="memId">멤버ID</param>
            /// <param name="valBuf">버퍼</param>
            /// <param name="startIndex">입력 버퍼의 시작인덱스</param>
            /// <returns>쓴 버퍼 크기, 0 이면 실패</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetValue(byte memId, byte[] valBuf, int startIndex)
            {
                  int written;

                  // A byte count of zero or below from the base is returned as 0, the single
                  // failure value callers check.
                  written = base.GetValue(memId, valBuf, startIndex);
                  if (written > 0)
                  {
                        return written;
                  }
                  return 0;
            }

            /// <summary>
            /// <para> 설명        : UObj 값을 setting한다 </para>
            /// </summary>
            /// <param name="memId">멤버ID</param>
            /// <param name="newVal">세팅할 값</param>
            /// <returns>수행결과 (true, false)</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool SetValue(byte memId, object newVal)
            {
                  if (base.SetValue(memId, newVal) == true)
                  {
                        return true;
                  }
                  return false;
            }

            /// <summary>
            /// <para> 설명        : 멤버변수에 setting되어 있는 해당 멤버ID의 멤버변수 값을 주어진 버퍼에 쓴다(저장 목적은 아니다). </para>
            /// <para> Port -&gt; 하위 Unit</para>
            /// </summary>
            /// <param name="memId">멤버ID</param>
            /// <param name="valBuf">버퍼</param>
            /// <returns>쓴 버퍼 크기, 0 이면 실패</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetValue(byte memId, ref object valBuf)
            {
                  int written;

                  // Only a positive count passes through, and anything else becomes 0.
                  written = base.GetValue(memId, ref valBuf);
                  if (written > 0)
                  {
                        return written;
                  }
                  return 0;
            }

            /// <summary>
            /// <para> 설명        : 다른 값을 setting한다. </para>
            /// </summary>
            /// <param name="uobj">서로 같은 UObj타입 이어야 한다. </param>
            /// <returns>수행결과 (true, false)</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool SetValue(UObjBase uobj)
            {
                  // Compatibility of the source object is decided by the base class, and its
                  // answer is returned unchanged.
                  if (base.SetValue(uobj) == true)
                  {
                        return true;
                  }
                  return false;
            }
      }
}
