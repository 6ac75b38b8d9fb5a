using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Component.Comm;

namespace HILSim.AerosimRC
{
    /// <summary>
    /// The AeroSIM-RC simulator reached through its plug-in: each DataFromPlugIn packet it sends
    /// (UDP or any Comm descriptor) updates the state and raises RcvSimPacketEvent with the time
    /// since the previous packet; SetDataToSim sends the outputs back as DataToPlugIn. Positions and
    /// velocities are north (X), east (Y), up (Z); angles in radians.
    /// </summary>
    internal class AerosimRCSim : SimBase
    {
        /// <summary>
        /// First word of every packet in both directions.
        /// </summary>
        internal const uint MagicNum = 0x48494C53;

        private DataFromPlugIn _mData;
        private bool _mIsNew;
        private double _mLastTime;

        public override bool Setup(string comdesc)
        {
            Comm = CommFactory.Create(comdesc);
            if (Comm == null) return false;
            Comm.ReceivedEvent += (sender, data, count) => Analyze(data, count);
            HiPerfTmr = Stopwatch.StartNew();
            return Comm.Open();
        }

        protected override void Analyze(byte[] pData, int dataLen)
        {
            var size = Marshal.SizeOf(typeof(DataFromPlugIn));
            if (dataLen < size || BitConverter.ToUInt32(pData, 0) != MagicNum) return;
            var handle = GCHandle.Alloc(pData, GCHandleType.Pinned);
            try
            {
                lock (this) _mData = (DataFromPlugIn)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(DataFromPlugIn));
            }
            finally
            {
                handle.Free();
            }
            _mIsNew = true;
            var now = HiPerfTmr.Elapsed.TotalSeconds;
            var dt = now - _mLastTime;
            _mLastTime = now;
            NotifyRcvSimPacket(dt);
        }

        /// <summary>
        /// False when no packet came since the last call.
        /// </summary>
        public override bool GetDataFromSim(ref SimData simData)
        {
            DataFromPlugIn d;
            lock (this)
            {
                if (!_mIsNew) return false;
                _mIsNew = false;
                d = _mData;
            }
            simData.Lat = d.latitude;
            simData.Lng = d.longitude;
            simData.Alt = d.posZ;
            simData.AGL = d.AGL;
            simData.Hdg = (float)((d.yaw * 180 / Math.PI + 360) % 360);
            simData.SpeedN = d.velX;
            simData.SpeedE = d.velY;
            simData.SpeedU = d.velZ;
            simData.GrdSpeed = (float)Math.Sqrt(d.velX * d.velX + d.velY * d.velY);
            simData.WindVelX = d.windVelX;
            simData.WindVelY = d.windVelY;
            simData.WindVelZ = d.windVelZ;
            var air = new[] { d.velX - d.windVelX, d.velY - d.windVelY, d.velZ - d.windVelZ };
            simData.Airspeed = (float)Math.Sqrt(air.Sum(v => v * v));
            simData.PosX = d.posX;
            simData.PosY = d.posY;
            simData.PosZ = d.posZ;
            simData.HomeLat = d.wpHomeLat;
            simData.HomeLng = d.wpHomeLong;
            simData.InitPosX = d.initPosX;
            simData.InitPosY = d.initPosY;
            simData.InitPosZ = d.initPosZ;
            simData.AccelX = d.accelXm;
            simData.AccelY = d.accelYm;
            simData.AccelZ = d.accelZm;
            simData.GyroX = d.angVelXm;
            simData.GyroY = d.angVelYm;
            simData.GyroZ = d.angVelZm;
            simData.Roll = d.roll;
            simData.Pitch = d.pitch;
            simData.Yaw = d.yaw;
            // Standard atmosphere (Pa) and the dynamic pressure of the airspeed at sea level.
            simData.SPress = (float)(101325 * Math.Pow(1 - 2.25577e-5 * d.posZ, 5.25588));
            simData.DPress = 0.5f * 1.225f * simData.Airspeed * simData.Airspeed;
            simData.TimeStamp = (uint)HiPerfTmr.ElapsedMilliseconds;
            return true;
        }

        /// <summary>
        /// Sends the outputs (PWM 1000-2000 us, as -1..1), armed unless the actuators are locked,
        /// and the flight mode.
        /// </summary>
        public override void SetDataToSim(SimData simData)
        {
            var packet = new DataToPlugIn
            {
                magicNum = MagicNum,
                channels = Enumerable.Range(0, 8).Select(i => simData.OutputCh != null && i < simData.OutputCh.Length
                    ? (simData.OutputCh[i] - 1500) / 500f : 0f).ToArray(),
                armed = (byte)(simData.ActLocked == 0 ? 1 : 0),
                mode = simData.FlightMode
            };
            var bytes = ZPackParser.GetBytes(packet);
            Comm?.WriteData(bytes, 0, bytes.Length);
        }

        public override void Dispose()
        {
            Comm?.Close();
        }
    }
}
