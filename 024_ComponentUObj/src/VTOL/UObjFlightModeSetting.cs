/*
 * Holds six byte-sized settings in a packed struct and exposes them through the UObjBase get/set
 * interface under its own VTOL type id. Every override passes its arguments straight to the base,
 * so access by member id or from another object works as UObjBase defines it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Component.UObj.VTOL
{
	public class UObjFlightModeSetting : UObjBase
	{
		/// <summary>
		/// Sequential layout with Pack = 1 puts the six bytes back to back at offsets 0 through 5,
		/// six bytes in total, with no padding.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public byte Manual;

			public byte Stab;

			public byte QStab;

			public byte QLoiter;

			public byte Auto;

			public byte Init;
		}

		/// <summary>
		/// Member is a struct field, so callers change values in place through Member.Manual and
		/// the like, while assigning Member to a local makes a copy.
		/// </summary>
		public UObjFlightModeSetting.MemberVar Member;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjFlightModeSetting() : base(UObjType.UOBJ_VTOL_FLIGHTMODESETTING_ID)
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
