using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Component.UObj.VTOL
{
	/// <summary>
	/// airframe parameters
	/// </summary>
	public class UObjAirframe : UObjBase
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
		public UObjAirframe() : base(UObjType.UOBJ_VTOL_AIRFRAME_ID)
		{
			InitMetaData();
		}

		/// <summary>
		/// Member packs to 8 bytes, one per MSGID 1 to 8 in field order. MixGain at offset 5 is the
		/// only signed member, so a raw byte above 127 reads as negative.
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
			public byte VTOLType;

			/// <summary>
			/// MSGID = 2
			/// </summary>
			public byte TiltType;

			/// <summary>
			/// MSGID = 3
			/// </summary>
			public byte Geometry;

			/// <summary>
			/// MSGID = 4
			/// </summary>
			public byte WingType;

			/// <summary>
			/// MSGID = 5
			/// </summary>
			public byte RudType;

			/// <summary>
			/// MSGID = 6
			/// </summary>
			public sbyte MixGain;

			/// <summary>
			/// MSGID = 7
			/// </summary>
			public byte RudMix;

			/// <summary>
			/// MSGID = 8
			/// </summary>
			public byte FlapMix;

		}

		/// <summary>
		/// airframe parameters
		/// </summary>
		public MemberVar Member;

		#endregion

		#endregion
	}
}
