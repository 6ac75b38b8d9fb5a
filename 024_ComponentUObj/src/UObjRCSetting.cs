/*
 * Defines the RC_SETTING object, a packed pair of unsigned 16-bit values Min and Max in Member,
 * built with an instance id that goes straight to the UObjBase constructor. Its five accessor
 * overrides each call the matching base method with identical arguments, so all value transfer,
 * including copying from another UObjBase, follows the base's behaviour.
 */
using System;

namespace Component.UObj
{
    public class UObjRCSetting : UObjBase
    {


        #region Member Variables

        /// <summary>
        /// Sequential, Pack = 1: Min occupies offsets 0 to 1 and Max offsets 2 to 3, four bytes in
        /// all; each ranges 0 to 65535, and nothing in this class requires Min to be at most Max.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public UInt16 Min;
            public UInt16 Max;
        }

        /// <summary>
        /// A struct field held by value; assign Member.Min or Member.Max directly to change this
        /// object.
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
        /// Forwards instId unchanged with RC_SETTING and UOBJ_TYPE.NONE to the base constructor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UObjRCSetting(UInt16 instId) : base(DefineConst.UOBJ_CLASS.RC_SETTING, DefineConst.UOBJ_TYPE.NONE, instId)
        {
		}

        /// <summary>
        /// Adds no logic; the four overrides below likewise hand their arguments to UObjBase and
        /// return its result.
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
