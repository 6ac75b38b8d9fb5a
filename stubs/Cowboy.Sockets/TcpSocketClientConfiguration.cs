// Stand-in for the Cowboy.Sockets TCP client (not served here), compiled into CameraControl beside
// its own TcpServerDisconnected/ExceptionOccurred event args.
using System.Text;

namespace CameraControl
{
    /// <summary>
    /// How TcpAsyncClient raises its events: each flag puts that event on a thread-pool thread
    /// instead of the client's receive thread.
    /// </summary>
    public class TcpSocketClientConfiguration
    {
        public bool AutoDispatchDataReceivedEventInThreadPool { get; set; }

        public bool AutoDispatchServerConnectedEventInThreadPool { get; set; }

        public bool AutoDispatchServerDisconnectedEventInThreadPool { get; set; }

        public bool AutoDispatchServerExceptionOccurredEventInThreadPool { get; set; }

        /// <summary>
        /// The text encoding of the link; the camera pod's frames are bytes.
        /// </summary>
        public Encoding Encoding { get; set; } = Encoding.UTF8;
    }
}
