/*
 * Stores two ushort time constants and twelve float settings in a packed struct and exposes them
 * through the UObjBase get/set interface under the VTOL TECS setting type id; the overrides only
 * call the base versions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Component.UObj.VTOL
{
	public class UObjTECSSetting : UObjBase
	{
		/// <summary>
		/// With Pack = 1 the two ushorts take offsets 0 to 3, so LandDamp starts at 4 and the
		/// twelve floats end at offset 51, 52 bytes in all.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public ushort TimeConst;

			public ushort LandTimeConst;

			public float LandDamp;

			public float RollComp;

			public float PitchDamp;

			public float ThrDamp;

			public float IGain;

			public float SpdWeight;

			public float VAccLimit;

			public float MaxClimbRate;

			public float MinSinkRate;

			public float MaxSinkRate;

			public float HgtErrGain;

			public float HgtDemGainFF;
		}

		/// <summary>
		/// Member is a value-type field, so writes must go through Member itself and not through a
		/// copy of it.
		/// </summary>
		public UObjTECSSetting.MemberVar Member;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjTECSSetting() : base(UObjType.UOBJ_VTOL_TECSSETTING_ID)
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
