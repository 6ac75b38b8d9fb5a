/*
 * Defines the RC_SETTING_EX object, a sixteen-byte packed record of byte fields plus one UInt16
 * stored in Member, created without an instance id. As in the sibling classes, the five accessor
 * overrides only delegate to UObjBase with the same arguments and return its result, so reads and
 * writes by member id, byte buffer, object or another UObjBase are entirely the base's behaviour.
 */
using System;

namespace Component.UObj
{
    public class UObjRCSettingEx : UObjBase
    {


        #region Member Variables

        /// <summary>
        /// With Pack = 1 the offsets are ChRoll 0, ChPitch 1, ChThr 2, ChYaw 3, ChMode 4, ChModeEx
        /// 5, Reverse 6 to 7, RCFeel 8, Deadzone 9, ChMap1 to ChMap4 10 to 13, ChFlap 14, ChRTL 15,
        /// sixteen bytes in all; adding or moving a field shifts every later offset.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            public byte ChRoll;
            public byte ChPitch;
            public byte ChThr;
            public byte ChYaw;
            public byte ChMode;
            public byte ChModeEx;
            /// <summary>
            /// The only two-byte field, holding 0 to 65535; it sits on an even offset, so it starts
            /// at offset 6 and leaves no gap before RCFeel.
            /// </summary>
            public UInt16 Reverse;
            public byte RCFeel;
            public byte Deadzone;
            public byte ChMap1;
            public byte ChMap2;
            public byte ChMap3;
            public byte ChMap4;
            public byte ChFlap;
            public byte ChRTL;
        }

        /// <summary>
        /// Held by value, so set fields through Member itself, since a modified copy does not
        /// update this object.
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
        /// Passes RC_SETTING_EX and UOBJ_TYPE.NONE and no instance id, unlike RC_IN and RC_SETTING.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UObjRCSettingEx() : base(DefineConst.UOBJ_CLASS.RC_SETTING_EX, DefineConst.UOBJ_TYPE.NONE)
        {
		}

        /// <summary>
        /// Returns the base result untouched; the other four overrides are the same pass-through.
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
