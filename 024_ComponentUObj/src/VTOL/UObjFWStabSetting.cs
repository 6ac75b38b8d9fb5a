/*
 * Defines a VTOL data object that keeps four float values in the packed MemberVar field (16 bytes,
 * with no padding under Pack=1) and registers itself with the base class under
 * UObjType.UOBJ_VTOL_FWSTABSETTING_ID. Every get and set override forwards its arguments to
 * UObjBase unchanged, so any reading or writing of member values happens there.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Component.UObj.VTOL
{
	public class UObjFWStabSetting : UObjBase
	{
		#region MetaData

		/// <summary>
		/// Has no body, so construction does nothing beyond what the base constructor does with the
		/// type id.
		/// </summary>
		private void InitMetaData()
		{
		}

		#endregion

		#region Method
		/// <summary>
		/// Construction function
		/// </summary>
		public UObjFWStabSetting() : base(UObjType.UOBJ_VTOL_FWSTABSETTING_ID)
		{
			InitMetaData();
		}

		/// <summary>
		/// None of these overrides adds checks or conversion; each returns whatever the base method
		/// produces.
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
			public float Roll;

			/// <summary>
			/// MSGID = 2
			/// </summary>
			public float Pitch;

			/// <summary>
			/// MSGID = 3
			/// </summary>
			public float Yaw;

			/// <summary>
			/// MSGID = 4
			/// </summary>
			public float RollComp;

		}

		/// <summary>
		/// UObjFWStabSetting
		/// </summary>
		public MemberVar Member;

		#endregion

		#endregion
	}
}
