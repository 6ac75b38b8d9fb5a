using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Component.Share;


namespace Component.UObj
{
      /// <summary>
      /// Waypoint 비행 / Navi Status
      /// 저장목적이 아니므로 DB연동을 하지 않는다
      /// </summary>
      public class UObjWpNavStatus : UObjBase
      {
            /// <summary>
            /// Twelve 4-byte fields, packed with no padding, make a 48-byte record. Latitudes and
            /// longitudes are signed ints scaled by 10^7, so 37.5 degrees is stored as 375,000,000.
            /// The int limit of 2,147,483,647 is about 214.7 degrees, so ±180 fits, and a
            /// fractional degree below 1e-7 is lost.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct MemberVar
            {
                  /// <summary>
                  /// HDG 집합 시 위치, 위도( *10^7 )
                  /// </summary>
                  public int RallyLat;      /*0*/

                  /// <summary>
                  /// HDG 집합 시 위치, 경도( *10^7 )
                  /// </summary>
                  public int RallyLng;      /*4*/

                  /// <summary>
                  /// HDG 집합 시 고도, 상대고도( m )
                  /// </summary>
                  public int RallyAlt;      /*8*/

                  /// <summary>
                  /// Guide WP 위치, 위도( *10^7 )
                  /// </summary>
                  public int GuideLat;      /*12*/

                  /// <summary>
                  /// Guide WP 위치, 경도( *10^7 )
                  /// </summary>
                  public int GuideLng;      /*16*/

                  /// <summary>
                  /// Guide WP 고도, 상대고도( m )
                  /// </summary>
                  public int GuideAlt;      /*20*/

                  /// <summary>
                  /// 착륙 WP 위치, 위도( *10^7 )
                  /// </summary>
                  public int LandLat;      /*24*/

                  /// <summary>
                  /// 착륙 WP 위치, 경도( *10^7 )
                  /// </summary>
                  public int LandLng;      /*28*/

                  /// <summary>
                  /// WP 비행 진행률( % )
                  /// </summary>
                  public float Proportion;      /*32*/

                  /// <summary>
                  /// 착륙 WP까지의 거리( m )
                  /// </summary>
                  public uint Distance;      /*36*/

                  /// <summary>
                  /// 목표 Bearing( rad )
                  /// </summary>
                  public float Bearing;      /*40*/

                  /// <summary>
                  /// NextBearing is the last field, at offset 44. Bearing just before it is in
                  /// radians, while this field gives no unit.
                  /// </summary>
                  public float NextBearing;      /*44*/

            }
            /// <summary>
            /// Member is a public struct field, so writes like Member.Distance = 120 change this
            /// object in place. Distance is a uint and cannot hold a negative value.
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
            public UObjWpNavStatus()
                  : base(UObjType.UOBJ_WPNAVSTATUS_ID)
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
                  // The base result passes through unchanged, so true only when the base accepted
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

                  // Zero and negative counts are both reported as 0, leaving 0 as the single
                  // failure value.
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

                  // Uses the same rule: a positive count is returned as is, and anything else
                  // becomes 0.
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
                  // The base alone decides whether the other object can be copied from.
                  if (base.SetValue(uobj) == true)
                  {
                        return true;
                  }
                  return false;
            }
      }
}
