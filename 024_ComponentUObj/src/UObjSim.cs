/*
 * Defines six message objects, each deriving from UObjBase and giving its base constructor its own
 * UObjType id. Each keeps its payload in a public, byte-packed MemberVar struct. Every value
 * accessor override forwards straight to UObjBase, so reading or writing by member id, through a
 * byte buffer or an object, or by copying another UObjBase behaves exactly as the base class
 * defines. Only UObjServo and UObjServoSetting take an instance number and store it in the
 * inherited InstId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Component.UObj
{
	public class UObjHomeLoc : UObjBase
	{
		#region Include members

		 /// <summary>
		 /// Sequential layout with Pack = 1 keeps declaration order with no padding. Three Int32
		 /// and four Single fields therefore occupy 4*3 + 4*4 = 28 bytes.
		 /// </summary>
		 [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			/// <summary>
			/// Lat, Lng and Alt are whole numbers, not floating point. Any fractional position must
			/// be encoded by whatever code fills them.
			/// </summary>
			public Int32 Lat;
			public Int32 Lng;
			public Int32 Alt;
			public Single Declination;
			public Single Be0;
			public Single Be1;
			public Single Be2;
		}

		/// <summary>
		/// Member is a public struct field, so callers can change its fields in place without going
		/// through SetValue. A newly constructed object starts with every field zero.
		/// </summary>
		public MemberVar Member;
		#endregion

		#region Metadata

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}
		#endregion

		/// <summary>
		/// No instance id is set here, so InstId keeps whatever value the base constructor leaves.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjHomeLoc() : base(UObjType.UOBJ_HOMELOC_ID)
		{

		}


		/// <summary>
		/// This override adds no checks of its own. Handling of an unknown memId or a short buffer
		/// is entirely the base class's behavior.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, Byte[] valBuf, Int32 startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, ref object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(UObjBase uobj)
		{
			return base.SetValue(uobj);
		}

		
	}


	public class UObjGCSSetting : UObjBase
	{
		#region Include members

		 /// <summary>
		 /// Nine Byte fields packed with no padding give a 9-byte payload. Each setting must fit in
		 /// 0 to 255.
		 /// </summary>
		 [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public Byte PortNum;
			/// <summary>
			/// BaudRate is a single byte, so it cannot hold a rate such as 115200 directly. Its
			/// meaning depends on the code that reads it.
			/// </summary>
			public Byte BaudRate;
			public Byte DataBit;
			public Byte StopBit;
			public Byte Parity;
			public Byte Timeout;
			public Byte UseVCP;
			public Byte MuxPort;
			public Byte TermPort;
		}

		/// <summary>
		/// As with UObjHomeLoc, fields can be written directly through Member or through the
		/// forwarded SetValue overloads.
		/// </summary>
		public MemberVar Member;
		#endregion

		#region Metadata

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}
		#endregion

		/// <summary>
		/// The type id is the only thing distinguishing this object from the others at construction
		/// time.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjGCSSetting() : base(UObjType.UOBJ_GCSSETTING_ID)
		{

		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, Byte[] valBuf, Int32 startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, ref object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(UObjBase uobj)
		{
			return base.SetValue(uobj);
		}

		
	}


	public class UObjHILSetting : UObjBase
	{
		#region Include members

		 /// <summary>
		 /// Two packed Byte fields give a 2-byte payload.
		 /// </summary>
		 [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public Byte PortNum;
			public Byte IMUSim;
		}

		public MemberVar Member;
		#endregion

		#region Metadata

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}
		#endregion

		/// <summary>
		/// Takes no instance number, so every HIL setting object shares the InstId the base
		/// assigns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjHILSetting() : base(UObjType.UOBJ_HILSETTING_ID)
		{

		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, Byte[] valBuf, Int32 startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, ref object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(UObjBase uobj)
		{
			return base.SetValue(uobj);
		}

		
	}


	public class UObjServo : UObjBase
	{
		#region Include members

		 /// <summary>
		 /// A single UInt16 gives a 2-byte payload, with range 0 to 65535.
		 /// </summary>
		 [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public UInt16 Value;
		}

		public MemberVar Member;
		#endregion

		#region Metadata

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}
		#endregion

		/// <summary>
		/// The instance number is the only state this constructor sets. It goes into the inherited
		/// InstId.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjServo(UInt16 instId) : base(UObjType.UOBJ_SERVO_ID)
		{
			// This assignment runs after the base constructor has finished, so it replaces any
			// InstId the base set. For example, new UObjServo(3) ends with InstId 3.
			base.InstId = instId;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, Byte[] valBuf, Int32 startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, ref object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(UObjBase uobj)
		{
			return base.SetValue(uobj);
		}

		
	}


	public class UObjServoSetting : UObjBase
	{
		#region Include members

		 /// <summary>
		 /// Four UInt16 fields packed give 8 bytes. No code here keeps Min at or below Trim, Init
		 /// and Max, so any ordering of the values is accepted.
		 /// </summary>
		 [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public UInt16 Max;
			public UInt16 Min;
			public UInt16 Trim;
			public UInt16 Init;
		}

		public MemberVar Member;
		#endregion

		#region Metadata

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}
		#endregion

		/// <summary>
		/// As with UObjServo, the instance number is stored in the inherited InstId.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjServoSetting(UInt16 instId) : base(UObjType.UOBJ_SERVOSETTING_ID)
		{
			// Set after the base constructor, so the caller's instId takes effect. A servo and its
			// setting object can carry the same number.
			base.InstId = instId;
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, Byte[] valBuf, Int32 startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, ref object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(UObjBase uobj)
		{
			return base.SetValue(uobj);
		}

		
	}


	public class UObjServoSettingEx : UObjBase
	{
		#region Include members

		 /// <summary>
		 /// One UInt16 gives a 2-byte payload.
		 /// </summary>
		 [StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			public UInt16 Reverse;
		}

		public MemberVar Member;
		#endregion

		#region Metadata

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitMetaData()
		{
		}
		#endregion

		/// <summary>
		/// Unlike UObjServo and UObjServoSetting, this constructor has no instance parameter. One
		/// object of this type carries the Reverse value for whatever servos the reader maps it to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UObjServoSettingEx() : base(UObjType.UOBJ_SERVOSETTINGEX_ID)
		{

		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, Byte[] newVal, Int32 startIndex)
		{
			return base.SetValue(memId, newVal, startIndex);
		}

		/// <summary>
		/// The returned Int32 comes unchanged from UObjBase.GetValue. What it counts is defined
		/// there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, Byte[] valBuf, Int32 startIndex)
		{
			return base.GetValue(memId, valBuf, startIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(Byte memId, object newVal)
		{
			return base.SetValue(memId, newVal);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Int32 GetValue(Byte memId, ref object valBuf)
		{
			return base.GetValue(memId, ref valBuf);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool SetValue(UObjBase uobj)
		{
			// Copying from another UObjBase is done entirely by the base. No check here ensures
			// the source is also a UObjServoSettingEx.
			return base.SetValue(uobj);
		}

		
	}
}
