using System;

namespace CameraControl
{
    /// <summary>
    /// The bytes of one read from the server; a frame may be split over reads or several frames
    /// may share one.
    /// </summary>
    public class TcpDataReceivedEventArgs<T> : EventArgs
    {
        public TcpDataReceivedEventArgs(T data)
        {
            this.Data = data;
        }

        public T Data { get; }
    }
}
