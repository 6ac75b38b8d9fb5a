/*
 * Stores one navigation-solution record and exposes its fifteen fields to the base class by member
 * ids 0 to 14. The fields are attitude, north-east-down velocity and position, gyro and Z
 * accelerometer bias, altitude drift and a timestamp. Field widths are mixed: 2-byte integers,
 * 4-byte integers, one float and a 4-byte unsigned timestamp. Each id must therefore be read or
 * written with the width of its own field, whether through raw bytes in host order or boxed
 * values. Every switch lists ids in struct order. A whole record can be taken from another UObjINS
 * through the base CopyMemory.
 */
using UBXTypeCode;
using System;
/// <summary>
/// UObj_INS
/// 구현일자 : 2023-08-21
/// </summary>
namespace Component.UObj
{
	public class UObjINS : UObjBase
	{
		/// <summary>
		/// Pack = 1 removes padding, so the struct is 40 bytes in declaration order. That is 2-byte
		/// attitude (6), 2-byte velocity (6), 4-byte position (12), 2-byte bias terms (8), then the
		/// float BAltDrift (4) and TS (4).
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
			/// VelN
			/// <br>미터법 : M/Sec</br>
			/// <br>영국식 : F/Sec</br>
			/// </summary>
			public Int16 VelN;
			/// <summary>
			/// VelE
			/// <br>미터법 : M/Sec</br>
			/// <br>영국식 : F/Sec</br>
			/// </summary>
			public Int16 VelE;
			/// <summary>
			/// VelD
			/// <br>미터법 : M/Sec</br>
			/// <br>영국식 : F/Sec</br>
			/// </summary>
			public Int16 VelD;
			/// <summary>
			/// PosN
			/// <br>미터법 : M</br>
			/// <br>영국식 : F</br>
			/// </summary>
			public Int32 PosN;
			/// <summary>
			/// PosE
			/// <br>미터법 : M</br>
			/// <br>영국식 : F</br>
			/// </summary>
			public Int32 PosE;
			/// <summary>
			/// PosD
			/// <br>미터법 : M</br>
			/// <br>영국식 : F</br>
			/// </summary>
			public Int32 PosD;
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
			/// ABiasZ
			/// <br>미터법 : M/S²</br>
			/// <br>영국식 : F/S²</br>
			/// </summary>
			public Int16 ABiasZ;
			/// <summary>
			/// BAltDrift
			/// <br>미터법 : M</br>
			/// <br>영국식 : m</br>
			/// </summary>
			public Single BAltDrift;
			/// <summary>
			/// TS
			/// <br>미터법 : Sec</br>
			/// <br>영국식 : Sec</br>
			/// </summary>
			public UInt32 TS;
		}
		/// <summary>
		/// Public and writable directly, so code outside the member-id methods can change it too.
		/// </summary>
		public MemberVar Member;
		private void InitMetaData() 
		{

		}
		/// <summary>
		/// Hands the INS type id to the base and sets all fifteen fields to zero.
		/// </summary>
		public UObjINS() : base(UObjType.UOBJ_INS_ID)
		{

			Member.Roll = 0;
			Member.Pitch = 0;
			Member.Yaw = 0;
			Member.VelN = 0;
			Member.VelE = 0;
			Member.VelD = 0;
			Member.PosN = 0;
			Member.PosE = 0;
			Member.PosD = 0;
			Member.GBiasX = 0;
			Member.GBiasY = 0;
			Member.GBiasZ = 0;
			Member.ABiasZ = 0;
			Member.BAltDrift = 0;
			Member.TS = 0;
		}
		/// <summary>
		/// Decodes the field for memId from newVal at startIndex, using that field's width in host
		/// byte order. Ids 0–5 and 9–12 read 2 bytes, 6–8 read 4-byte signed integers, 13 reads a
		/// float and 14 a 4-byte unsigned value. Ids above 14 change nothing but still return true.
		/// </summary>
		public override bool SetValue(byte memId, byte[] newVal, int startIndex)
		{
			switch (memId)
			{
				case 0: Member.Roll = BitConverter.ToInt16(newVal, startIndex); break;
				case 1: Member.Pitch = BitConverter.ToInt16(newVal, startIndex); break;
				case 2: Member.Yaw = BitConverter.ToUInt16(newVal, startIndex); break;
				case 3: Member.VelN = BitConverter.ToInt16(newVal, startIndex); break;
				case 4: Member.VelE = BitConverter.ToInt16(newVal, startIndex); break;
				case 5: Member.VelD = BitConverter.ToInt16(newVal, startIndex); break;
				// Positions are the only 4-byte signed integers in the record. For example, bytes
				// {0xE8, 0x03, 0x00, 0x00} give PosN = 1000 on a little-endian host.
				case 6: Member.PosN = BitConverter.ToInt32(newVal, startIndex); break;
				case 7: Member.PosE = BitConverter.ToInt32(newVal, startIndex); break;
				case 8: Member.PosD = BitConverter.ToInt32(newVal, startIndex); break;
				case 9: Member.GBiasX = BitConverter.ToInt16(newVal, startIndex); break;
				case 10: Member.GBiasY = BitConverter.ToInt16(newVal, startIndex); break;
				case 11: Member.GBiasZ = BitConverter.ToInt16(newVal, startIndex); break;
				case 12: Member.ABiasZ = BitConverter.ToInt16(newVal, startIndex); break;
				// BAltDrift is the only float here, so its four bytes are read as IEEE single
				// precision rather than as an integer.
				case 13: Member.BAltDrift = BitConverter.ToSingle(newVal, startIndex); break;
				case 14: Member.TS = BitConverter.ToUInt32(newVal, startIndex); break;
			}
			return true;
		}
		/// <summary>
		/// Copies the field's bytes into valBuf at startIndex and returns the count DataMgmt.Sizeof
		/// gives for its type. Because widths differ by id, a caller packing several ids one after
		/// another must advance by each returned value, not by a fixed step. An unknown id writes
		/// nothing and returns 0.
		/// </summary>
		public override int GetValue(byte memId, byte[] valBuf, int startIndex)
		{
			switch (memId)
			{
				case 0: Buffer.BlockCopy(BitConverter.GetBytes(Member.Roll), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Roll.GetType())); return (Int32)DataMgmt.Sizeof(Member.Roll.GetType());
				case 1: Buffer.BlockCopy(BitConverter.GetBytes(Member.Pitch), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Pitch.GetType())); return (Int32)DataMgmt.Sizeof(Member.Pitch.GetType());
				case 2: Buffer.BlockCopy(BitConverter.GetBytes(Member.Yaw), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Yaw.GetType())); return (Int32)DataMgmt.Sizeof(Member.Yaw.GetType());
				case 3: Buffer.BlockCopy(BitConverter.GetBytes(Member.VelN), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.VelN.GetType())); return (Int32)DataMgmt.Sizeof(Member.VelN.GetType());
				case 4: Buffer.BlockCopy(BitConverter.GetBytes(Member.VelE), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.VelE.GetType())); return (Int32)DataMgmt.Sizeof(Member.VelE.GetType());
				case 5: Buffer.BlockCopy(BitConverter.GetBytes(Member.VelD), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.VelD.GetType())); return (Int32)DataMgmt.Sizeof(Member.VelD.GetType());
				// From here the copied length changes from the 2-byte velocity fields to the
				// 4-byte position fields.
				case 6: Buffer.BlockCopy(BitConverter.GetBytes(Member.PosN), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.PosN.GetType())); return (Int32)DataMgmt.Sizeof(Member.PosN.GetType());
				case 7: Buffer.BlockCopy(BitConverter.GetBytes(Member.PosE), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.PosE.GetType())); return (Int32)DataMgmt.Sizeof(Member.PosE.GetType());
				case 8: Buffer.BlockCopy(BitConverter.GetBytes(Member.PosD), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.PosD.GetType())); return (Int32)DataMgmt.Sizeof(Member.PosD.GetType());
				case 9: Buffer.BlockCopy(BitConverter.GetBytes(Member.GBiasX), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.GBiasX.GetType())); return (Int32)DataMgmt.Sizeof(Member.GBiasX.GetType());
				case 10: Buffer.BlockCopy(BitConverter.GetBytes(Member.GBiasY), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.GBiasY.GetType())); return (Int32)DataMgmt.Sizeof(Member.GBiasY.GetType());
				case 11: Buffer.BlockCopy(BitConverter.GetBytes(Member.GBiasZ), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.GBiasZ.GetType())); return (Int32)DataMgmt.Sizeof(Member.GBiasZ.GetType());
				case 12: Buffer.BlockCopy(BitConverter.GetBytes(Member.ABiasZ), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.ABiasZ.GetType())); return (Int32)DataMgmt.Sizeof(Member.ABiasZ.GetType());
				// The float is copied with its bit pattern unchanged, by way of
				// BitConverter.GetBytes(Single).
				case 13: Buffer.BlockCopy(BitConverter.GetBytes(Member.BAltDrift), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.BAltDrift.GetType())); return (Int32)DataMgmt.Sizeof(Member.BAltDrift.GetType());
				case 14: Buffer.BlockCopy(BitConverter.GetBytes(Member.TS), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.TS.GetType())); return (Int32)DataMgmt.Sizeof(Member.TS.GetType());
			}
			return 0;
		}
		/// <summary>
		/// Each case unboxes to one exact type. Passing a boxed Int32 for a 2-byte field such as
		/// VelN, or a boxed double for BAltDrift, throws InvalidCastException, and null throws
		/// NullReferenceException. An id above 14 does nothing and returns true.
		/// </summary>
		public override bool SetValue(byte memId, object newVal)
		{
			switch (memId)
			{
				case 0: Member.Roll = (Int16)newVal; break;
				case 1: Member.Pitch = (Int16)newVal; break;
				case 2: Member.Yaw = (UInt16)newVal; break;
				case 3: Member.VelN = (Int16)newVal; break;
				case 4: Member.VelE = (Int16)newVal; break;
				case 5: Member.VelD = (Int16)newVal; break;
				// Positions need a boxed Int32; a boxed Int16 throws here even though its value
				// would fit.
				case 6: Member.PosN = (Int32)newVal; break;
				case 7: Member.PosE = (Int32)newVal; break;
				case 8: Member.PosD = (Int32)newVal; break;
				case 9: Member.GBiasX = (Int16)newVal; break;
				case 10: Member.GBiasY = (Int16)newVal; break;
				case 11: Member.GBiasZ = (Int16)newVal; break;
				case 12: Member.ABiasZ = (Int16)newVal; break;
				// BAltDrift must arrive boxed as Single.
				case 13: Member.BAltDrift = (Single)newVal; break;
				case 14: Member.TS = (UInt32)newVal; break;
			}
			return true;
		}
		/// <summary>
		/// Boxes the field into valBuf, so the object's runtime type matches the field's type, and
		/// returns the same size the byte-array GetValue returns. An unknown id leaves valBuf
		/// untouched and returns 0.
		/// </summary>
		public override int GetValue(byte memId, ref object valBuf)
		{
			switch (memId)
			{
				case 0: valBuf = Member.Roll; return (Int32)DataMgmt.Sizeof(Member.Roll.GetType());
				case 1: valBuf = Member.Pitch; return (Int32)DataMgmt.Sizeof(Member.Pitch.GetType());
				case 2: valBuf = Member.Yaw; return (Int32)DataMgmt.Sizeof(Member.Yaw.GetType());
				case 3: valBuf = Member.VelN; return (Int32)DataMgmt.Sizeof(Member.VelN.GetType());
				case 4: valBuf = Member.VelE; return (Int32)DataMgmt.Sizeof(Member.VelE.GetType());
				case 5: valBuf = Member.VelD; return (Int32)DataMgmt.Sizeof(Member.VelD.GetType());
				case 6: valBuf = Member.PosN; return (Int32)DataMgmt.Sizeof(Member.PosN.GetType());
				case 7: valBuf = Member.PosE; return (Int32)DataMgmt.Sizeof(Member.PosE.GetType());
				case 8: valBuf = Member.PosD; return (Int32)DataMgmt.Sizeof(Member.PosD.GetType());
				case 9: valBuf = Member.GBiasX; return (Int32)DataMgmt.Sizeof(Member.GBiasX.GetType());
				case 10: valBuf = Member.GBiasY; return (Int32)DataMgmt.Sizeof(Member.GBiasY.GetType());
				case 11: valBuf = Member.GBiasZ; return (Int32)DataMgmt.Sizeof(Member.GBiasZ.GetType());
				case 12: valBuf = Member.ABiasZ; return (Int32)DataMgmt.Sizeof(Member.ABiasZ.GetType());
				case 13: valBuf = Member.BAltDrift; return (Int32)DataMgmt.Sizeof(Member.BAltDrift.GetType());
				case 14: valBuf = Member.TS; return (Int32)DataMgmt.Sizeof(Member.TS.GetType());
			}
			return 0;
		}
		/// <summary>
		/// Overwrites the whole record from another instance. A different UObjBase subclass throws
		/// InvalidCastException at the cast. The copy length is the base SizeOfIngotObject.
		/// </summary>
		public override bool SetValue(UObjBase uobj)
		{
			UObjINS castObj = (UObjINS)uobj;
			CopyMemory(ref Member, ref castObj.Member, (UInt32)SizeOfIngotObject);
			return true;
		}
	}
}
