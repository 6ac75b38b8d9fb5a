/*
 * Defines the AUX_GPIO object: a packed four-byte struct of byte fields held in Member, plus
 * overrides of the five UObjBase accessors. Each override forwards its arguments unchanged to the
 * base, so reads and writes by member id, by byte buffer, by object or from another UObjBase
 * behave exactly as UObjBase defines them for this class.
 */
namespace Component.UObj
{
    public class UObjAuxGPIO : UObjBase
    {


        #region Member Variables

        /// <summary>
        /// Sequential layout with Pack = 1 keeps the fields in declared order with no padding:
        /// Shutter at offset 0, Buzzer 1, HotShoe 2, Safety 3, four bytes in all, each holding 0 to
        /// 255.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte Shutter;
            public byte Buzzer;
            public byte HotShoe;
            public byte Safety;
        }

        /// <summary>
        /// Member is a struct field, so Member.Shutter = 1 changes this object, while a local copy
        /// of Member that is changed and not assigned back leaves the object as it was.
        /// </summary>
        public MemberVar Member;

        #endregion Member Variables

        #region Member Variables Meta data

        /// <summary>
        /// NoInlining keeps this method and each accessor below a separate call that the JIT will
        /// not fold into its callers; the body itself is empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitMetaData()
        {
        }
        #endregion Member Variables Meta data

        /// <summary>
        /// Passes AUX_GPIO and UOBJ_TYPE.NONE to the base and no instance id, unlike the RC_IN and
        /// RC_SETTING constructors.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UObjAuxGPIO() : base(DefineConst.UOBJ_CLASS.AUX_GPIO, DefineConst.UOBJ_TYPE.NONE)
        {
		}

        /// <summary>
        /// This override and the four after it add no logic and return the base result as is, so
        /// any class-specific handling has to be written into these bodies.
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
