// Stand-in for the AeroSIM-RC simulator with its plug-in, which cannot be had here. It listens on a
// loopback UDP port; each Step moves the aircraft along its velocity and sends a DataFromPlugIn
// packet (Pack 4, 204 bytes) to the station configured in the plug-in, or else to the one last
// heard, and it keeps the outputs of the last DataToPlugIn packet (38 bytes) it received.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AerosimRC
{
    public class Simulator : IDisposable
    {
        private const double MetersPerDegree = 111319.49;
        private readonly UdpClient _mSocket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private IPEndPoint _mStation;

        /// <summary>
        /// The plug-in sends to station from the start; without one, to the station last heard.
        /// </summary>
        public Simulator(uint magicNum, IPEndPoint station = null)
        {
            MagicNum = magicNum;
            _mStation = station;
            Port = ((IPEndPoint)_mSocket.Client.LocalEndPoint).Port;
            new Thread(RxLoop) { IsBackground = true }.Start();
        }

        public uint MagicNum { get; }

        public int Port { get; }

        /// <summary>Lat, lng (degree), alt (m); velocity north, east, up (m/s); yaw (rad).</summary>
        public double Lat, Lng, Alt, VelN, VelE, VelU, Yaw;

        /// <summary>The last outputs received (-1..1), armed and mode; Received counts the packets.</summary>
        public float[] Channels { get; private set; } = new float[8];
        public bool Armed { get; private set; }
        public byte Mode { get; private set; }
        public int Received { get; private set; }

        public void Dispose() => _mSocket.Close();

        /// <summary>
        /// Moves dt seconds and sends the state; false while no station has been heard.
        /// </summary>
        public bool Step(double dt)
        {
            Lat += VelN * dt / MetersPerDegree;
            Lng += VelE * dt / (MetersPerDegree * Math.Cos(Lat * Math.PI / 180));
            Alt += VelU * dt;
            if (_mStation == null) return false;
            var packet = new MemoryStream();
            var w = new BinaryWriter(packet);
            w.Write(MagicNum);
            // simTimeStep, initPos (3), wpHome X/Y/Lat/Long, pos (3), vel (3), angVel (3), accel (3)
            foreach (var f in new[] { dt, 0, 0, 0, 0, 0, 0, 0, 0, 0, Alt, VelN, VelE, VelU, 0, 0, 0, 0, 0, -9.80665 }) w.Write((float)f);
            w.Write(Lat);
            w.Write(Lng);
            // AGL, yaw, pitch, roll, wind (3), voltage, current, 9 more floats, 8 channels
            foreach (var f in new[] { Alt, Yaw }.Concat(new double[16 + 8])) w.Write((float)f);
            _mSocket.Send(packet.ToArray(), (int)packet.Length, _mStation);
            return true;
        }

        private void RxLoop()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var data = _mSocket.Receive(ref from);
                    _mStation = from;
                    if (data.Length != 38 || BitConverter.ToUInt32(data, 0) != MagicNum) continue;
                    Channels = Enumerable.Range(0, 8).Select(i => BitConverter.ToSingle(data, 4 + 4 * i)).ToArray();
                    Armed = data[36] != 0;
                    Mode = data[37];
                    Received++;
                }
            }
            catch (Exception)
            {
                // Closed.
            }
        }
    }
}
