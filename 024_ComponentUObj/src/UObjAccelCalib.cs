/*
 * Holds the accelerometer calibration record: a bias and a scale factor for each of X, Y and Z,
 * all floats, with no timestamp. Constructing it with an instance id calls InitMetaData, which
 * fills in UObjBase's name, type id 9, member count 6 and size of 24 bytes. It then maps member
 * ids 0 to 5 onto the fields with their byte offsets. The value accessors add no logic of their
 * own and leave all reading and writing by member id to UObjBase.
 */
namespace Component.UObj
{
    using Msg;
    using System.Runtime.InteropServices;

    public class UObjAccelCalib : UObjBase
    {
        /// <summary>
        /// Field storage; its layout must keep agreeing with the offsets and the UObjSize below.
        /// </summary>
        public MemberVar Member;
        
        /// <summary>
        /// The bias fields take offsets 0, 4 and 8 and the scale fields take 12, 16 and 20. Six
        /// 4-byte floats give 6 × 4 = 24, the UObjSize, and the member count of 6 matches the six
        /// entries added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitMetaData()
        {
            this.UObjName = "AccelCalib";
            this.UObjTypeId = ((ushort)(9));
            this.MemberAmount = ((byte)(6));
            this.UObjSize = ((ushort)(24));
            this.MemberDict.Add(((byte)(0)), new MemberInfo("BiasX", "float", this.Member.BiasX, 1, 0, false));
            this.MemberDict.Add(((byte)(1)), new MemberInfo("BiasY", "float", this.Member.BiasY, 1, 4, false));
            this.MemberDict.Add(((byte)(2)), new MemberInfo("BiasZ", "float", this.Member.BiasZ, 1, 8, false));
            this.MemberDict.Add(((byte)(3)), new MemberInfo("ScaleX", "float", this.Member.ScaleX, 1, 12, false));
            this.MemberDict.Add(((byte)(4)), new MemberInfo("ScaleY", "float", this.Member.ScaleY, 1, 16, false));
            this.MemberDict.Add(((byte)(5)), new MemberInfo("ScaleZ", "float", this.Member.ScaleZ, 1, 20, false));
        }
        
        /// <summary>
        /// The base constructor receives instId before InitMetaData runs, so the metadata is added
        /// to an object that already has its instance id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public UObjAccelCalib(ushort instId) : 
                base(instId)
        {
            this.InitMetaData();
        }
        
        /// <summary>
        /// Pure pass-through to UObjBase; only the NoInlining attribute sets these overrides apart
        /// from the inherited methods.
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
        /// With Pack=1 and sequential order the struct has no gaps, so its byte image matches the
        /// offsets listed in InitMetaData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct MemberVar
        {
            /// Bias X, [m/s2].
            public float BiasX;
            
            /// Bias Y, [m/s2].
            public float BiasY;
            
            /// Bias Z, [m/s2].
            public float BiasZ;
            
            /// Scale Factor X, [m/s2/Count].
            public float ScaleX;
            
            /// Scale Factor Y, [m/s2/Count].
            public float ScaleY;
            
            /// Scale Factor Z, [m/s2/Count].
            public float ScaleZ;
        }
    }
}
