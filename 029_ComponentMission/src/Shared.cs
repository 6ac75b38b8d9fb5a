/*
 * Defines three data types for a command pipeline. CmpEventArgs carries one message with its kind,
 * file name and row, and it cannot be changed after construction. AnyValue is a 16-byte buffer
 * that can be read and written as several numeric types, always starting at byte 0. FlyCmdItem
 * holds one command's metadata plus two AnyValue operands, and packs Id, Category, Sequence, Value
 * and Extra into a fixed 36-byte frame or unpacks them from one. A frame written by GetBytes and
 * read back by SetBytes restores those five members but none of the text or list members.
 */
using System;
using System.Collections.Generic;

namespace Component.Mission
{
    /// <summary>
    /// Event payload whose four fields are readonly, so a handler sees exactly what the constructor
    /// was given.
    /// </summary>
    public class CmpEventArgs : EventArgs
    {
        readonly string m_msg;
        readonly string m_fileName;
        readonly int m_errorRow;
        readonly MsgType m_type;

        /// <summary>
        /// Stores the arguments as given with no checks, so a null msg or fileName and any row
        /// value, negative included, pass straight through to the getters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CmpEventArgs(string msg, MsgType type, string fileName, int row)
        {
            this.m_msg = msg;
            this.m_type = type;
            this.m_fileName = fileName;
            this.m_errorRow = row;
        }

        public string Msg
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_msg; }
        }

        public string FileName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_fileName; }
        }

        public int ErrorRow
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_errorRow; }
        }

        public MsgType Type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_type; }
        }

        /// <summary>
        /// MsgText reads the same field as Msg, Level the same as Type, and Index the same as
        /// ErrorRow, so each pair always returns equal values.
        /// </summary>
        public string MsgText
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_msg; }
        }

        public MsgType Level
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_type; }
        }

        public int Index
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return m_errorRow; }
        }

        /// <summary>
        /// Nested enum, so outside code names it CmpEventArgs.MsgType; its values are 0 to 8 in
        /// declared order, so inserting or reordering members changes the numbers behind existing
        /// values.
        /// </summary>
        public enum MsgType
        {
            Info,
            Warn,
            Error,
            EchoStatus,
            Pattern,
            Dummy,
            json_validate_start,
            json_validate_end,
            json_validate_peroid,
        }
    }

    /// <summary>
    /// A fixed 16-byte store whose typed properties reinterpret the same leading bytes, so writing
    /// one type and reading another shows the raw bit pattern rather than a converted value.
    /// </summary>
    public class AnyValue
    {
        public string TypeName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Allocated once in the constructor; readonly keeps the array identity fixed, so every
        /// setter writes into this same buffer.
        /// </summary>
        readonly byte[] _bytes;
        /// <summary>
        /// Every setter resets this to null, so it never outlives a change made through a setter.
        /// </summary>
        private string _bytesInfoString;

        /// <summary>
        /// The getter returns the live internal array, so writes into it change the value without
        /// resetting _bytesInfoString.
        /// </summary>
        public byte[] Bytes
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _bytes; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Copies into the existing 16-byte buffer: a longer array throws, and a shorter
                // one overwrites only its own length and leaves the remaining bytes as they were.
                value.CopyTo(_bytes, 0);
                _bytesInfoString = null;
            }
        }

        /// <summary>
        /// BitConverter uses machine byte order; on a little-endian machine, setting 0x01020304
        /// stores 04 03 02 01 in bytes 0 to 3, bytes 4 to 15 are untouched, and U16Val then reads
        /// 0x0304.
        /// </summary>
        public uint U32Val
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return BitConverter.ToUInt32(_bytes, 0); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                BitConverter.GetBytes(value).CopyTo(_bytes, 0);
                _bytesInfoString = null;
            }
        }

        public int S32Val
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return BitConverter.ToInt32(_bytes, 0); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                BitConverter.GetBytes(value).CopyTo(_bytes, 0);
                _bytesInfoString = null;
            }
        }

        public ushort U16Val
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return BitConverter.ToUInt16(_bytes, 0); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                BitConverter.GetBytes(value).CopyTo(_bytes, 0);
                _bytesInfoString = null;
            }
        }

        public short S16Val
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return BitConverter.ToInt16(_bytes, 0); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                BitConverter.GetBytes(value).CopyTo(_bytes, 0);
                _bytesInfoString = null;
            }
        }


        /// <summary>
        /// Reads and writes only byte 0; the other 15 bytes keep whatever an earlier, wider setter
        /// left there.
        /// </summary>
        public byte U8Val
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _bytes[0]; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _bytes[0] = value;
                _bytesInfoString = null;
            }
        }

        /// <summary>
        /// The casts reinterpret the bits without range checks, so byte 0xFF reads as -1, and
        /// setting -128 stores 0x80.
        /// </summary>
        public sbyte S8Val
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (sbyte)_bytes[0]; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                _bytes[0] = (byte)value;
                _bytesInfoString = null;
            }
        }

        /// <summary>
        /// Stores the 4-byte IEEE single pattern, so on a little-endian machine 1.0f becomes 00 00
        /// 80 3F; reading U32Val afterwards returns 0x3F800000.
        /// </summary>
        public float FloatVal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return BitConverter.ToSingle(_bytes, 0); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                BitConverter.GetBytes(value).CopyTo(_bytes, 0);
                _bytesInfoString = null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AnyValue()
        {
            // A new value starts as 16 zero bytes, so every typed property reads as zero before
            // any setter runs.
            _bytes = new byte[16];
        }
    }

    /// <summary>
    /// One command: identifying and descriptive members plus Id, Category, Sequence, Value and
    /// Extra, which are the only members that go into the binary frame.
    /// </summary>
    public class FlyCmdItem
    {
        public string Name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public int LineNum { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public byte Id { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public byte Category { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public short Sequence { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public AnyValue Value { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public AnyValue Extra { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FlyCmdItem() { }

        /// <summary>
        /// The fields Process decoded from the frame, boxed with their own types; Reverse writes
        /// them back into the frame.
        /// </summary>
        public object[] toParams { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public int Number { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public string Comment { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        public string Phase { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Starts as an empty list, so callers can add to it without a null check unless it is
        /// replaced with null.
        /// </summary>
        public List<string> Actions { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set; } = new List<string>();

        /// <summary>
        /// The frame: Id, Category, Sequence (2 bytes), then Value and Extra, 16 bytes each, so 36
        /// bytes; the five DWORD fields of a command start at byte 4. A null Value or Extra is
        /// written as zeros.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] GetBytes()
        {
            // A fresh zero-filled array, so any region not written below stays zero.
            byte[] bytes = new byte[FrameSize];
            bytes[0] = Id;
            bytes[1] = Category;
            // Sequence takes two bytes in machine byte order; on a little-endian machine, 258
            // becomes 02 01 at bytes 2 and 3.
            BitConverter.GetBytes(Sequence).CopyTo(bytes, 2);
            Value?.Bytes.CopyTo(bytes, 4);
            // Extra fills bytes 20 to 35 and ends exactly at FrameSize, so the layout depends on
            // AnyValue staying 16 bytes long.
            Extra?.Bytes.CopyTo(bytes, 20);
            return bytes;
        }

        /// <summary>
        /// Reads a frame that starts at the beginning of the array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBytes(byte[] bytes) { SetBytes(bytes, 0); }

        /// <summary>
        /// The array must hold at least offset + 36 bytes, or the reads and copies throw; for
        /// example, offset 36 reads the second frame from a 72-byte buffer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetBytes(byte[] bytes, int offset)
        {
            Id = bytes[offset];
            Category = bytes[offset + 1];
            Sequence = BitConverter.ToInt16(bytes, offset + 2);
            // Fresh AnyValue objects replace the old ones, so references other code still holds to
            // the previous Value or Extra keep their old bytes.
            Value = new AnyValue();
            Extra = new AnyValue();
            // Copies through the Bytes getter straight into the new buffers; since these objects
            // are new, no earlier state needs resetting.
            Array.Copy(bytes, offset + 4, Value.Bytes, 0, 16);
            Array.Copy(bytes, offset + 20, Extra.Bytes, 0, 16);
        }

        /// <summary>
        /// 1 byte Id + 1 byte Category + 2 bytes Sequence + 16 bytes Value + 16 bytes Extra = 36.
        /// </summary>
        internal const int FrameSize = 36;
    }
}
