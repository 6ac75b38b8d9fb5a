using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Component.UObj.VTOL
{
	/// <summary>
	/// Actuator Output
	/// </summary>
	public class UObjActuator : UObjBase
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
		public UObjActuator() : base(UObjType.UOBJ_VTOL_ACTUATOR_ID)
		{
			InitMetaData();
		}

		/// <summary>
		/// Member packs with no padding: thirteen shorts, then four bytes, 30 bytes in all. MSGID 1
		/// to 17 follows field order, so moving or retyping a field shifts every later offset; for
		/// example, TestCH sits at offset 26.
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
			public short Aileron;

			/// <summary>
			/// MSGID = 2
			/// </summary>
			public short Elevator;

			/// <summary>
			/// MSGID = 3
			/// </summary>
			public short Rudder;

			/// <summary>
			/// MSGID = 4
			/// </summary>
			public short Throttle;

			/// <summary>
			/// MSGID = 5
			/// </summary>
			public short Flap;

			/// <summary>
			/// MSGID = 6
			/// </summary>
			public short Steer;

			/// <summary>
			/// MSGID = 7
			/// </summary>
			public short McRoll;

			/// <summary>
			/// MSGID = 8
			/// </summary>
			public short McPitch;

			/// <summary>
			/// MSGID = 9
			/// </summary>
			public short McYaw;

			/// <summary>
			/// MSGID = 10
			/// </summary>
			public short McThr;

			/// <summary>
			/// MSGID = 11
			/// </summary>
			public short TiltRear;

			/// <summary>
			/// MSGID = 12
			/// </summary>
			public short TiltLeft;

			/// <summary>
			/// MSGID = 13
			/// </summary>
			public short TiltRight;

			/// <summary>
			/// MSGID = 14
			/// </summary>
			public byte TestCH;

			/// <summary>
			/// MSGID = 15
			/// </summary>
			public byte Locked;

			/// <summary>
			/// MSGID = 16
			/// </summary>
			public byte CalibEn;

			/// <summary>
			/// MSGID = 17
			/// </summary>
			public byte StopThr;

		}

		/// <summary>
		/// Actuator output
		/// </summary>
		public MemberVar Member;

		#endregion

		#endregion
	}
}
