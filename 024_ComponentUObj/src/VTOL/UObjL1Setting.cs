/*
 * Stores three float settings in a packed struct and exposes them through the UObjBase get/set
 * interface under the VTOL L1 setting type id; each override only forwards to the base.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Component.UObj.VTOL
{
	public class UObjL1Setting : UObjBase
	{
		/// <summary>
		/// With Pack = 1 the floats sit at offsets 0, 4 and 8, twelve bytes in all.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public float Period;

			public float Damping;

			public float XTrackIGain;
		}

		/// <summary>
		/// Being a struct field, Member is changed in place, and reading it into a variable copies
		/// all three floats.
		/// </summary>
		public UObjL1Setting.MemberVar Member;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjL1Setting() : base(UObjType.UOBJ_VTOL_L1SETTING_ID)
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
