/*
 * Holds magnetometer calibration: a hard iron offset vector plus the diagonal and off-diagonal
 * terms of a soft iron matrix, nine floats in all. The constructor stores the instance id through
 * UObjBase and then calls InitMetaData. That method sets the name, type id 12, member count 9 and
 * a 36-byte size, and registers ids 0 to 8 with byte offsets. Reads and writes go through the
 * forwarding overrides to UObjBase, which relies on that metadata to find each member.
 */
namespace Component.UObj
{
    using Msg;
    using System.Runtime.InteropServices;

    public class UObjMagCalib : UObjBase
    {
        /// <summary>
        /// Field storage whose packed order fixes the offsets 0 to 32 used in InitMetaData.
        /// </summary>
        public MemberVar Member;
        
        /// <summary>
        /// The fields come in three groups of three: Offset at 0, 4 and 8, Diag at 12, 16 and 20,
        /// and Offdiag at 24, 28 and 32. The last float ends at 32 + 4 = 36, which equals 9 × 4 and
        /// is the UObjSize. The member count of 9 matches the nine entries. Adding or reordering a
        /// field means changing its offset, MemberAmount and UObjSize together.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitMetaData()
        {
            this.UObjName = "MagCalib";
            this.UObjTypeId = ((ushort)(12));
            this.MemberAmount = ((byte)(9));
            this.UObjSize = ((ushort)(36));
            this.MemberDict.Add(((byte)(0)), new MemberInfo("OffsetX", "float", this.Member.OffsetX, 1, 0, false));
            this.MemberDict.Add(((byte)(1)), new MemberInfo("OffsetY", "float", this.Member.OffsetY, 1, 4, false));
            this.MemberDict.Add(((byte)(2)), new MemberInfo("OffsetZ", "float", this.Member.OffsetZ, 1, 8, false));
            this.MemberDict.Add(((byte)(3)), new MemberInfo("DiagX", "float", this.Member.DiagX, 1, 12, false));
            this.MemberDict.Add(((byte)(4)), new MemberInfo("DiagY", "float", this.Member.DiagY, 1, 16, false));
            this.MemberDict.Add(((byte)(5)), new MemberInfo("DiagZ", "float", this.Member.DiagZ, 1, 20, false));
            this.MemberDict.Add(((byte)(6)), new MemberInfo("OffdiagX", "float", this.Member.OffdiagX, 1, 24, false));
            this.MemberDict.Add(((byte)(7)), new MemberInfo("OffdiagY", "float", this.Member.OffdiagY, 1, 28, false));
            this.MemberDict.Add(((byte)(8)), new MemberInfo("OffdiagZ", "float", this.Member.OffdiagZ, 1, 32, false));
        }
        
        /// <summary>
        /// The instance id reaches UObjBase first; the metadata is filled in afterwards by
        /// InitMetaData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public UObjMagCalib(ushort instId) : 
                base(instId)
        {
            this.InitMetaData();
        }
        
        /// <summary>
        /// This and the other value overrides return whatever the same UObjBase method returns for
        /// the same arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            return base.SetValue(memId, newVal, startIndex);                        
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            return base.GetValue(memId, valBuf, startIndex);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool SetValue(byte memId, object newVal)
        {
            return base.SetValue(memId, newVal);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int GetValue(byte memId, ref object valBuf)
        {
            return base.GetValue(memId, ref valBuf);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool SetValue(UObjBase uobj)
        {
            return base.SetValue(uobj);
        }

        /// <summary>
        /// No padding under Pack=1, so the nine 4-byte floats form one contiguous 36-byte block in
        /// declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct MemberVar
        {
            /// Hard Iron Offset x, [uT]
            public float OffsetX;
            
            /// Hard Iron Offset y, [uT]
            public float OffsetY;
            
            /// Hard Iron Offset z, [uT]
            public float OffsetZ;
            
            /// Soft Iron Matrix
            public float DiagX;
            
            /// Matrix diagonal y
            public float DiagY;
            
            /// Matrix diagonal z
            public float DiagZ;
            
            /// Matrix off-diagonal x
            public float OffdiagX;
            
            /// Matrix off-diagonal y
            public float OffdiagY;
            
            /// Matrix off-diagonal z
            public float OffdiagZ;
        }
    }
}
