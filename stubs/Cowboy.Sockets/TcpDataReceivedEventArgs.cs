// Stand-in for the Cowboy.Sockets TCP client (not served here), compiled into CameraControl beside
// its own TcpServerDisconnected/ExceptionOccurred event args.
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
