/*
 * Holds one attitude record in a packed struct and lets the base class reach each field by a
 * member id from 0 to 6: roll, pitch, yaw, three gyro bias terms and a timestamp. There are two
 * ways in. The byte path decodes or encodes raw field bytes in the host's byte order. The object
 * path boxes and unboxes field values. A whole record can also be copied from another UObjAHRS
 * through the base CopyMemory. All four switches use the same id-to-field order as the struct, so
 * reordering fields means updating every switch together.
 */
using UBXTypeCode;
using System;
/// <summary>
/// UObj_AHRS
/// 구현일자 : 2023-08-21
/// </summary>
namespace Component.UObj
{
	public class UObjAHRS : UObjBase
	{
		/// <summary>
		/// Sequential layout with Pack = 1 keeps the fields in declaration order with no padding,
		/// so the struct is 16 bytes: six 2-byte fields followed by the 4-byte TS.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			/// <summary>
			/// Roll
			/// <br>미터법 : Deg</br>
			/// <br>영국식 : Deg</br>
			/// </summary>
			public Int16 Roll;
			/// <summary>
			/// Pitch
			/// <br>미터법 : Deg</br>
			/// <br>영국식 : Deg</br>
			/// </summary>
			public Int16 Pitch;
			/// <summary>
			/// Yaw
			/// <br>미터법 : Deg</br>
			/// <br>영국식 : Deg</br>
			/// </summary>
			public UInt16 Yaw;
			/// <summary>
			/// GBiasX
			/// <br>미터법 : 초당</br>
			/// <br>영국식 : Rad/Sec</br>
			/// </summary>
			public Int16 GBiasX;
			/// <summary>
			/// GBiasY
			/// <br>미터법 : 초당</br>
			/// <br>영국식 : Rad/Sec</br>
			/// </summary>
			public Int16 GBiasY;
			/// <summary>
			/// GBiasZ
			/// <br>미터법 : 초당</br>
			/// <br>영국식 : Rad/Sec</br>
			/// </summary>
			public Int16 GBiasZ;
			/// <summary>
			/// TS
			/// <br>미터법 : Sec</br>
			/// <br>영국식 : Sec</br>
			/// </summary>
			public UInt32 TS;
		}
		/// <summary>
		/// Public, so callers can read or write fields directly as well as through the member-id
		/// methods below.
		/// </summary>
		public MemberVar Member;
		private void InitMetaData() 
		{

		}
		/// <summary>
		/// Passes the AHRS type id to the base and then sets every field to zero.
		/// </summary>
		public UObjAHRS() : base(UObjType.UOBJ_AHRS_ID)
		{

			Member.Roll = 0;
			Member.Pitch = 0;
			Member.Yaw = 0;
			Member.GBiasX = 0;
			Member.GBiasY = 0;
			Member.GBiasZ = 0;
			Member.TS = 0;
		}
		/// <summary>
		/// Decodes one field from newVal starting at startIndex, in host byte order. For example,
		/// bytes {0x10, 0x00} with memId 0 give Roll = 16 on a little-endian host. BitConverter
		/// throws if too few bytes remain after startIndex. An id outside 0–6 changes nothing yet
		/// still returns true.
		/// </summary>
		public override bool SetValue(byte memId, byte[] newVal, int startIndex)
		{
			switch (memId)
			{
				case 0: Member.Roll = BitConverter.ToInt16(newVal, startIndex); break;
				case 1: Member.Pitch = BitConverter.ToInt16(newVal, startIndex); break;
				case 2: Member.Yaw = BitConverter.ToUInt16(newVal, startIndex); break;
				case 3: Member.GBiasX = BitConverter.ToInt16(newVal, startIndex); break;
				case 4: Member.GBiasY = BitConverter.ToInt16(newVal, startIndex); break;
				case 5: Member.GBiasZ = BitConverter.ToInt16(newVal, startIndex); break;
				case 6: Member.TS = BitConverter.ToUInt32(newVal, startIndex); break;
			}
			return true;
		}
		/// <summary>
		/// Copies the chosen field's bytes into valBuf at startIndex. It returns the count
		/// DataMgmt.Sizeof gives for that field's type, the same count handed to BlockCopy. An
		/// unknown id writes nothing and returns 0.
		/// </summary>
		public override int GetValue(byte memId, byte[] valBuf, int startIndex)
		{
			switch (memId)
			{
				case 0: Buffer.BlockCopy(BitConverter.GetBytes(Member.Roll), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Roll.GetType())); return (Int32)DataMgmt.Sizeof(Member.Roll.GetType());
				case 1: Buffer.BlockCopy(BitConverter.GetBytes(Member.Pitch), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Pitch.GetType())); return (Int32)DataMgmt.Sizeof(Member.Pitch.GetType());
				case 2: Buffer.BlockCopy(BitConverter.GetBytes(Member.Yaw), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Yaw.GetType())); return (Int32)DataMgmt.Sizeof(Member.Yaw.GetType());
				case 3: Buffer.BlockCopy(BitConverter.GetBytes(Member.GBiasX), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.GBiasX.GetType())); return (Int32)DataMgmt.Sizeof(Member.GBiasX.GetType());
				case 4: Buffer.BlockCopy(BitConverter.GetBytes(Member.GBiasY), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.GBiasY.GetType())); return (Int32)DataMgmt.Sizeof(Member.GBiasY.GetType());
				case 5: Buffer.BlockCopy(BitConverter.GetBytes(Member.GBiasZ), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.GBiasZ.GetType())); return (Int32)DataMgmt.Sizeof(Member.GBiasZ.GetType());
				case 6: Buffer.BlockCopy(BitConverter.GetBytes(Member.TS), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.TS.GetType())); return (Int32)DataMgmt.Sizeof(Member.TS.GetType());
			}
			return 0;
		}
		/// <summary>
		/// Each unboxing cast needs the exact boxed type. A boxed Int32 passed for Roll throws
		/// InvalidCastException, and null throws NullReferenceException.
		/// </summary>
		public override bool SetValue(byte memId, object newVal)
		{
			switch (memId)
			{
				case 0: Member.Roll = (Int16)newVal; break;
				case 1: Member.Pitch = (Int16)newVal; break;
				case 2: Member.Yaw = (UInt16)newVal; break;
				case 3: Member.GBiasX = (Int16)newVal; break;
				case 4: Member.GBiasY = (Int16)newVal; break;
				case 5: Member.GBiasZ = (Int16)newVal; break;
				case 6: Member.TS = (UInt32)newVal; break;
			}
			return true;
		}
		/// <summary>
		/// Boxes the field into valBuf and returns the same size as the byte-array GetValue. An
		/// unknown id leaves valBuf as it was and returns 0.
		/// </summary>
		public override int GetValue(byte memId, ref object valBuf)
		{
			switch (memId)
			{
				case 0: valBuf = Member.Roll; return (Int32)DataMgmt.Sizeof(Member.Roll.GetType());
				case 1: valBuf = Member.Pitch; return (Int32)DataMgmt.Sizeof(Member.Pitch.GetType());
				case 2: valBuf = Member.Yaw; return (Int32)DataMgmt.Sizeof(Member.Yaw.GetType());
				case 3: valBuf = Member.GBiasX; return (Int32)DataMgmt.Sizeof(Member.GBiasX.GetType());
				case 4: valBuf = Member.GBiasY; return (Int32)DataMgmt.Sizeof(Member.GBiasY.GetType());
				case 5: valBuf = Member.GBiasZ; return (Int32)DataMgmt.Sizeof(Member.GBiasZ.GetType());
				case 6: valBuf = Member.TS; return (Int32)DataMgmt.Sizeof(Member.TS.GetType());
			}
			return 0;
		}
		/// <summary>
		/// Replaces the whole record from another instance. Any other UObjBase subclass throws
		/// InvalidCastException at the cast. The copy length comes from the base SizeOfIngotObject,
		/// not from this struct.
		/// </summary>
		public override bool SetValue(UObjBase uobj)
		{
			UObjAHRS castObj = (UObjAHRS)uobj;
			CopyMemory(ref Member, ref castObj.Member, (UInt32)SizeOfIngotObject);
			return true;
		}
	}
}
