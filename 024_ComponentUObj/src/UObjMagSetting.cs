/*
 * Holds magnetometer settings: two rotation bytes, a calibration-enable byte and a reserved byte,
 * four bytes in all. Unlike the other records here, the constructor takes no argument and always
 * passes 0 as the instance id to UObjBase. It then runs InitMetaData, which sets the name, type id
 * 13, member count 4 and size 4, and registers ids 0 to 3. Value access by member id is handled
 * entirely by UObjBase through the forwarding overrides.
 */
namespace Component.UObj
{
    using Msg;
    using System.Runtime.InteropServices;

    public class UObjMagSetting : UObjBase
    {
        /// <summary>
        /// Four single-byte fields; their order sets the offsets registered below.
        /// </summary>
        public MemberVar Member;
        
        /// <summary>
        /// Every field is one byte, so the offsets step by 1 from 0 to 3. The last byte ends at 4,
        /// which is the UObjSize.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitMetaData()
        {
            this.UObjName = "MagSetting";
            this.UObjTypeId = ((ushort)(13));
            this.MemberAmount = ((byte)(4));
            this.UObjSize = ((ushort)(4));
            this.MemberDict.Add(((byte)(0)), new MemberInfo("Mag0Rot", "uint8_t", this.Member.Mag0Rot, 1, 0, false));
            this.MemberDict.Add(((byte)(1)), new MemberInfo("Mag1Rot", "uint8_t", this.Member.Mag1Rot, 1, 1, false));
            this.MemberDict.Add(((byte)(2)), new MemberInfo("CalibEn", "uint8_t", this.Member.CalibEn, 1, 2, false));
            // Reserve is registered like any other member, so it can be read or written by id 3.
            this.MemberDict.Add(((byte)(3)), new MemberInfo("Reserve", "uint8_t", this.Member.Reserve, 1, 3, false));
        }
        
        /// <summary>
        /// Takes no instance id; every instance is built with id 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public UObjMagSetting() : 
                base(0)
        {
            this.InitMetaData();
        }
        
        /// <summary>
        /// Passes straight through to UObjBase; the remaining overrides do the same for their own
        /// signatures.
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
        /// With byte fields and Pack=1 the struct is exactly 4 bytes with no padding, matching
        /// UObjSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct MemberVar
        {
            /// Mag 0 Rotation deg/45.
            public byte Mag0Rot;
            
            /// Mag 1 Rotation deg/45.
            public byte Mag1Rot;
            
            /// Enable calibration.
            public byte CalibEn;
            
            /// Reserve.
            public byte Reserve;
        }
    }
}
