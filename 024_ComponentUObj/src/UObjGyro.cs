/*
 * Describes a gyro record holding three raw float axes, three float values named BiasX, BiasY and
 * BiasZ, and a timestamp. The layout is the same as Accel's, with its own type id of 10. The
 * constructor takes an instance id and calls InitMetaData, which gives UObjBase the name, member
 * count 7 and size of 28 bytes. It also lists each field under ids 0 to 6 with its byte offset.
 * The get and set overrides only forward to UObjBase, which does the actual member-id-based
 * access.
 */
namespace Component.UObj
{
    using Msg;
    using System.Runtime.InteropServices;

    public class UObjGyro : UObjBase
    {
        /// <summary>
        /// Field values, laid out to match the offsets registered for the base class.
        /// </summary>
        public MemberVar Member;
        
        /// <summary>
        /// The three Raw fields occupy offsets 0 to 8, the three Bias fields 12 to 20, and TS 24.
        /// Seven 4-byte fields give the 28 bytes stored in UObjSize. The values passed are Member's
        /// fields before this class has assigned them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitMetaData()
        {
            this.UObjName = "Gyro";
            this.UObjTypeId = ((ushort)(10));
            this.MemberAmount = ((byte)(7));
            this.UObjSize = ((ushort)(28));
            this.MemberDict.Add(((byte)(0)), new MemberInfo("RawX", "float", this.Member.RawX, 1, 0, false));
            this.MemberDict.Add(((byte)(1)), new MemberInfo("RawY", "float", this.Member.RawY, 1, 4, false));
            this.MemberDict.Add(((byte)(2)), new MemberInfo("RawZ", "float", this.Member.RawZ, 1, 8, false));
            this.MemberDict.Add(((byte)(3)), new MemberInfo("BiasX", "float", this.Member.BiasX, 1, 12, false));
            this.MemberDict.Add(((byte)(4)), new MemberInfo("BiasY", "float", this.Member.BiasY, 1, 16, false));
            this.MemberDict.Add(((byte)(5)), new MemberInfo("BiasZ", "float", this.Member.BiasZ, 1, 20, false));
            // TS is declared as uint in the struct and named uint32_t here; both are 4 bytes wide.
            this.MemberDict.Add(((byte)(6)), new MemberInfo("TS", "uint32_t", this.Member.TS, 1, 24, false));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public UObjGyro(ushort instId) : 
                base(instId)
        {
            this.InitMetaData();
        }
        
        /// <summary>
        /// Each override below calls the matching UObjBase method with the same arguments and
        /// returns its result.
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
        /// Pack=1 with sequential layout leaves no padding, so field order here decides the offsets
        /// used in InitMetaData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct MemberVar
        {
            /// Raw data.
            public float RawX;
            
            /// Raw data.
            public float RawY;
            
            /// Raw data.
            public float RawZ;
            
            /// X axis, [rad/s].
            public float BiasX;
            
            /// Y axis, [rad/s].
            public float BiasY;
            
            /// Z axis, [rad/s].
            public float BiasZ;
            
            /// timestamp.
            public uint TS;
        }
    }
}
