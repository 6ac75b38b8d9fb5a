/*
 * Defines six fixed-wing data object classes. Each one pairs a byte-packed MemberVar struct, held
 * in a public Member field, with a constructor that passes its own UObjType id to UObjBase. The
 * SetValue and GetValue overloads all forward their arguments unchanged to UObjBase, so any lookup
 * by memId, byte copying or object conversion happens in the base class. Every method is marked
 * NoInlining, so the JIT keeps each one as a separate call rather than folding it into its caller.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace Component.UObj
{
	namespace FIXEDWING
	{
		/// <summary>
		/// Holds eleven bytes of status: three 16-bit signed values followed by five single-byte
		/// fields.
		/// </summary>
		public class UObjCtrlStatus : UObjBase
		{
			/// <summary>
			/// Pack = 1 removes the trailing padding byte. The fields sit at offsets 0, 2 and 4 for
			/// the shorts, then 6 to 10 for the bytes, so the marshalled size is 11 rather than the
			/// 12 that default packing would give.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public struct MemberVar
			{
				public short HighestSpd;
				public short TargetSpd;
				public short NewTargetSpd;
				public byte XTrackEn;
				public byte AutoLand;
				public byte ThrSuppressed;
				public byte TkfPitch;
				public byte TkfCpltAlt;
			};
			
			/// <summary>
			/// A value-type field, so reading Member yields a copy. Fields must be assigned through
			/// Member itself, for example Member.TargetSpd, to change this object.
			/// </summary>
			public MemberVar Member;
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			void InitMetaData()
			{}
			
			/// <summary>
			/// Tags the instance with UOBJ_FIXEDWING_CTRLSTATUS_ID before anything else runs; the
			/// constructor body is empty.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public UObjCtrlStatus() : base(UObjType.UOBJ_FIXEDWING_CTRLSTATUS_ID)
			{}
			
			/// <summary>
			/// This override and the four below it add no logic. Each returns whatever the matching
			/// UObjBase method returns for the same arguments.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, byte[] newVal, int startIndex)
			{ return base.SetValue(memId, newVal, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, byte[] valBuf, int startIndex)
			{ return base.GetValue(memId, valBuf, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, object newVal)
			{ return base.SetValue(memId, newVal); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, ref object valBuf)
			{ return base.GetValue(memId, ref valBuf); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(UObjBase uobj)
			{ return base.SetValue(uobj); }
		}
		
		/// <summary>
		/// Holds four single-precision floats, 16 bytes in total.
		/// </summary>
		public class UObjStabSetting : UObjBase
		{
			/// <summary>
			/// With only 4-byte fields there is no padding either way: Roll is at offset 0, Pitch
			/// at 4, Yaw at 8 and RollComp at 12.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public struct MemberVar
			{
				public float Roll;
				public float Pitch;
				public float Yaw;
				public float RollComp;
			};
			
			public MemberVar Member;
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			void InitMetaData()
			{}
			
			/// <summary>
			/// Passes UOBJ_FIXEDWING_STABSETTING_ID to the base constructor, which distinguishes
			/// this class from its siblings.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public UObjStabSetting() : base(UObjType.UOBJ_FIXEDWING_STABSETTING_ID)
			{}
			
			/// <summary>
			/// Pure pass-through to UObjBase, like the other overloads in this class.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, byte[] newVal, int startIndex)
			{ return base.SetValue(memId, newVal, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, byte[] valBuf, int startIndex)
			{ return base.GetValue(memId, valBuf, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, object newVal)
			{ return base.SetValue(memId, newVal); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, ref object valBuf)
			{ return base.GetValue(memId, ref valBuf); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(UObjBase uobj)
			{ return base.SetValue(uobj); }
		}
		
		/// <summary>
		/// Holds a 4-byte record: one unsigned 16-bit value and two bytes.
		/// </summary>
		public class UObjSteerCtrl : UObjBase
		{
			/// <summary>
			/// GndSteerRate occupies offsets 0 to 1, GndSteerAlt offset 2 and MinGndSpd offset 3.
			/// GndSteerRate is unsigned, so it ranges from 0 to 65535.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public struct MemberVar
			{
				public UInt16 GndSteerRate;
				public byte GndSteerAlt;
				public byte MinGndSpd;
			};
			
			public MemberVar Member;
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			void InitMetaData()
			{}
			
			/// <summary>
			/// Registers this instance under UOBJ_FIXEDWING_STEERCTRL_ID.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public UObjSteerCtrl() : base(UObjType.UOBJ_FIXEDWING_STEERCTRL_ID)
			{}
			
			/// <summary>
			/// Forwards to UObjBase without checking memId or the buffer bounds itself.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, byte[] newVal, int startIndex)
			{ return base.SetValue(memId, newVal, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, byte[] valBuf, int startIndex)
			{ return base.GetValue(memId, valBuf, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, object newVal)
			{ return base.SetValue(memId, newVal); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, ref object valBuf)
			{ return base.GetValue(memId, ref valBuf); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(UObjBase uobj)
			{ return base.SetValue(uobj); }
		}
		
		/// <summary>
		/// Mixes a float, two bytes and two signed 16-bit values in a 10-byte record.
		/// </summary>
		public class UObjSteerState : UObjBase
		{
			/// <summary>
			/// LockedCourseErr is at offset 0, IsCourseLocked at 4, IsGndSteer at 5, Steering at 6
			/// and Rudder at 8, giving 10 bytes. The two bytes keep the Int16 fields 2-byte aligned
			/// even without packing.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public struct MemberVar
			{
				/// <summary>
				/// The two flags after this field are plain bytes rather than bool, so each one
				/// takes exactly one byte in the layout.
				/// </summary>
				public float LockedCourseErr;
				public byte IsCourseLocked;
				public byte IsGndSteer;
				public Int16 Steering;
				public Int16 Rudder;
			};
			
			public MemberVar Member;
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			void InitMetaData()
			{}
			
			/// <summary>
			/// Uses UOBJ_FIXEDWING_STEERSTATE_ID as the type id handed to the base.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public UObjSteerState() : base(UObjType.UOBJ_FIXEDWING_STEERSTATE_ID)
			{}
			
			/// <summary>
			/// Like every overload here, this delegates entirely to UObjBase.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, byte[] newVal, int startIndex)
			{ return base.SetValue(memId, newVal, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, byte[] valBuf, int startIndex)
			{ return base.GetValue(memId, valBuf, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, object newVal)
			{ return base.SetValue(memId, newVal); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, ref object valBuf)
			{ return base.GetValue(memId, ref valBuf); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(UObjBase uobj)
			{ return base.SetValue(uobj); }
		}

		/// <summary>
		/// Eight one-byte fields, so each field's offset equals its position: Cruise is at 0 and
		/// SlewRate at 7.
		/// </summary>
		public class UObjThrSetting : UObjBase
		{
			/// <summary>
			/// Every field is a byte, so each holds a value from 0 to 255 and packing changes
			/// nothing in this 8-byte layout.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public struct MemberVar
			{
				public byte Cruise;
				public byte Climb;
				public byte Descent;
				public byte Approach;
				public byte Land;
				public byte Idling;
				public byte Max;
				public byte SlewRate;
			};
			
			public MemberVar Member;
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			void InitMetaData()
			{}
			
			/// <summary>
			/// Registers this instance under UOBJ_FIXEDWING_THRSETTING_ID.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public UObjThrSetting() : base(UObjType.UOBJ_FIXEDWING_THRSETTING_ID)
			{}
			
			/// <summary>
			/// Behaviour is entirely that of UObjBase for all five overloads.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, byte[] newVal, int startIndex)
			{ return base.SetValue(memId, newVal, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, byte[] valBuf, int startIndex)
			{ return base.GetValue(memId, valBuf, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, object newVal)
			{ return base.SetValue(memId, newVal); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, ref object valBuf)
			{ return base.GetValue(memId, ref valBuf); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(UObjBase uobj)
			{ return base.SetValue(uobj); }
		}
		
		/// <summary>
		/// Seven speed bytes plus WpRadius occupy offsets 0 to 7, and RtlAlt follows as an unsigned
		/// 16-bit value.
		/// </summary>
		public class UObjFlightSetting : UObjBase
		{
			/// <summary>
			/// RtlAlt lands at offset 8, so the struct is 10 bytes. The speed fields are bytes and
			/// are capped at 255, while RtlAlt can reach 65535.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 1)]
			public struct MemberVar
			{
				public byte ScalingSpd;
				public byte ApproachSpd;
				public byte CruiseSpd;
				public byte DescentSpd;
				public byte ClimbSpd;
				public byte MaxSpd;
				public byte MinSpd;
				public byte WpRadius;
				public UInt16 RtlAlt;
			};
			
			public MemberVar Member;
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			void InitMetaData()
			{}
			
			/// <summary>
			/// Tags the instance with UOBJ_FIXEDWING_FLIGHTSETTING_ID.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public UObjFlightSetting() : base(UObjType.UOBJ_FIXEDWING_FLIGHTSETTING_ID)
			{}
			
			/// <summary>
			/// Delegates to UObjBase, as the other overloads in this class do.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, byte[] newVal, int startIndex)
			{ return base.SetValue(memId, newVal, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, byte[] valBuf, int startIndex)
			{ return base.GetValue(memId, valBuf, startIndex); }

			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(byte memId, object newVal)
			{ return base.SetValue(memId, newVal); }
			
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override int GetValue(byte memId, ref object valBuf)
			{ return base.GetValue(memId, ref valBuf); }
			
			/// <summary>
			/// Copying from another object is also left to UObjBase; this override adds no type
			/// check of its own.
			/// </summary>
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			public override bool SetValue(UObjBase uobj)
			{ return base.SetValue(uobj); }
		}
	}
}
