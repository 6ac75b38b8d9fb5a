/*
 * Holds a mixed record of sixteen floats, two bytes and five integer fields in a packed struct,
 * exposed through the UObjBase get/set interface under the VTOL TECS info type id. Each override
 * forwards its arguments to the base unchanged.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Component.UObj.VTOL
{
	public class UObjTECSInfo : UObjBase
	{
		/// <summary>
		/// Pack = 1 removes padding, so the 16 floats take offsets 0 to 63. UnderSpeed is at 64,
		/// BadDescent at 65, TAS at 66 and HgtDem at 68, and the last three shorts sit at 72, 74
		/// and 76, for 78 bytes in total.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public float SKEest;

			public float SKEdem;

			public float SKEdot;

			public float SKEdotDem;

			public float SPEest;

			public float SPEdem;

			public float SPEdot;

			public float SPEdotDem;

			public float STEerr;

			public float STEdot;

			public float STEdotDem;

			public float STEdotErr;

			public float SEBdem;

			public float SEBerr;

			public float SEBdotDem;

			public float SEBdotErr;

			public byte UnderSpeed;

			public byte BadDescent;

			public short TAS;

			public int HgtDem;

			public short HgtRateDem;

			public short SpdDem;

			public short SpdRateDem;
		}

		public UObjTECSInfo.MemberVar Member;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjTECSInfo() : base(UObjType.UOBJ_VTOL_TECSINFO_ID)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(byte memId, byte[] newVal, int startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetValue(byte memId, byte[] valBuf, int startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(byte memId, object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetValue(byte memId, ref object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(UObjBase uobj)
		{
			return base.SetValue(uobj);
		}
	}
}
