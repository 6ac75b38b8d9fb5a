using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Component.Share;


namespace Component.UObj
{
      /// <summary>
      /// 비행 패턴
      /// </summary>
      public class UObjFlyPTN : UObjBase
      {
            /// <summary>
            /// Three packed ushorts make a 6-byte record, at offsets 0, 2 and 4. Each value runs
            /// from 0 to 65535.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct MemberVar
            {
                  /// <summary>
                  /// StartStep, TotalCnt and RetStep are unsigned, so none of them can hold a
                  /// negative step number.
                  /// </summary>
                  public ushort StartStep;      /*0*/

                  public ushort TotalCnt;      /*2*/

                  public ushort RetStep;      /*4*/

            }
            /// <summary>
            /// This is a public struct field, so Member.StartStep = n updates this object in place,
            /// while a copy of Member does not write back.
            /// </summary>
            public MemberVar Member;

            /// <summary>
            /// The waypoint of the pattern as a mission file gives it (not part of the link's
            /// 6-byte record): position (degree, m), speed (m/s), pitch, speed ratio, ladder
            /// distance, entry, loitering time and radius, heading, the immediate climb (height,
            /// distance), hover, rotate and yaw.
            /// </summary>
            public double Lat { get; set; }
            public double Lng { get; set; }
            public double Alt { get; set; }
            public double Speed { get; set; }
            public double Pitch { get; set; }
            public double Speed_ratio { get; set; }
            public double Ladder_distance { get; set; }
            public bool Entry { get; set; }
            public double Loitering_time { get; set; }
            public double Loitering_radius { get; set; }
            public double Heading { get; set; }
            public bool Immediately { get; set; }
            public double Immediate_height { get; set; }
            public double Immediate_distance { get; set; }
            public double Hover { get; set; }
            public double Rotate { get; set; }
            public double Yaw { get; set; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void InitMetaData()
            {
            }


            /// <summary>
            /// 생성자
            /// </summary>
            /// <param name="instId">인스턴스ID</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public UObjFlyPTN(ushort instId)
                  : base(UObjType.UOBJ_FLYPTN_ID)
            {
                  // InitMetaData runs after base() has completed.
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
                  // Passes the base answer straight through, so false whenever the base rejects
                  // the id or buffer.
                  if (base.SetValue(memId, newVal, startIndex) == true)
                  {
                        return true;
                  }
                  return false;
            }

            /// <summary>
            /// <para> 설명        : 멤버변수에 setting되어 있는 해당 멤버ID의 멤버변수 값을 주어진 버퍼에 쓴다(저장 목적은 아니다). </para>
            /// </summary>
            /// <param name="memId">멤버ID</param>
            /// <param name="valBuf">버퍼</param>
            /// <param name="startIndex">입력 버퍼의 시작인덱스</param>
            /// <returns>쓴 버퍼 크기, 0 이면 실패</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetValue(byte memId, byte[] valBuf, int startIndex)
            {
                  int written;

                  // Any count of zero or below from the base is returned as 0.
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
            /// </summary>
            /// <param name="memId">멤버ID</param>
            /// <param name="valBuf">버퍼</param>
            /// <returns>쓴 버퍼 크기, 0 이면 실패</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetValue(byte memId, ref object valBuf)
            {
                  int written;

                  // Only a positive count is passed on, and anything else becomes 0.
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
                  // Acceptance of the source object is decided by the base class, and its result
                  // is returned unchanged.
                  if (base.SetValue(uobj) == true)
                  {
                        return true;
                  }
                  return false;
            }
      }
}
