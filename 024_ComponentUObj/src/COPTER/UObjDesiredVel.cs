/*
 * Keeps a desired velocity as three packed floats (X, Y, Z) and exposes each axis by byte ID
 * through the UObjBase accessors. The constructor fills _varInfo with per-axis metadata, which
 * both GetValue overloads use for their returned length. Byte-array writes and copies from another
 * instance call UpdateTxData for each changed axis. Object writes build a message from the full
 * struct and queue a clone on _txQ. Unrecognized IDs are rejected without changing state.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;


namespace Component.UObj.COPTER
{
    public class UObjDesiredVel : UObjBase
    {
#pragma warning disable 1591
        /// <summary>
        /// Pack = 1 removes padding, so X, Y and Z occupy bytes 0–3, 4–7 and 8–11, which are the
        /// offsets recorded in InitMetaData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
		{
            public float X;
            public float Y;
            public float Z;
        }

        public MemberVar Member = new MemberVar();
        //-------------------
#pragma warning restore 1591

        private void InitMetaData()
        {
            byte id;

			/* X */
			id = (byte)Defines.ID.X;
			// index, length and memOffset must stay consistent with the struct; Z at index 2 has
			// offset 2 × 4 = 8.
			_varInfo[id] = new ObjMemberInfo()
            {
                index = 0,
                length = 4,
                memOffset = 0,
                VarType = EN_VAR_TYPE.Float,
                MemName = "X",
                Comment = "desired velocity X\b(NED)[rad]",
            };

			/* Y */
			id = (byte)Defines.ID.Y;
			_varInfo[id] = new ObjMemberInfo()
            {
                index = 1,
                length = 4,
                memOffset = 4,
                VarType = EN_VAR_TYPE.Float,
                MemName = "Y",
                Comment = "desired velocity Y\b(NED)[rad]",
            };

			/* Z */
			id = (byte)Defines.ID.Z;
			_varInfo[id] = new ObjMemberInfo()
            {
                index = 2,
                length = 4,
                memOffset = 8,
                VarType = EN_VAR_TYPE.Float,
                MemName = "Z",
                Comment = "desired velocity Z\b(NED)[rad]",
            };
        }

        public UObjDesiredVel() : base(UObjType.UOBJ_COPTER_DESIREDVEL_ID)
        {
            // Must run before any GetValue call, since those read lengths from _varInfo.
            InitMetaData();
        }

        //때 : 나의 메모리 멤버 중에서 원하는것으로 변경 (클래스내에서만 사용)
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            // The float is decoded from four bytes at startIndex in platform byte order, so
            // startIndex + 4 must not exceed the array length; unknown IDs return false and skip
            // UpdateTxData.
            int offset = 0;
            switch (memId)
            {
                case (byte)Defines.ID.X:
                    Member.X = BitConverter.ToSingle(newVal, startIndex);
                    break;

                case (byte)Defines.ID.Y:
                    Member.Y = BitConverter.ToSingle(newVal, startIndex);
                    break;

                case (byte)Defines.ID.Z:
                    Member.Z = BitConverter.ToSingle(newVal, startIndex);
                    break;
                

                default:
                    return false;
            }

            UpdateTxData(memId, offset);

            return true;
        }

        //때 : 나의 메모리 멤버중에서 원하는것을 읽기 (클래스내에서만 사용)
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            // Writes four bytes at startIndex, so valBuf needs room for them; the return value is
            // the registered length (4), or -1 for an unknown ID.
            switch (memId)
            {
                case (byte)Defines.ID.X:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.X), 0, valBuf, startIndex, 4);
                    break;

                case (byte)Defines.ID.Y:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.Y), 0, valBuf, startIndex, 4);
                    break;

                case (byte)Defines.ID.Z:
                    Buffer.BlockCopy(BitConverter.GetBytes(Member.Z), 0, valBuf, startIndex, 4);
                    break;
                

                default:
                    return -1;
            }
            return _varInfo[memId].length; //actual length 
        }

        //때 : Object 형태로 전달
        public override bool SetValue(byte memId, object newVal)
        {
            // Null returns false; a non-float boxed value makes the unboxing cast throw.
            if (newVal == null)
                return false;
            switch (memId)
            {
                case (byte)Defines.ID.X:
                    Member.X = (float)newVal;
                    break;

                case (byte)Defines.ID.Y:
                    Member.Y = (float)newVal;
                    break;

                case (byte)Defines.ID.Z:
                    Member.Z = (float)newVal;
                    break;
                

                default:
                    return false;
            }MsgTx.MsgData = StructToBytes(Member);
            // Read-only members produce an info request, all others a set-value command.
            MakeTxMsg(_varInfo[memId].access == EN_RXTX_ACCESS.RD_ONLY ? Defines.CMD_TYPE.SENSOR_REQ_INFO : Defines.CMD_TYPE.SENSOR_SET_VALUE);
            // Queues a copy because MsgTx is shared and rebuilt on every call.
            _txQ.Enqueue(MsgTx.Clone());
            return true;
        }

        //때 : Object 형태로 받기
        public override int GetValue(byte memId, ref object valBuf)
        {
            // valBuf receives the boxed float; the returned length comes from metadata.
            switch (memId)
            {
                case (byte)Defines.ID.X:
                    valBuf = Member.X;
                    break;

                case (byte)Defines.ID.Y:
                    valBuf = Member.Y;
                    break;

                case (byte)Defines.ID.Z:
                    valBuf = Member.Z;
                    break;
                

                default:
                    return -1;
            }
            return _varInfo[memId].length; //actual length;
        }

        public override bool SetValue(UObjBase uobj)
        {
            // Requires the exact same runtime type, which also ensures the cast below succeeds.
            if (uobj == null || uobj.GetType() != this.GetType())
                return false;

            int offset = 0;
            UObjDesiredVel Target = uobj as UObjDesiredVel;

                // Copies the axes in X, Y, Z order, calling UpdateTxData after each one.
                Member.X = Target.Member.X;
                UpdateTxData((byte)Defines.ID.X, offset);
                Member.Y = Target.Member.Y;
                UpdateTxData((byte)Defines.ID.Y, offset);
                Member.Z = Target.Member.Z;
                UpdateTxData((byte)Defines.ID.Z, offset);
            

            return true;
        }



    }
}
