using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Component.UObj.VTOL
{
	/// <summary>
	/// Controller Status
	/// </summary>
	public class UObjCtrlStatus : UObjBase
	{
		#region MetaData

		private void InitMetaData()
		{
		}

		#endregion

		#region Method
		/// <summary>
		/// Construction function
		/// </summary>
		public UObjCtrlStatus() : base(UObjType.UOBJ_VTOL_CTRLSTATUS_ID)
		{
			InitMetaData();
		}

		/// <summary>
		/// Member packs to 28 bytes with no padding, so XTrackErr starts at offset 14 and
		/// ArmedBearing at 18, both unaligned. MSGID 1 to 15 follows field order, and reordering or
		/// retyping a field moves all later offsets.
		/// </summary>
		public override bool SetValue(
			byte memId, 
			byte[] newVal,
			int startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		public override int GetValue(
			byte memId, 
			byte[] valBuf,
			int startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		public override bool SetValue(
			byte memId,
			Object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		public override int GetValue(
			byte memId,
			ref Object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		public override bool SetValue(
			UObjBase uobj)
		{
			return base.SetValue(uobj);
		}

		#endregion

		#region Member

		#region Memory Status
		/// <summary>
		///  Member member variable memory structure
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct MemberVar
		{
			/// <summary>
			/// MSGID = 1
			/// </summary>
			public uint DestAlt;

			/// <summary>
			/// MSGID = 2
			/// </summary>
			public short HighestSpd;

			/// <summary>
			/// MSGID = 3
			/// </summary>
			public short TargetSpd;

			/// <summary>
			/// MSGID = 4
			/// </summary>
			public short NewTargetSpd;

			/// <summary>
			/// MSGID = 5
			/// </summary>
			public uint PosErr;

			/// <summary>
			/// MSGID = 6
			/// </summary>
			public int XTrackErr;

			/// <summary>
			/// MSGID = 7
			/// </summary>
			public ushort ArmedBearing;

			/// <summary>
			/// MSGID = 8
			/// </summary>
			public byte AutoLand;

			/// <summary>
			/// MSGID = 9
			/// </summary>
			public byte ThrSuppressed;

			/// <summary>
			/// MSGID = 10
			/// </summary>
			public byte TkfPitch;

			/// <summary>
			/// MSGID = 11
			/// </summary>
			public byte TkfCpltAlt;

			/// <summary>
			/// MSGID = 12
			/// </summary>
			public byte YawMode;

			/// <summary>
			/// MSGID = 13
			/// </summary>
			public byte XTrackEn;

			/// <summary>
			/// MSGID = 14
			/// </summary>
			public byte VTOLMode;

			/// <summary>
			/// MSGID = 15
			/// </summary>
			public sbyte FwdThr;

		}

		/// <summary>
		/// Controller Status
		/// </summary>
		public MemberVar Member;

		#endregion

		#endregion
	}
}
