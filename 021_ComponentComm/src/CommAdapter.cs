using System;
using System.IO.Ports;
using Component.Share;
using Component.Sharemem;

namespace Component.Comm
{
    /// <summary>
    /// Received Data Handler
    /// </summary>
    public delegate void ReceivedHandler(CommAdapter sender, byte[] data, int count);

    /// <summary>
    /// Comm Error Handler
    /// </summary>
    public delegate void CommErrorHandler(CommAdapter sender, string errInfo);

    /// <summary>
    /// Communication Adapter
    /// </summary>
    public abstract partial class CommAdapter
    {
        /// <summary>
        /// Received Data: each block offered is handed to the ReceivedEvent subscribers
        /// </summary>
        protected readonly RxData _rxData;

        /// <summary>
        /// Constructor
        /// </summary>
        protected CommAdapter()
        {
            _rxData = new RxData(this);
        }

        /// <summary>
        /// Received Data of an Adapter
        /// </summary>
        protected class RxData
        {
            private readonly CommAdapter _mAdapter;

            internal RxData(CommAdapter adapter)
            {
                _mAdapter = adapter;
            }

            /// <summary>
            /// Offer a received block
            /// </summary>
            /// <param name="data">Buffer</param>
            public void Offer(byte[] data)
            {
                _mAdapter.NotifyDataRcv(data, data.Length);
            }
        }

        /// <summary>
        /// Open Comm
        /// </summary>
        public abstract bool Open();

	    /// <summary>
        /// Close Comm
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Comm Is Opened
        /// </summary>
        public abstract bool IsOpened { get; }

        /// <summary>
        /// Writer
        /// </summary>
        /// <param name="text">Text Data</param>
        public abstract void WriteData(string text);

        /// <summary>
        /// Writer
        /// </summary>
        /// <param name="text">Text Data</param>
        public abstract void WriteLine(string text);

        /// <summary>
        /// Write Data
        /// </summary>
        /// <param name="buffer">Buffer</param>
        /// <param name="offset">Offset</param>
        /// <param name="count">Count</param>
        public abstract void WriteData(byte[] buffer, int offset, int count);

        /// <summary>
        /// Write Data
        /// </summary>
        /// <param name="buffer"></param>
        public void WriteData(byte[] buffer)
        {
            // Sends the whole array from offset 0. A null buffer throws NullReferenceException
            // here, before the abstract overload is reached.
            WriteData(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Receive Data Event
        /// </summary>
        public event ReceivedHandler ReceivedEvent;

        /// <summary>
        /// Notity when Data Received to Adapter
        /// </summary>
        /// <param name="data">Buffer</param>
        /// <param name="count">Received Data Count</param>
        protected void NotifyDataRcv(byte[] data, int count)
        {
            // With no subscribers this does nothing. Handlers run synchronously on the caller's
            // thread, so an exception thrown by a handler propagates back into the adapter.
            ReceivedEvent?.Invoke(this, data, count);
        }

        #region Comm Errors

        /// <summary>
        /// Comm Error Event
        /// </summary>
        public event CommErrorHandler ErrorEvent;

        /// <summary>
        /// Error Text
        /// </summary>
        private string _mErrorText;

        /// <summary>
        /// Notify when Comm Error Occurred
        /// </summary>
        /// <param name="errInfo">Error Info</param>
        protected void NotifyCommErr(string errInfo)
        {
            // The text is stored before the event is raised, so the last error is kept even when
            // no handler is attached.
            _mErrorText = errInfo;
            ErrorEvent?.Invoke(this, errInfo);
        }

        /// <summary>
        /// Notify a Data Receive Error
        /// </summary>
        protected void HandleDataReceivedError(Exception ex)
        {
            NotifyCommErr(ex.Message);
        }

        /// <summary>
        /// Notify a Serial Port Error
        /// </summary>
        protected void HandleSerialError(SerialError error)
        {
            NotifyCommErr(error.ToString());
        }

        /// <summary>
        /// Log a Serial Pin Change
        /// </summary>
        protected void HandleSerialPinChanged(SerialPinChange pinChange)
        {
            LogKit.Log($"<{this}> pin changed {pinChange}");
        }

        /// <summary>
        /// Log that the Adapter is Closed
        /// </summary>
        protected void HandleAdapterClosed()
        {
            LogKit.Log($"<{this}> closed");
        }

        #endregion

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// To String
        /// </summary>
        /// <returns>Description</returns>
        public override string ToString()
        {
            // Returns null if a subclass never sets Description.
            return Description;
        }
    }
}
