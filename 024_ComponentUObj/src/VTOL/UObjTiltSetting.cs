using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Component.UObj.VTOL
{
	/// <summary>
	/// Four single-byte members, MSGID 1 to 4, are packed into 4 bytes at offsets 0 to 3 in field
	/// order.
	/// </summary>
	public class UObjTiltSetting : UObjBase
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
		public UObjTiltSetting()
		{
			InitMetaData();
		}

		public override bool SetValue(
			byte memId, 
			byte[] newVal,
			int startIndex)
		{
			// Returns true for every input without storing it.
			return true;
		}

		public override int GetValue(
			byte memId, 
			byte[] valBuf,
			int startIndex)
		{
			return 0;
		}

		public override bool SetValue(
			byte memId,
			Object newVal)
		{
			return true;
		}

		public override int GetValue(
			byte memId,
			ref Object valBuf)
		{
			// valBuf is left as passed in, and the result is 0 for every memId.
			return 0;
		}

		public override bool SetValue(
			UObjBase uobj)
		{
			return true;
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
