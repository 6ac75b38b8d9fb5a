/*
 * Carries eight byte-wide status values in a packed struct and exposes them through the UObjBase
 * get/set interface under the VTOL SysInfoEx type id. The overrides add nothing to the base
 * behaviour.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Component.UObj.VTOL
{
	public class UObjSysInfoEx : UObjBase
	{
		/// <summary>
		/// Sequential layout with Pack = 1 gives eight bytes, from FlightMode at offset 0 to
		/// LndCpltMaybe at offset 7.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public byte FlightMode;

			public byte TargetMode;

			public byte FlightStage;

			public byte ClimbState;

			public byte TkfState;

			public byte RTLState;

			public byte LandState;

			public byte LndCpltMaybe;
		}

		public UObjSysInfoEx.MemberVar Member;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}

		/// <summary>
		/// The constructor hands its own type id to the base, and each class in this namespace
		/// passes a different UObjType value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjSysInfoEx() : base(UObjType.UOBJ_VTOL_SYSINFOEX_ID)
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
