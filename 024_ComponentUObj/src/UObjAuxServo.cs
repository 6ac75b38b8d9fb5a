/*
 * Defines the AUX_SERVO object: a packed six-byte struct of byte fields stored in Member, with the
 * five UObjBase accessors overridden only to call the base versions with the same arguments. Every
 * read or write by member id, byte buffer, object or another UObjBase therefore follows UObjBase's
 * rules unchanged, and only the field set and the class constant passed at construction set this
 * type apart.
 */
namespace Component.UObj
{
    public class UObjAuxServo : UObjBase
    {


        #region Member Variables

        /// <summary>
        /// Pack = 1 with sequential layout places LndGear at offset 0, Chute 1, Release 2,
        /// NoseWheel 3, Spoiler 4 and Shutter 5, six bytes with no gaps; inserting or reordering a
        /// field shifts every later offset.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte LndGear;
            public byte Chute;
            public byte Release;
            public byte NoseWheel;
            public byte Spoiler;
            public byte Shutter;
        }

        /// <summary>
        /// Held by value inside the object; assign through Member directly, since changes to a
        /// copied MemberVar do not reach this instance.
        /// </summary>
        public MemberVar Member;

        #endregion Member Variables

        #region Member Variables Meta data

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }
        #endregion Member Variables Meta data

        /// <summary>
        /// Hands AUX_SERVO and UOBJ_TYPE.NONE to the base; there is no instance id parameter, so
        /// the constructor takes no arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UObjAuxServo() : base(DefineConst.UOBJ_CLASS.AUX_SERVO, DefineConst.UOBJ_TYPE.NONE)
        {
		}

        /// <summary>
        /// Pure pass-through, as are the other four overrides: the bool or int result comes
        /// straight from UObjBase.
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


    }
}
