using System.Runtime.InteropServices;
using Component.UObj.REMOTE_OPERATION;

using MultipleObj = global::Component.MObj.UObj.MultipleObj;
using MultipleObjItemVarialble = global::Component.MObj.UObj.MultipleObjItemVarialble;
using Component.Share;


//LandSetting Uobj ---\\
namespace Component.UObj.FIXEDWING
{
    /// <summary>
    /// UID:0xa1 Length:7
    /// PitchMax Set:The maximum allowed nose-up elevator input when trying to bleed off speed before final flare. 
    /// Pitch Set:A bias in pitch throughout the landing procedure. Useful to compensate for any imbalance in the plane
    ///  FlareAlt Set:The altitude at which we should start flaring. 
    ///  FlareSec Set:The time period over which we should reduce the sink rate to the factor given by 'Last Factor' in the UObjTECS object. 
    ///  SinkRate Set:The target sinerate for final flare glideslope. 
    ///  MaxSinkRate Set:Not used
    /// </summary>
    public class UObjLandSetting : UObjBase
    {
        /// <summary>
        /// Fields are back to back: PitchMax 0, Pitch 1, FlareAlt 2, FlareSec 3, SinkRate 4,
        /// MaxSinkRate 6. PitchMax, Pitch, SinkRate and MaxSinkRate are signed, so negative values
        /// are representable.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// PitchMax Set[R/W]:The maximum allowed nose-up elevator input when trying to bleed off speed before final flare. 
            /// </summary>
            public sbyte PitchMax;
            /// <summary>
            /// Pitch Set[R/W]:A bias in pitch throughout the landing procedure. Useful to compensate for any imbalance in the plane
            /// </summary>
            public sbyte Pitch;
            /// <summary>
            ///  FlareAlt Set[R/W]:The altitude at which we should start flaring. 
            /// </summary>
            public byte FlareAlt;
            /// <summary>
            ///  FlareSec Set[R/W]:The time period over which we should reduce the sink rate to the factor given by 'Last Factor' in the UObjTECS object. 
            /// </summary>
            public byte FlareSec;
            /// <summary>
            ///  SinkRate Set[R/W]:The target sinerate for final flare glideslope. 
            /// </summary>
            public short SinkRate;
            /// <summary>
            ///  MaxSinkRate Set[R/W]:Not used
            /// </summary>
            public short MaxSinkRate;
        }
        public MemberVar Member;
        void InitMetaData()
        {
            base.INIT();
            base.UID = 0xa1;
            base.NAME = "LandSetting";
            base.COMMENTS = "PitchMax Set:The maximum allowed nose-up elevator input when trying to bleed off speed before final flare. " + " Pitch Set:A bias in pitch throughout the landing procedure. Useful to compensate for any imbalance in the plane" + " " + " FlareAlt Set:The altitude at which we should start flaring. " + " " + " FlareSec Set:The time period over which we should reduce the sink rate to the factor given by 'Last Factor' in the UObjTECS object. " + " " + " SinkRate Set:The target sinerate for final flare glideslope. " + " " + " MaxSinkRate Set:Not used";
            // Length is a literal, not computed from MemberVar. The OffsetOf call that follows
            // names SinkRate as a string. It gives 4 here and throws ArgumentException if that
            // field is renamed.
            base.Length = ((ushort)(7));
            //Add Metadata
            base.OFFSET_BYT = ((int)(Marshal.OffsetOf(typeof(MemberVar), "SinkRate")));
            // These are registered in MemberVar declaration order. The names are unchecked string
            // literals and must track any field rename.
            base.AddMetaData(new MultipleObj.VariableInfo(this, "PitchMax"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "Pitch"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "FlareAlt"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "FlareSec"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "SinkRate"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "MaxSinkRate"));
        }
        public UObjLandSetting() : 
                base(typeof(UObjLandSetting), typeof(MemberVar))
        {
            this.InitMetaData();
        }
        #region UObjBase特性实现 ---\\

        /// <summary>
        /// Takes the member's Dimension bytes from newVal at startIndex, two for the short fields.
        /// Returns false for an unknown memId or a failed read.
        /// </summary>
        public override bool SetValue(byte memId, byte[] newVal, int startIndex)
        {
            MultipleObjTransferBase transfer = new MultipleObjTransferBase(null);
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return false;
            }

            if ((transfer.GetBytes(newVal, startIndex, item.Dimension, out byte[] value)) == false)
            {
                return false;
            }
            return item.SetValue(value);
        }
        public override int GetValue(byte memId, byte[] valBuf, int startIndex)
        {
            MultipleObjTransferBase transfer = new MultipleObjTransferBase(null);
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return 0;
            }
            int dimension = item.Dimension;

            if (dimension <= 0)
            {
                return 0;
            }
            // Nothing is written and 0 comes back unless Dimension bytes fit from startIndex
            // onward. A null valBuf throws at this check.
            if ((valBuf.Length - startIndex) < dimension)
            {
                return 0;
            }
            byte[] value;
            if ((item.GetValue(out value)) == false)
            {
                return 0;
            }

            return transfer.SetValue(value, valBuf, startIndex);
        }
        /// <summary>
        /// Returns true as soon as the member is found, independent of what item.SetValue does with
        /// newVal.
        /// </summary>
        public override bool SetValue(byte memId, object newVal)
        {
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return false;
            }
            item.SetValue(newVal);

            return true;
        }
        /// <summary>
        /// Returns the member's Dimension after storing its value in valBuf, or returns 0 with
        /// valBuf left as passed.
        /// </summary>
        public override int GetValue(byte memId, ref object valBuf)
        {
            MultipleObjItemVarialble item;
            item = base.GetMultipleObjItemVarialble(memId);
            if (item == null)
            {
                return 0;
            }
            if (item.GetValue(out object value) == false)
            {
                return 0;
            }

            valBuf = value;

            return item.Dimension;
        }
        /// <summary>
        /// Unconditionally true once SetMembersValue returns.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            base.SetMembersValue(uobj);
            return true;
        }
        #endregion
    }
}
//--- LandSetting Uobj /// 
