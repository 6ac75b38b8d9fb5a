using System;

namespace Component.Comm
{
    /// <summary>
    /// Stub Adapter
    /// </summary>
    public class StubAdapter : CommAdapter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strDesc">Description</param>
        public StubAdapter(string strDesc)
        {
            // Set name
            Description = strDesc;
        }

        /// <summary>
        /// This flag is the only state the stub keeps. Open sets it and Close clears it.
        /// </summary>
        private bool _mIsOpened;

        /// <summary>
        /// Open Communication
        /// </summary>
        public override bool Open()
        {
            // Do No Things
            _mIsOpened = true;
            // Always reports success. No device is touched and no event is ever raised.
            return true;
        }

        /// <summary>
        /// Close Communication
        /// </summary>
        public override void Close()
        {
            // Calling this when the stub is not opened is harmless. Writes are discarded whether
            // the flag is set or not.
            _mIsOpened = false;
        }

        /// <summary>
        /// Comm Is Opened
        /// </summary>
        public override bool IsOpened => _mIsOpened;

        /// <summary>
        /// Writer
        /// </summary>
        /// <param name="text">Text Data</param>
        public override void WriteData(string text)
        {
            // Do no things
        }

        /// <summary>
        /// Writer
        /// </summary>
        /// <param name="text">Text Data</param>
        public override void WriteLine(string text)
        {
            // Do no things
        }

        /// <summary>
        /// Write Data
        /// </summary>
        /// <param name="buffer">Buffer</param>
        /// <param name="offset">Offset</param>
        /// <param name="count">Count</param>
        public override void WriteData(byte[] buffer, int offset, int count)
        {
            // Do no things
        }
    }
}
