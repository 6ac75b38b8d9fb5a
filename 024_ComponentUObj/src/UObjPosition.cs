/*
 * Keeps a position as three packed floats, X, Y and Z, reachable by member ids 0, 1 and 2. Values
 * can be set or read as raw bytes in host byte order or as boxed Single values. A whole record can
 * also be copied from another UObjPosition through the base CopyMemory.
 */
using UBXTypeCode;
using System;
/// <summary>
/// UObj_Position
/// 구현일자 : 2023-08-23
/// </summary>
namespace Component.UObj
{
	public class UObjPosition : UObjBase
	{
		/// <summary>
		/// Pack = 1 with sequential layout makes the struct 12 bytes: X, Y, Z with no padding.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
		public struct MemberVar
		{
			/// <summary>
			/// X
			/// <br>미터법 : M</br>
			/// <br>영국식 : F</br>
			/// </summary>
			public Single X;
			/// <summary>
			/// Y
			/// <br>미터법 : M</br>
			/// <br>영국식 : F</br>
			/// </summary>
			public Single Y;
			/// <summary>
			/// Z
			/// <br>미터법 : M</br>
			/// <br>영국식 : F</br>
			/// </summary>
			public Single Z;
		}
		public MemberVar Member;
		private void InitMetaData() 
		{

		}
		/// <summary>
		/// Gives the base the position type id and clears the three coordinates.
		/// </summary>
		public UObjPosition() : base(UObjType.UOBJ_POSITION_ID)
		{

			Member.X = 0;
			Member.Y = 0;
			Member.Z = 0;
		}
		/// <summary>
		/// Each id reads four bytes from startIndex as a float. An unknown id leaves the record
		/// unchanged but still reports true.
		/// </summary>
		public override bool SetValue(byte memId, byte[] newVal, int startIndex)
		{
			switch (memId)
			{
				case 0: Member.X = BitConverter.ToSingle(newVal, startIndex); break;
				case 1: Member.Y = BitConverter.ToSingle(newVal, startIndex); break;
				case 2: Member.Z = BitConverter.ToSingle(newVal, startIndex); break;
			}
			return true;
		}
		/// <summary>
		/// Returns the bytes written at startIndex, or 0 without writing for an unknown id.
		/// </summary>
		public override int GetValue(byte memId, byte[] valBuf, int startIndex)
		{
			switch (memId)
			{
				case 0: Buffer.BlockCopy(BitConverter.GetBytes(Member.X), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.X.GetType())); return (Int32)DataMgmt.Sizeof(Member.X.GetType());
				case 1: Buffer.BlockCopy(BitConverter.GetBytes(Member.Y), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Y.GetType())); return (Int32)DataMgmt.Sizeof(Member.Y.GetType());
				case 2: Buffer.BlockCopy(BitConverter.GetBytes(Member.Z), 0, valBuf, startIndex, (Int32)DataMgmt.Sizeof(Member.Z.GetType())); return (Int32)DataMgmt.Sizeof(Member.Z.GetType());
			}
			return 0;
		}
		/// <summary>
		/// Only a boxed Single is accepted; a boxed int or double throws InvalidCastException.
		/// </summary>
		public override bool SetValue(byte memId, object newVal)
		{
			switch (memId)
			{
				case 0: Member.X = (Single)newVal; break;
				case 1: Member.Y = (Single)newVal; break;
				case 2: Member.Z = (Single)newVal; break;
			}
			return true;
		}
		/// <summary>
		/// Unknown ids return 0 and leave valBuf unchanged.
		/// </summary>
		public override int GetValue(byte memId, ref object valBuf)
		{
			switch (memId)
			{
				case 0: valBuf = Member.X; return (Int32)DataMgmt.Sizeof(Member.X.GetType());
				case 1: valBuf = Member.Y; return (Int32)DataMgmt.Sizeof(Member.Y.GetType());
				case 2: valBuf = Member.Z; return (Int32)DataMgmt.Sizeof(Member.Z.GetType());
			}
			return 0;
		}
		/// <summary>
		/// Throws InvalidCastException unless uobj is a UObjPosition.
		/// </summary>
		public override bool SetValue(UObjBase uobj)
		{
			UObjPosition castObj = (UObjPosition)uobj;
			CopyMemory(ref Member, ref castObj.Member, (UInt32)SizeOfIngotObject);
			return true;
		}
	}
}
