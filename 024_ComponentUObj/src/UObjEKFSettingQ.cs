using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Component.Share;


namespace Component.UObj
{
      /// <summary>
      /// EKF Q Setting값
      /// 저장목적이 아니므로 DB연동을 하지 않는다
      /// </summary>
      public class UObjEKFSettingQ : UObjBase
      {
            /// <summary>
            /// Pack = 1 lays the fields out in declaration order with no padding, so the offset
            /// comments are byte positions in the packed record: nine floats, 36 bytes in all.
            /// Moving, inserting or retyping a field shifts every later offset, and the other end
            /// of the link must change with it.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct MemberVar
            {
                  /// <summary>
                  /// 가속도에 대한 측정 잡음 공분산 매개변수
                  /// </summary>
                  public float AccelX;      /*0*/

                  /// <summary>
                  /// 가속도에 대한 측정 잡음 공분산 매개변수
                  /// </summary>
                  public float AccelY;      /*4*/

                  /// <summary>
                  /// 가속도에 대한 측정 잡음 공분산 매개변수
                  /// </summary>
                  public float AccelZ;      /*8*/

                  /// <summary>
                  /// GyroX to GyroZ sit at offsets 12, 16 and 20, right after the three
                  /// accelerometer floats. No unit is given here, unlike the drift terms below.
                  /// </summary>
                  public float GyroX;      /*12*/

                  public float GyroY;      /*16*/

                  public float GyroZ;      /*20*/

                  /// <summary>
                  /// rad/s
                  /// </summary>
                  public float GDriftX;      /*24*/

                  /// <summary>
                  /// rad/s
                  /// </summary>
                  public float GDriftY;      /*28*/

                  /// <summary>
                  /// rad/s
                  /// </summary>
                  public float GDriftZ;      /*32*/

            }
            /// <summary>
            /// Member is a public field of a struct type, so writes such as Member.AccelX = 1f
            /// change this object in place. Turning it into a property would hand out copies, and
            /// those writes would be lost.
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
            public UObjEKFSettingQ()
                  : base(UObjType.UOBJ_EKFSETTINGQ_ID)
            {  //base()는 UObjBase의 default생성자를 말하며 생략 가능하다!
                  // InitMetaData runs only after base() has finished, so anything it sets up can
                  // rely on state the base constructor created.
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
                  // The base result is passed back unchanged, so true means the base accepted both
                  // the member id and the buffer.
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

                  // Zero and any negative count from the base both come back as 0, so callers can
                  // treat 0 as the only failure value.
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

                  // Uses the same rule as the buffer overload: only a positive count is passed
                  // through, and anything else becomes 0.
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
                  // The base decides whether the given object can be copied from, and a false
                  // result is returned as is.
                  if (base.SetValue(uobj) == true)
                  {
                        return true;
                  }
                  return false;
            }
      }
}
