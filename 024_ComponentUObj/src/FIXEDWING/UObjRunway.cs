using System;
using System.Runtime.InteropServices;
using Component.UObj.REMOTE_OPERATION;

using MultipleObj = global::Component.MObj.UObj.MultipleObj;
using MultipleObjItemVarialble = global::Component.MObj.UObj.MultipleObjItemVarialble;
using Component.Share;


//Runway Uobj ---\\
namespace Component.UObj.FIXEDWING
{
    /// <summary>
    /// UID:0x83 Length:15
    /// Lat Set:The latitude of the start of the runway
    ///  Lng Set:The longitude of the start of the runway
    ///  Hdg Set:The heading of the runway. Starting at end point of the runway
    ///  OftE Set:The "Offstate East" of the end point of the runway, must not be 0
    ///  OftN Set:The "Offstate North" of the end point of the runway, must not be 0
    ///  CircuitType Set:The type of circuit around the beginning of the runway, 0:No Circuit 1:Circuit 2:Random
    /// </summary>
    public class UObjRunway : UObjBase
    {
        /// <summary>
        /// Packed without padding into 4 + 4 + 2 + 2 + 2 + 1 bytes: Lat 0, Lng 4, Hdg 8, OftE 10,
        /// OftN 12, CircuitType 14. Every field except CircuitType is signed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MemberVar
        {
            /// <summary>
            /// Lat Set[R/W]:The latitude of the start of the runway
            /// </summary>
            public int Lat;
            /// <summary>
            /// Lng Set[R/W]:The longitude of the start of the runway
            /// </summary>
            public int Lng;
            /// <summary>
            ///  Hdg Set[R/W]:The heading of the runway. Starting at end point of the runway
            /// </summary>
            public short Hdg;
            /// <summary>
            ///  OftE Set[R/W]:The "Offstate East" of the end point of the runway, must not be 0
            /// </summary>
            public short OftE;
            /// <summary>
            ///  OftN Set[R/W]:The "Offstate North" of the end point of the runway, must not be 0
            /// </summary>
            public short OftN;
            /// <summary>
            ///  CircuitType Set[R/W]:The type of circuit around the beginning of the runway, 0:No Circuit 1:Circuit 2:Random
            /// </summary>
            public byte CircuitType;
        }
        public MemberVar Member;
        void InitMetaData()
        {
            base.INIT();
            base.UID = 0x83;
            base.NAME = "Runway";
            base.COMMENTS = "Lat Set:The latitude of the start of the runway" + " " + " Lng Set:The longitude of the start of the runway" + " " + " Hdg Set:The heading of the runway. Starting at end point of the runway" + " " + " OftE Set:The \"Offstate East\" of the end point of the runway, must not be 0" + " " + " OftN Set:The \"Offstate North\" of the end point of the runway, must not be 0" + " " + " CircuitType Set:The type of circuit around the beginning of the runway, 0:No Circuit 1:Circuit 2:Random";
            // Length is fixed here rather than measured from MemberVar. Lat is the first field, so
            // the OffsetOf call that follows yields 0.
            base.Length = ((ushort)(15));
            //Add Metadata
            base.OFFSET_BYT = ((int)(Marshal.OffsetOf(typeof(MemberVar), "Lat")));
            // The order mirrors MemberVar. The quoted names are not compiler-checked against the
            // fields.
            base.AddMetaData(new MultipleObj.VariableInfo(this, "Lat"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "Lng"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "Hdg"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "OftE"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "OftN"));
            base.AddMetaData(new MultipleObj.VariableInfo(this, "CircuitType"));
        }
        /// <summary>
        /// This is the only constructor among these objects that takes an instance id, and it hands
        /// that id straight to the base constructor.
        /// </summary>
        public UObjRunway(UInt16 instId) : 
                base(typeof(UObjRunway), typeof(MemberVar), instId)
        {
            this.InitMetaData();
        }
        #region UObjBase特性实现 ---\\

        /// <summary>
        /// The member's Dimension bytes are read from newVal, four for Lat and Lng. Returns false on
        /// an unknown memId or a failed read.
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
            // The bytes left after startIndex must cover the member's Dimension, otherwise 0 is
            // returned and valBuf is not written.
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
        /// The outcome of item.SetValue is discarded, so true only says memId was found.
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
        /// valBuf is assigned only after a successful read, and the return value is the member's
        /// Dimension.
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
        /// Always true after SetMembersValue returns.
        /// </summary>
        public override bool SetValue(UObjBase uobj)
        {
            base.SetMembersValue(uobj);
            return true;
        }
        #endregion
    }
}
//--- Runway Uobj /// 
