// Stand-in for the aircraft: a flight controller behind its link box, which cannot be had here.
// It listens on a loopback UDP port and speaks the link's frames (F5 F5, message, code, length,
// data), keeps a field table (the object table of its type, with a drone object for the
// operator's server), parameters, a guide target, a mission and a flight log list, answers
// heartbeat, field, parameter, object, command, user telemetry, mission, log, position list,
// flight controller message and setting board requests from what it holds and receives, and
// pushes telemetry records of its state (position, motion, state) to the last station heard. In
// a hardware-in-the-loop run it takes the simulator's GPS, sensor, attitude and battery packs into
// its state and answers each attitude pack with its outputs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Component.UObj;

namespace UAVSim
{
    public class Aircraft : IDisposable
    {
        // Message bytes, sub-commands and answer codes of the link.
        private const byte HeartBeat = 0x1A, Tlm = 0x20, UsrTlm = 0x21, DataAp = 0x23, Field = 0x30, UObj = 0x31, Cmd = 0x32,
            UsrTlmReg = 0x33, Get = 0x40, Set = 0x41, Log = 0x42, PosList = 0x43;
        private const byte Ok = 0x00, Fail = 0x10;
        private const byte Read = 1, Write = 2;
        private const byte Arm = 1, Disarm = 2, Takeoff = 3, Guide = 4, Rtl = 5, LandPos = 6, StartPtn = 7,
            StopPtn = 8, Save2Flash = 9, CamTest = 10, MscMode = 11;
        private const int MaxData = 253, MissionPart = 240, LogMetaSize = 17;
        // Field requests: set a parameter, set fields; command: start the mission; the flight
        // controller's messages come on pass-through channel MsgChannel.
        private const byte SetParam = 3, FieldSet = 4, StartMission = 12, MsgChannel = 0x01, More = 0x01;
        // The mission stream of a download: its head, and the head of each 36-byte waypoint frame.
        private const int StreamHead = 42, ItemHead = 20, Frame = 36;
        // Field ids of the guide target (type 0xE1): latitude, longitude, altitude, start (1) or
        // stop (0), radius.
        private const uint GuideLat = 0xE1000000, GuideLng = 0xE1010000, GuideAlt = 0xE1020000, GuideOn = 0xE1030000, GuideRadius = 0xE1040000;
        // Pass-through channels of a hardware-in-the-loop run: the simulator's packs in, outputs out.
        private const byte ChGps = 0x10, ChApv = 0x12, ChBat = 0x13, ChOutput = 0x14;
        private const double MetersPerDegree = 111319.49;

        private readonly UdpClient _mSocket;
        private readonly Thread _mRxThread;
        private readonly Timer _mTlmTimer;
        private readonly object _mLock = new object();
        private IPEndPoint _mStation;
        private byte[] _mMissionIn = new byte[0];
        private List<uint> _mUsrTlmIds = new List<uint>();
        private int _mUsrTlmHz;
        private DateTime _mUsrTlmLast;
        private bool _mStopped;
        private readonly List<Tuple<int, int>> _mDumpParts = new List<Tuple<int, int>>();
        private readonly Dictionary<uint, double> _mGuide = new Dictionary<uint, double>();

        /// <summary>
        /// Starts listening on a free loopback port, at the given position (degree, m).
        /// </summary>
        public Aircraft(UAVTYPE type = UAVTYPE.RESERVE, double lat = 30.0, double lng = 120.0, double alt = 10.0)
        {
            Objects = UObjAdmin.Create(type, false);
            Drone = new Drone();
            Drone.Member.SN = 1;
            Drone.Member.State = 1;
            Drone.Member.OpStatus = Drone.Finished;
            Objects.UpdateUObj(Drone);
            // The setting instances the parameter pages address beyond those of its type: battery
            // 2, servos 2 to 4 and the type's PID loops.
            Objects.Instance(typeof(UObjBatSetting), 1);
            for (var i = 1; i < 4; i++) Objects.Instance(typeof(UObjServoSetting), i);
            for (var i = 0; Objects.GetPidLoopInfo(i) != null; i++) { }
            SettingBoard = new SettingBoard(Objects);
            Home = new[] { lat, lng, alt };
            Position = (double[])Home.Clone();
            _mSocket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            Port = ((IPEndPoint)_mSocket.Client.LocalEndPoint).Port;
            _mRxThread = new Thread(RxLoop) { IsBackground = true, Name = "UAVSim.Rx" };
            _mRxThread.Start();
            _mTlmTimer = new Timer(OnTlmTimer, null, TelemetryMs, TelemetryMs);
        }

        public int Port { get; }

        /// <summary>The calibration board behind the link box (pass-through channel CalibBoard.Channel).</summary>
        public CalibBoard Board { get; } = new CalibBoard();

        /// <summary>The flight controller's bootloader (pass-through channel Bootloader.Channel).</summary>
        public Bootloader Bootloader { get; } = new Bootloader();

        /// <summary>The flight controller's setting board (pass-through channel SettingBoard.Channel).</summary>
        public SettingBoard SettingBoard { get; }

        /// <summary>Milliseconds between telemetry records.</summary>
        public int TelemetryMs { get; } = 50;

        public UObjAdmin Objects { get; }

        /// <summary>The drone object: serial number, authorization state, what it asks for.</summary>
        public Drone Drone { get; }

        /// <summary>Parameters set by id.</summary>
        public Dictionary<ushort, int> Params { get; } = new Dictionary<ushort, int>();

        /// <summary>The altitude (m above home) it climbs to when cleared for takeoff.</summary>
        public double TakeoffAlt { get; set; } = 20;

        public bool MissionStarted { get; private set; }

        public double[] Home { get; }

        /// <summary>Lat, lng (degree) and alt (m).</summary>
        public double[] Position { get; private set; }

        public double[] Target { get; private set; }

        public double[] LandPoint { get; private set; }

        public bool Armed { get; private set; }

        /// <summary>Roll, pitch, yaw (rad).</summary>
        public double[] Attitude { get; private set; } = new double[3];

        /// <summary>Speed north, east, down (m/s).</summary>
        public double[] Velocity { get; private set; } = new double[3];

        /// <summary>Battery left (%), and the voltage of a simulated battery fault.</summary>
        public double Battery { get; } = 100;

        public float FaultVolt { get; private set; }

        public int Satellites { get; private set; } = 12;

        /// <summary>Servo outputs (PWM, us); the third, the throttle, follows the flight state.</summary>
        public ushort[] Outputs { get; } = { 1500, 1500, 1000, 1500, 1500, 1500, 1500, 1500 };

        /// <summary>Throttle (%): off while disarmed, idle on the ground, half in the air.</summary>
        public double Throttle => !Armed ? 0 : Airborne ? 50 : 10;

        public bool Airborne { get; private set; }

        public int Pattern { get; private set; }

        public int FlashSaves { get; private set; }

        public int HeartBeats { get; private set; }

        /// <summary>The last mission that came in whole, and how many did.</summary>
        public byte[] Mission { get; private set; } = new byte[0];

        public int MissionVersion { get; private set; }

        /// <summary>One log per flight (arm to disarm): start time and telemetry bytes sent meanwhile.</summary>
        public List<Tuple<DateTime, uint>> Logs { get; } = new List<Tuple<DateTime, uint>>();

        /// <summary>
        /// Goes silent: the socket is closed, so nothing more is answered or sent.
        /// </summary>
        public void Dispose()
        {
            lock (_mLock)
            {
                _mStopped = true;
                _mSocket.Close();
            }
            _mTlmTimer.Dispose();
        }

        private void RxLoop()
        {
            while (!_mStopped)
            {
                try
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var datagram = _mSocket.Receive(ref from);
                    lock (_mLock)
                    {
                        _mStation = from;
                        for (var i = 0; i + 5 <= datagram.Length;)
                        {
                            if (datagram[i] != 0xF5 || datagram[i + 1] != 0xF5 || datagram[i + 4] < 2) { i++; continue; }
                            var size = 3 + datagram[i + 4];
                            if (i + size > datagram.Length) break;
                            Handle(datagram[i + 2], datagram[i + 3], datagram.Skip(i + 5).Take(size - 5).ToArray());
                            i += size;
                        }
                    }
                }
                catch (SocketException)
                {
                    // A station that went away makes the next receive fail; the loop goes on.
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private void Send(byte msg, byte code, byte[] data = null)
        {
            data = data ?? new byte[0];
            var frame = new byte[] { 0xF5, 0xF5, msg, code, (byte)(data.Length + 2) }.Concat(data).ToArray();
            if (_mStation != null && !_mStopped) _mSocket.Send(frame, frame.Length, _mStation);
        }

        private void Handle(byte msg, byte code, byte[] data)
        {
            switch (msg)
            {
                case HeartBeat:
                    HeartBeats++;
                    Send(HeartBeat, code);
                    return;
                case DataAp when code == CalibBoard.Channel && data.Length > 0:
                    Send(DataAp, code, Board.Answer(data));
                    return;
                case DataAp when code == Bootloader.Channel && data.Length > 0:
                    Send(DataAp, code, Bootloader.Answer(data));
                    return;
                case DataAp when code == SettingBoard.Channel && data.Length > 0:
                    foreach (var answer in SettingBoard.Answer(data)) Send(DataAp, code, answer);
                    return;
                case DataAp when code >= ChGps && code <= ChBat:
                    Hil(code, data);
                    return;
                case DataAp when code == MsgChannel && data.Length >= 4:
                    Send(DataAp, code, new byte[] { 1, data[1], data[2], data[3], Message(data[2], data[3], Tlv(data.Skip(4).ToArray())) ? Ok : Fail });
                    return;
                case Field when code == SetParam && data.Length == 6:
                    Params[BitConverter.ToUInt16(data, 0)] = BitConverter.ToInt32(data, 2);
                    Send(Field, Ok, data);
                    return;
                case Field when code == FieldSet:
                    Send(Field, SetFields(data) ? Ok : Fail, data);
                    return;
                case Field:
                    var fields = code == Read ? ReadFields(data) : code == Write && WriteFields(data) ? new byte[0] : null;
                    Send(Field, fields == null ? Fail : Ok, fields);
                    return;
                case UObj:
                    var obj = data.Length >= 3 ? Objects.GetUObj(data[0], BitConverter.ToUInt16(data, 1)) : null;
                    var members = obj != null && code == Read ? Members(obj) : null;
                    var objBytes = obj == null ? null : code == Read ? members == null ? null : data.Take(3).Concat(members).ToArray()
                        : code == Write && data.Length == 3 + obj.Size && SetMembers(obj, data) ? new byte[0] : null;
                    Send(UObj, objBytes == null ? Fail : Ok, objBytes);
                    return;
                case Cmd:
                    Send(Cmd, Command(code, data) ? Ok : Fail);
                    return;
                case UsrTlmReg:
                    _mUsrTlmHz = data.Length > 0 ? data[0] : 0;
                    _mUsrTlmIds = Enumerable.Range(0, (data.Length - 1) / 4).Select(i => BitConverter.ToUInt32(data, 1 + 4 * i)).ToList();
                    Send(UsrTlmReg, Ok);
                    return;
                case Set when code == 1 && data.Length >= 2 && data[0] < data[1]:
                    // Parts come in order; part 0 starts a new mission and the last completes it.
                    if (data[0] == 0) _mMissionIn = new byte[0];
                    if (_mMissionIn.Length != data[0] * MissionPart) { Send(Set, Fail); return; }
                    _mMissionIn = _mMissionIn.Concat(data.Skip(2)).ToArray();
                    if (data[0] == data[1] - 1)
                    {
                        Mission = _mMissionIn;
                        MissionVersion++;
                        Drone.Member.MisVer = (uint)MissionVersion;
                    }
                    Send(Set, Ok);
                    return;
                case Set when code == 1 && data.Length >= 2 && data[1] == 0:
                    // A blank chunk of a download: part data[0] of the mission stream, as long as
                    // the blank, cut after the parts before it.
                    if (data[0] != _mDumpParts.Count) { Send(Set, Fail); return; }
                    _mDumpParts.Add(Tuple.Create(_mDumpParts.Sum(p => p.Item2), data.Length - 1));
                    Send(Set, Ok);
                    return;
                case Get when code == 1 && data.Length == 1 && data[0] == 0:
                    // A download opens: the head of the stream, MORE when there is a mission.
                    _mDumpParts.Clear();
                    Send(Get, Mission.Length >= Frame ? More : Ok, new byte[2].Concat(Stream().Take(StreamHead)).ToArray());
                    return;
                case Get when code == 1 && data.Length == 1 && data[0] == 3:
                    // The cut parts, each answered with its index as code, then offset and bytes.
                    if (_mDumpParts.Count == 0) { Send(Get, 0x40); return; }
                    var stream = Stream();
                    for (var i = 0; i < _mDumpParts.Count; i++)
                        Send(Get, (byte)i, BitConverter.GetBytes((ushort)_mDumpParts[i].Item1).Concat(stream.Skip(_mDumpParts[i].Item1).Take(_mDumpParts[i].Item2)).ToArray());
                    return;
                case Log when code == 1:
                    // MORE while a log is being recorded.
                    Send(Log, Armed ? More : Ok, BitConverter.GetBytes((ushort)Logs.Count));
                    return;
                case Log when code == 2 && data.Length >= 12:
                    // The records from the log at the address the request ends with (0: the first).
                    var addr = BitConverter.ToUInt32(data, data.Length - 4);
                    var first = addr == 0 ? 0 : Enumerable.Range(0, Logs.Count).FirstOrDefault(i => (uint)(i << 16) == addr);
                    if (addr != 0 && first == 0) { Send(Log, Fail); return; }
                    Send(Log, Ok, Logs.Skip(first).Take(MaxData / LogMetaSize).SelectMany((log, i) => LogMeta(first + i, log)).ToArray());
                    return;
                case PosList when code == 1:
                    // Position list: each flight also records a POS file, listed like its log.
                    Send(PosList, Ok, Logs.Take(MaxData / LogMetaSize).SelectMany((log, i) => LogMeta(i, log)).ToArray());
                    return;
                default:
                    Send(msg, Fail);
                    return;
            }
        }

        private byte[] ReadFields(byte[] data)
        {
            var reply = new List<byte>();
            for (var i = 0; i + 4 <= data.Length; i += 4)
            {
                var id = BitConverter.ToUInt32(data, i);
                var size = Objects.IsValidFieldId(id) ? Objects.GetFieldSize(id) : 0;
                if (size == 0) return null;
                var value = new byte[size];
                Objects.GetValue(id, value, 0);
                reply.AddRange(BitConverter.GetBytes(id));
                reply.Add((byte)size);
                reply.AddRange(value);
            }
            return reply.Count > MaxData ? null : reply.ToArray();
        }

        private bool WriteFields(byte[] data)
        {
            for (var i = 0; i + 5 <= data.Length; i += 5 + data[i + 4])
            {
                var id = BitConverter.ToUInt32(data, i);
                if (!Objects.IsValidFieldId(id) || Objects.GetFieldSize(id) != data[i + 4] || i + 5 + data[i + 4] > data.Length
                    || !Objects.SetValue(id, data, i + 5))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The members of an object; null (refused) for one whose own codec writes past them.
        /// </summary>
        private static byte[] Members(UObjBase obj)
        {
            var bytes = new byte[obj.Size];
            var offset = 0;
            try
            {
                for (byte memId = 0; memId < obj.Meta.MemCnt; memId++)
                {
                    obj.GetValue(memId, bytes, offset);
                    offset += obj.Meta.MemSize[memId];
                }
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is ArgumentException)
            {
                return null;
            }
            return bytes;
        }

        private static bool SetMembers(UObjBase obj, byte[] data)
        {
            var offset = 3;
            for (byte memId = 0; memId < obj.Meta.MemCnt; memId++)
            {
                if (obj.Meta.MemSize[memId] > 0 && !obj.SetValue(memId, data, offset)) return false;
                offset += obj.Meta.MemSize[memId];
            }
            return true;
        }

        /// <summary>
        /// Carries out a command when the aircraft's state allows it.
        /// </summary>
        private bool Command(byte cmd, byte[] data)
        {
            switch (cmd)
            {
                case Arm:
                    if (!Armed) Logs.Add(Tuple.Create(DateTime.Now, 0u));
                    return Armed = true;
                case Disarm:
                    if (Airborne) return false;
                    Armed = false;
                    return true;
                case Takeoff when Armed && !Airborne && data.Length == 8:
                    Airborne = true;
                    Target = new[] { Position[0], Position[1], Home[2] + BitConverter.ToSingle(data, 0) };
                    return true;
                case Guide when Airborne && data.Length == 21:
                    Target = data[16] == 0 ? Position
                        : new[] { BitConverter.ToInt32(data, 0) * 1e-7, BitConverter.ToInt32(data, 4) * 1e-7, Home[2] + BitConverter.ToUInt32(data, 8) * 0.01 };
                    return true;
                case Rtl when Airborne && data.Length == 8:
                    Target = new[] { BitConverter.ToInt32(data, 0) * 1e-7, BitConverter.ToInt32(data, 4) * 1e-7, Position[2] };
                    return true;
                case LandPos when data.Length == 8:
                    LandPoint = new[] { BitConverter.ToInt32(data, 0) * 1e-7, BitConverter.ToInt32(data, 4) * 1e-7 };
                    return true;
                case StartPtn when Airborne && data.Length == 1:
                    Pattern = data[0];
                    return true;
                case StopPtn when data.Length == 1 && Pattern == data[0]:
                    Pattern = 0;
                    return true;
                case Save2Flash:
                    FlashSaves++;
                    return true;
                case CamTest:
                    return true;
                case MscMode:
                    return !Armed;
                case StartMission when data.Length == 1:
                    return MissionStarted = Mission.Length > 0;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The mission as a download streams it: head (waypoint count, 1 for whole 36-byte frames),
        /// then per frame its head (index, frame size) and the frame.
        /// </summary>
        private byte[] Stream()
        {
            var count = Mission.Length / Frame;
            var head = BitConverter.GetBytes((ushort)count).Concat(new byte[] { 1 }).Concat(new byte[StreamHead - 3]);
            return head.Concat(Enumerable.Range(0, count).SelectMany(k => BitConverter.GetBytes((ushort)k).Concat(new byte[ItemHead - 3])
                .Concat(new byte[] { Frame }).Concat(Mission.Skip(k * Frame).Take(Frame)))).ToArray();
        }

        /// <summary>
        /// Field writes: id, value (double), extra (0x1000 saves to the flash). Writing the guide
        /// altitude sends the aircraft in flight to the guide target; stopping the guide holds it
        /// where it is.
        /// </summary>
        private bool SetFields(byte[] data)
        {
            var save = false;
            for (var i = 0; i + 14 <= data.Length; i += 14)
            {
                var id = BitConverter.ToUInt32(data, i);
                var value = BitConverter.ToDouble(data, i + 4);
                save |= (BitConverter.ToUInt16(data, i + 12) & 0x1000) != 0;
                if (id == GuideLat || id == GuideLng || id == GuideRadius)
                    _mGuide[id] = value;
                else if (id == GuideOn)
                    Target = value == 0 ? Position : Target;
                else if (id == GuideAlt && Airborne && _mGuide.ContainsKey(GuideLat) && _mGuide.ContainsKey(GuideLng))
                    Target = new[] { _mGuide[GuideLat], _mGuide[GuideLng], Home[2] + value };
                else if (!Objects.IsValidFieldId(id) || !Objects.SetValue(id, value))
                    return false;
            }
            if (save) FlashSaves++;
            return true;
        }

        /// <summary>
        /// TLV fields of a message: tag, length, value.
        /// </summary>
        private static Dictionary<byte, byte[]> Tlv(byte[] data)
        {
            var fields = new Dictionary<byte, byte[]>();
            for (var i = 0; i + 2 <= data.Length && i + 2 + data[i + 1] <= data.Length; i += 2 + data[i + 1])
                fields[data[i]] = data.Skip(i + 2).Take(data[i + 1]).ToArray();
            return fields;
        }

        private static uint U32(Dictionary<byte, byte[]> fields, byte tag) => fields.TryGetValue(tag, out var v) && v.Length == 4 ? BitConverter.ToUInt32(v, 0) : 0;

        private static byte U8(Dictionary<byte, byte[]> fields, byte tag) => fields.TryGetValue(tag, out var v) && v.Length == 1 ? v[0] : (byte)0;

        /// <summary>
        /// A flight controller message by class and id; true when it is carried out.
        /// </summary>
        private bool Message(byte cls, byte id, Dictionary<byte, byte[]> fields)
        {
            switch (cls << 8 | id)
            {
                case 1 << 8 | 0: // open the setting
                    return !Airborne;
                case 1 << 8 | 1: // insured flight time
                    Drone.Member.InsureSec = U32(fields, 0);
                    return true;
                case 2 << 8 | 0: // may it be cleared for takeoff
                    return Armed && !Airborne;
                case 2 << 8 | 1: // cleared for takeoff (bAthr, timeLeftSec, state)
                    if (U8(fields, 0) != 1 || U32(fields, 2) != Drone.Member.State || !Armed || Airborne) return false;
                    Airborne = true;
                    Target = new[] { Position[0], Position[1], Home[2] + TakeoffAlt };
                    return true;
                case 3 << 8 | 0: // ask to return to the return point
                    if (!Airborne) return false;
                    Drone.Member.Intent = Drone.ReturnToLaunch;
                    Drone.Member.IntentStatus = Drone.Requested;
                    Drone.Member.IntentParam5 = Home[0];
                    Drone.Member.IntentParam6 = Home[1];
                    Drone.Member.IntentParam7 = Home[2];
                    return true;
                case 3 << 8 | 1: // the return is granted
                    if (!Airborne || Drone.Member.Intent != Drone.ReturnToLaunch || Drone.Member.IntentStatus != Drone.Requested) return false;
                    Drone.Member.IntentStatus = Drone.Granted;
                    Target = new[] { Drone.Member.IntentParam5, Drone.Member.IntentParam6, Position[2] };
                    return true;
                case 4 << 8 | 0: // mission summary (timeFlySec)
                    Drone.Member.TimeFlySec = U32(fields, 0);
                    return true;
                case 12 << 8 | 1: // save to the flash
                    FlashSaves++;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A simulator pack: GPS (lng, lat, alt, speed north/east/down, heading, satellites),
        /// sensors (nothing kept), attitude (roll, pitch, yaw in degrees), which the outputs
        /// answer, and the fault voltage of the battery.
        /// </summary>
        private void Hil(byte ch, byte[] data)
        {
            switch (ch)
            {
                case ChGps when data.Length >= 24:
                    Position = new[] { BitConverter.ToInt32(data, 4) * 1e-7, BitConverter.ToInt32(data, 0) * 1e-7, BitConverter.ToInt32(data, 8) * 1e-3 };
                    Velocity = Enumerable.Range(0, 3).Select(i => BitConverter.ToInt16(data, 12 + 2 * i) * 0.01).ToArray();
                    Satellites = BitConverter.ToInt32(data, 20);
                    return;
                case ChApv when data.Length >= 12:
                    Attitude = new[] { BitConverter.ToSingle(data, 0), BitConverter.ToSingle(data, 4), BitConverter.ToSingle(data, 8) * Math.PI / 180 };
                    var pwm = Outputs.Select((o, i) => i == 2 ? (ushort)(1000 + Throttle * 10) : o);
                    Send(DataAp, ChOutput, pwm.SelectMany(BitConverter.GetBytes).Concat(new[] { (byte)(Armed ? 1 : 0), Stage }).ToArray());
                    return;
                case ChBat when data.Length >= 4:
                    FaultVolt = BitConverter.ToSingle(data, 0);
                    return;
            }
        }

        /// <summary>The flight stage: 2 in the air, else 0.</summary>
        private byte Stage => (byte)(Airborne ? 2 : 0);

        /// <summary>A position as north, east, down (m) from home.</summary>
        private double[] Ned(double[] p) => new[]
        {
            (p[0] - Home[0]) * MetersPerDegree, (p[1] - Home[1]) * MetersPerDegree * Math.Cos(Home[0] * Math.PI / 180), Home[2] - p[2]
        };

        private byte[] LogMeta(int index, Tuple<DateTime, uint> log)
        {
            var t = log.Item1;
            var record = new byte[LogMetaSize];
            BitConverter.GetBytes((uint)(index << 16)).CopyTo(record, 0);
            BitConverter.GetBytes(log.Item2).CopyTo(record, 4);
            new[] { (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second }.CopyTo(record, 8);
            BitConverter.GetBytes((ushort)(index + 1)).CopyTo(record, 14);
            record[16] = (byte)(Armed && index == Logs.Count - 1 ? 1 : 0);
            return record;
        }

        /// <summary>
        /// Moves a fifth of the way to the target, heading where it goes, then sends the position
        /// (EStd1), the motion (EStd2), the state (EStd3) and the registered user telemetry when due.
        /// </summary>
        private void OnTlmTimer(object state)
        {
            lock (_mLock)
            {
                if (_mStation == null || _mStopped) return;
                if (Target != null)
                {
                    var next = Position.Select((p, i) => Math.Abs(Target[i] - p) < 1e-7 ? Target[i] : p + (Target[i] - p) / 5).ToArray();
                    Velocity = Ned(next).Zip(Ned(Position), (a, b) => (a - b) * 1000 / TelemetryMs).ToArray();
                    if (Velocity[0] != 0 || Velocity[1] != 0) Attitude = new[] { 0, 0, Math.Atan2(Velocity[1], Velocity[0]) };
                    Position = next;
                }
                var motion = Attitude.Concat(Ned(Position)).Concat(Velocity).Concat(new[] { Home[2], Throttle, Battery, Stage, Satellites });
                var sent = SendTlm(1, string.Join(",", Position.Select(p => p.ToString("R", CultureInfo.InvariantCulture))))
                           + SendTlm(2, string.Join(",", motion.Select(v => v.ToString("0.######", CultureInfo.InvariantCulture))))
                           + SendTlm(3, $"0,1,{Stage},0,{Pattern},{MissionVersion}");
                if (Armed) Logs[Logs.Count - 1] = Tuple.Create(Logs[Logs.Count - 1].Item1, Logs[Logs.Count - 1].Item2 + (uint)sent);

                if (_mUsrTlmHz <= 0 || (DateTime.Now - _mUsrTlmLast).TotalMilliseconds < 1000.0 / _mUsrTlmHz) return;
                _mUsrTlmLast = DateTime.Now;
                var values = new MemoryStream();
                foreach (var id in _mUsrTlmIds.Where(Objects.IsValidFieldId))
                {
                    var value = new byte[Objects.GetFieldSize(id)];
                    Objects.GetValue(id, value, 0);
                    values.Write(value, 0, value.Length);
                }
                Send(UsrTlm, 0, values.ToArray().Take(MaxData).ToArray());
            }
        }

        private int SendTlm(byte type, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            Send(Tlm, type, bytes);
            return bytes.Length + 5;
        }
    }
}
