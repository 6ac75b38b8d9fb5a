using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Component.Share;


namespace Component.UObj
{
      /// <summary>
      /// EKF R Setting값
      /// 저장목적이 아니므로 DB연동을 하지 않는다
      /// </summary>
      public class UObjEKFSettingR : UObjBase
      {
            /// <summary>
            /// Eight packed floats with no padding make a 32-byte record. The offsets in the
            /// comments are byte positions and must stay in step with the sender's layout.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct MemberVar
            {
                  /// <summary>
                  /// PosXY is a single float shared by both horizontal axes, while PosZ has its own
                  /// float at offset 4.
                  /// </summary>
                  public float PosXY;      /*0*/

                  public float PosZ;      /*4*/

                  public float VelXY;      /*8*/

                  public float VelZ;      /*12*/

                  /// <summary>
                  /// MagX, MagY and MagZ occupy offsets 16 to 27 in a row.
                  /// </summary>
                  public float MagX;      /*16*/

                  public float MagY;      /*20*/

                  public float MagZ;      /*24*/

                  /// <summary>
                  /// Baro is the last field, at offset 28, so the record ends at byte 32.
                  /// </summary>
                  public float Baro;      /*28*/

            }
            /// <summary>
            /// This public struct field is changed in place through Member.PosXY and similar
            /// writes, and a copy of Member does not write back.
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
            public UObjEKFSettingR()
                  : base(UObjType.UOBJ_EKFSETTINGR_ID)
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
                  // Passes the base answer through unchanged, so true only when the base accepted
                  // the id and buffer.
                  if (base.SetValue(memId, newVal, startIndex) == true)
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
            /// <param name="startIndex">입력 버퍼의 시작인덱스</param>
            /// <returns>쓴 버퍼 크기, 0 이면 실패</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetValue(byte memId, byte[] valBuf, int startIndex)
            {
                  int written;

                  // A positive byte count is returned as is. Zero or below is reported as 0.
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

                  // Same collapse of non-positive results to 0 as the buffer overload above.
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
                  // Whether the source object is accepted is left wholly to the base class.
                  if (base.SetValue(uobj) == true)
                  {
                        return true;
                  }
                  return false;
            }
      }
}
