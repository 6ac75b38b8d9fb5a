/*
 * Defines the RC_IN object, which stores one unsigned 16-bit Value in Member and, unlike the
 * parameterless classes, takes an instance id that it hands to the UObjBase constructor. The five
 * accessor overrides only forward their arguments to the base and return its result, so reading
 * and writing Value by member id, byte buffer, object or another UObjBase work as UObjBase
 * defines.
 */
using System;

namespace Component.UObj
{
    public class UObjRCIn : UObjBase
    {


        #region Member Variables

        /// <summary>
        /// A single UInt16 at offset 0, two bytes in all, holding 0 to 65535; Pack = 1 adds no
        /// padding after it.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public UInt16 Value;
        }

        /// <summary>
        /// Stored by value; update it as Member.Value so the change lands on this object rather
        /// than on a copy.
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
        /// instId is passed through to the base as given, together with RC_IN and UOBJ_TYPE.NONE;
        /// this constructor does no range check on it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UObjRCIn(UInt16 instId) : base(DefineConst.UOBJ_CLASS.RC_IN, DefineConst.UOBJ_TYPE.NONE, instId)
        {
		}

        /// <summary>
        /// This and the following overrides return whatever UObjBase returns for the same
        /// arguments.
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
