/*
 * Holds one Accel record of three raw float axes, three processed float axes and a 32-bit
 * timestamp, and describes that record to UObjBase. The constructor takes the instance id and then
 * runs InitMetaData, which sets the name, type id 8, member count 7 and a size of 28 bytes. It
 * also registers each field in MemberDict under a byte id from 0 to 6, together with its byte
 * offset. All get and set overrides pass their arguments straight to UObjBase, so access by member
 * id goes through the base class using this metadata.
 */
namespace Component.UObj
{
    using Msg;
    using System.Runtime.InteropServices;

    public class UObjAccel : UObjBase
    {
        /// <summary>
        /// Holds the field values; its packed layout has to match the offsets registered in
        /// InitMetaData.
        /// </summary>
        public MemberVar Member;
        
        /// <summary>
        /// Runs once per instance, from the constructor. Each entry is built from Member as it
        /// stands at that moment, and nothing in this class has assigned Member by then. Offsets
        /// step by 4 because every field is 4 bytes wide, so TS sits at 24, and 24 + 4 gives the 28
        /// set as UObjSize.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitMetaData()
        {
            this.UObjName = "Accel";
            this.UObjTypeId = ((ushort)(8));
            this.MemberAmount = ((byte)(7));
            this.UObjSize = ((ushort)(28));
            this.MemberDict.Add(((byte)(0)), new MemberInfo("RawX", "float", this.Member.RawX, 1, 0, false));
            this.MemberDict.Add(((byte)(1)), new MemberInfo("RawY", "float", this.Member.RawY, 1, 4, false));
            this.MemberDict.Add(((byte)(2)), new MemberInfo("RawZ", "float", this.Member.RawZ, 1, 8, false));
            this.MemberDict.Add(((byte)(3)), new MemberInfo("X", "float", this.Member.X, 1, 12, false));
            this.MemberDict.Add(((byte)(4)), new MemberInfo("Y", "float", this.Member.Y, 1, 16, false));
            this.MemberDict.Add(((byte)(5)), new MemberInfo("Z", "float", this.Member.Z, 1, 20, false));
            // TS is a C# uint but is listed under the C spelling uint32_t; both are 4 bytes.
            this.MemberDict.Add(((byte)(6)), new MemberInfo("TS", "uint32_t", this.Member.TS, 1, 24, false));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public UObjAccel(ushort instId) : 
                base(instId)
        {
            this.InitMetaData();
        }
        
        /// <summary>
        /// These five overrides forward their arguments unchanged to UObjBase and differ from plain
        /// inheritance only by carrying NoInlining.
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
        /// Sequential layout with Pack=1 keeps the fields in declaration order with no padding,
        /// which is what makes the offsets 0 through 24 and the 28-byte total hold.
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
            
            /// X axis.
            public float X;
            
            /// Y axis.
            public float Y;
            
            /// Z axis.
            public float Z;
            
            /// timestamp.
            public uint TS;
        }
    }
}
