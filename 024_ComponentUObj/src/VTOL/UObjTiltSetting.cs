/*
 * Defines a VTOL data object holding four byte values in the packed MemberVar field, 4 bytes in
 * all, registered with the base class under UObjType.UOBJ_VTOL_TILTSETTING_ID. The constructor and
 * all five get and set overrides only pass through to UObjBase, so the handling of each member id
 * lives in the base.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Component.UObj.VTOL
{
	public class UObjTiltSetting : UObjBase
	{
		#region MetaData

		/// <summary>
		/// Left empty; the constructor still calls it after the base constructor has run.
		/// </summary>
		private void InitMetaData()
		{
		}

		#endregion

		#region Method
		/// <summary>
		/// Construction function
		/// </summary>
		public UObjTiltSetting() : base(UObjType.UOBJ_VTOL_TILTSETTING_ID)
		{
			InitMetaData();
		}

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

		/// <summary>
		/// Copies nothing itself; what happens when another object is passed in, including a null
		/// or one of a different type, is decided by UObjBase.
		/// </summary>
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
			public byte PosMC;

			/// <summary>
			/// MSGID = 2
			/// </summary>
			public byte PosFW;

			/// <summary>
			/// MSGID = 3
			/// </summary>
			public byte PosTR;

			/// <summary>
			/// MSGID = 4
			/// </summary>
			public byte TiltYaw;

		}

		/// <summary>
		/// UObjTiltSetting
		/// </summary>
		public MemberVar Member;

		#endregion

		#endregion
	}
}
