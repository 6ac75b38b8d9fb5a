/*
 * Defines the MANUAL_CTRL_CMD object, whose Member struct packs four signed bytes for Thr, Roll,
 * Pitch and Yaw. The five accessor overrides each call the UObjBase method of the same signature
 * with the same arguments and return its result, so value transfer by member id, byte buffer,
 * object or another UObjBase is entirely the base's work.
 */
namespace Component.UObj
{
    public class UObjManualCtrlCmd : UObjBase
    {


        #region Member Variables

        /// <summary>
        /// Unlike the auxiliary objects, each field is an sbyte, so it holds -128 to 127; a raw
        /// byte 0xFF read into Thr gives -1, not 255. Pack = 1 keeps Thr, Roll, Pitch, Yaw at
        /// offsets 0 to 3 with no padding.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public sbyte Thr;
            public sbyte Roll;
            public sbyte Pitch;
            public sbyte Yaw;
        }

        /// <summary>
        /// A value-type field: writing Member.Roll updates this object, but writing to a copy of
        /// Member does not.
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
        /// Supplies MANUAL_CTRL_CMD and UOBJ_TYPE.NONE to the base and no instance id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UObjManualCtrlCmd() : base(DefineConst.UOBJ_CLASS.MANUAL_CTRL_CMD, DefineConst.UOBJ_TYPE.NONE)
        {
		}

        /// <summary>
        /// Forwards unchanged; the override adds no checks of its own, and the same holds for the
        /// four overrides after it.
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
