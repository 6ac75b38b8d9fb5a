/*
 * Sends and receives UDP datagrams between a local endpoint and one fixed remote endpoint, both
 * parsed from a semicolon-separated description string in the constructor. Open binds the socket
 * and starts a background thread that blocks in ReceiveFrom and passes each datagram to
 * NotifyDataRcv. Writes go through SendTo to the remote endpoint. Close and Dispose clear the
 * running flag and then close the socket, which ends the blocked receive and lets the thread exit.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Component.Share;

namespace Component.Comm
{
    /// <summary>
    /// 通信Udp适配器
    /// </summary>
    public class UdpAdapter : CommAdapter
    {
        #region 成员变量
        /// <summary>
        /// 运行
        /// </summary>
        private bool _mIsRunning;

        /// <summary>
        /// 接收数据
        /// </summary>
        private readonly byte[] _mRcvData = new byte[400];

        
        /// <summary>
        /// 本地Socket
        /// </summary>
        private Socket _mLocalSocket = null;

        /// <summary>
        /// 数据处理线程
        /// </summary>
        private Thread _mSocketRcvThread = null;

        /// <summary>
        /// 本地IP
        /// </summary>
        private readonly IPAddress _mLocalIp = null;

        /// <summary>
        /// 本地端口
        /// </summary>
        private readonly int _mLocalPort = 0;

        /// <summary>
        /// 远程IP
        /// </summary>
        private readonly IPAddress _mRemoteIp = null;

        /// <summary>
        /// 远程端口
        /// </summary>
        private readonly int _mRemotePort = 0;

        /// <summary>
        /// 远程端
        /// </summary>
        private readonly EndPoint _mRemoteEndPoint = null;
        #endregion
        
        /// <summary>
        /// 构造函数
        /// </summary>      
        public UdpAdapter(string strDesc)
        {
            Description = strDesc;

            // 描述: "类型;远程IP;远程端口;本地IP;本地端口;"
            var fields = strDesc.Split(';');
            // Field 0 is not read here. A string with fewer than five fields throws
            // IndexOutOfRangeException, and a bad address or port throws FormatException. For
            // "UDP;a;5000;b;6000;" the remote port is 5000 and the local port is 6000; the empty
            // field after the trailing semicolon is ignored.
            _mRemoteIp = IPAddress.Parse(fields[1]);
            _mRemotePort = int.Parse(fields[2]);
            _mLocalIp = IPAddress.Parse(fields[3]);
            _mLocalPort = int.Parse(fields[4]);
            _mRemoteEndPoint = new IPEndPoint(_mRemoteIp, _mRemotePort);
        }
        /// <summary>
        /// 释放资源
        /// </summary>    
        public virtual void Dispose()
        {
            // The flag is cleared before the socket closes, so the receive thread treats the
            // exception from its interrupted ReceiveFrom as shutdown rather than as an error.
            _mIsRunning = false;
            _mLocalSocket?.Close();
        }

        /// <summary>
        /// 获取当前对象描述
        /// </summary>
        /// <returns>当前对象描述</returns>
        public override string ToString()
        {
            return string.Format("远程IP:{0} 远程端口:{1} 本地IP:{2} 本地端口:{3}", 
                _mRemoteIp, _mRemotePort, _mLocalIp, _mLocalPort);
        }

        /// <summary>
        /// 打开
        /// </summary>
        /// <returns>返回true表示成功 返回false表示失败</returns>
        public override bool Open()
        {
            try
            {
                // Each Open creates a new IPv4 socket, so an IPv6 local address makes Bind throw.
                _mLocalSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                _mLocalSocket.Bind(new IPEndPoint(_mLocalIp, _mLocalPort));
            }
            catch (Exception e)
            {
                NotifyCommErr(e.Message);
                // Closes any socket that was created before Bind failed; IsOpened stays false.
                Dispose();
                return false;
            }

            _mIsRunning = true;
            _mSocketRcvThread = new Thread(SocketReceiveHandle) { IsBackground = true };
            _mSocketRcvThread.Start();
            return true;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Close()
        {
            Dispose();
        }

        /// <summary>
        /// 获取是否已打开
        /// </summary>
        public override bool IsOpened 
        { 
            get { return _mIsRunning; }
        }

        /// <summary>
        /// Socket接收线程
        /// </summary>
        private void SocketReceiveHandle()
        {
            // The thread keeps its own reference, so a later Open that replaces the field does not
            // change which socket this loop reads.
            var socket = _mLocalSocket;
            while (_mIsRunning)
            {
                try
                {
                    EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    // The 400-byte buffer is shared and reused, so the handler must finish with
                    // the data before returning, because the next datagram overwrites it. The
                    // sender address is not checked, so datagrams from any source are passed on.
                    int count = socket.ReceiveFrom(_mRcvData, ref remote);
                    NotifyDataRcv(_mRcvData, count);
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // 关闭时阻塞的接收以异常结束, 不是错误
                    if (!_mIsRunning)
                        break;
                    // Other receive errors are reported, and the loop keeps receiving.
                    NotifyCommErr(ex.Message);
                }
            }
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="text">字符串</param>
        public override void WriteData(string text)
        {
            WriteData(text.ToByteArray());
        }

        /// <summary>
        /// 写数据  需要指定换行符
        /// </summary>
        /// <param name="text">字符串</param>
        public override void WriteLine(string text)
        {
            // Only a line feed is appended.
            WriteData((text + "\n").ToByteArray());
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="buffer">数据缓存</param>
        /// <param name="offset">数据偏移位置</param>
        /// <param name="count">数据数目</param>
        public override void WriteData(byte[] buffer, int offset, int count)
        {
            try
            {
                // Before a successful Open the socket is null and the send is skipped silently.
                // After Close, the closed socket throws, and that error is reported below.
                _mLocalSocket?.SendTo(buffer, offset, count, SocketFlags.None, _mRemoteEndPoint);
            }
            catch (Exception ex)
            {
                NotifyCommErr(ex.Message);
            }
        }
    }
}
