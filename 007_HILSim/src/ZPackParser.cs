using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Component.TPLinkNS;


//*********************************************************************
// This file contains structures this program uses to receive data    *
// from the AeroSIM-RC Plugin.                                        *
//*********************************************************************

namespace HILSim
{
    /// <summary>
    /// ZPACK GPS structure SIMPLIFIED
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZPackGPS
    {

        /// <summary>
        /// Longitude in degrees (-180/180) (multiply with 10000000.0 to get the value in the format of Zpack).
        /// </summary>
        public Int32 Lng;

        /// <summary>
        /// Latitude in degrees (-90/90) (multiply with 10000000.0 to get the value in the format of Zpack).
        /// </summary>
        public Int32 Lat;

        /// <summary>
        /// Altitude in meters (no units) (multiply with 1000.0 to get the value in the format of Zpack).
        /// </summary>
        public Int32 Alt;

        /// <summary>
        /// North component of the vehicle velocity vector in cm/s
        /// </summary>
        public Int16 VelN;

        /// <summary>
        /// East component of the vehicle velocity vector in cm/s
        /// </summary>
        public Int16 VelE;

        /// <summary>
        /// Down component of the vehicle velocity vector in cm/s
        /// </summary>
        public Int16 VelD;

        /// <summary>
        /// Azimuth in deg where North is 0. 
        /// </summary>
        public UInt16 Hdg;

        /// <summary>
        /// Number of satellites used. Maximum number is 12.
        /// </summary>
        public Int32 SatCnt;

        /// <summary>
        /// Gps dilution of precision (scale 0.0 - 25.0) (multiply by 10 to get the value in the format of Zpack)
        /// smaller value indicates higher precision
        /// </summary>
        public byte DOP;


    }

    /// <summary>
    /// ZPACK Sensor structure SIMPLIFIED
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZPackSensor
    {

        /// <summary>
        /// Gyroscopes output on x in deg/s
        /// </summary>
        public float GyroX;

        /// <summary>
        /// Gyroscopes output on y in deg/s
        /// </summary>
        public float GyroY;

        /// <summary>
        /// Gyroscopes output on z in deg/s
        /// </summary>
        public float GyroZ;

        /// <summary>
        /// Accelerometer output on x in m/s2
        /// </summary>
        public float AccelX;

        /// <summary>
        /// Accelerometer output on y in m/s2
        /// </summary>
        public float AccelY;

        /// <summary>
        /// Accelerometer output on z in m/s2
        /// </summary>
        public float AccelZ;

        /// <summary>
        /// Airspeed measurement in m/s
        /// </summary>
        public UInt16 Airspd;

        /// <summary>
        /// Laser altitude in meters above ground.
        /// </summary>
        public UInt16 AGL;


    }

    /// <summary>
    /// ZPACK Attitude structure SIMPLIFIED
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZPackAPV
    {
        /// <summary>
        /// Rotation in radians around longitude axis. Also known as Phi.
        /// </summary>
        public float Roll;

        /// <summary>
        /// Rotation in radians around latitude axis. Also known as Theta.
        /// </summary>
        public float Pitch;

        /// <summary>
        /// Horizontal orientation in degrees (0-360).
        /// </summary>
        public float Yaw;

        /// <summary>
        /// Velocity in X direction, depends on the current reference system (Global or Local).
        /// </summary>
        public float VelX;

        /// <summary>
        /// Velocity in Y direction, depends on the current reference system (Global or Local).
        /// </summary>
        public float VelY;

        /// <summary>
        /// Velocity in Z direction, depends on the current reference system (Global or Local).
        /// </summary>
        public float VelZ;

        /// <summary>
        /// Position X in meters.
        /// </summary>
        public float PosX;

        /// <summary>
        /// Position Y in meters.
        /// </summary>
        public float PosY;

        /// <summary>
        /// Position Z in meters.
        /// </summary>
        public float PosZ;
    }

    /// <summary>
    /// Packs the simulator's state for the autopilot: GPS, sensor and attitude packs (ZPack layouts),
    /// each sent over the aircraft's link as pass-through data (DATA_AP) on its channel, and reads
    /// the autopilot's outputs back. A lost GPS sends no GPS pack, a failed one a pack without
    /// satellites; a battery fault adds a pack with the fault voltage (float, V).
    /// </summary>
    internal static class ZPackParser
    {
        public const byte ChGps = 0x10, ChSensor = 0x11, ChApv = 0x12, ChBat = 0x13, ChOutput = 0x14;

        public static List<KeyValuePair<byte, byte[]>> Pack(SimData d)
        {
            var packs = new List<KeyValuePair<byte, byte[]>>();
            if (!SimData.IsGPSLost)
                packs.Add(new KeyValuePair<byte, byte[]>(ChGps, GetBytes(new ZPackGPS
                {
                    Lng = (int)Math.Round(d.Lng * 10000000.0),
                    Lat = (int)Math.Round(d.Lat * 10000000.0),
                    Alt = (int)Math.Round(d.Alt * 1000.0),
                    VelN = (short)Math.Round(d.SpeedN * 100),
                    VelE = (short)Math.Round(d.SpeedE * 100),
                    VelD = (short)Math.Round(-d.SpeedU * 100),
                    Hdg = (ushort)d.Hdg,
                    SatCnt = SimData.IsGPSFail ? 0 : 12,
                    DOP = (byte)(SimData.IsGPSFail ? 250 : 10)
                })));
            packs.Add(new KeyValuePair<byte, byte[]>(ChSensor, GetBytes(new ZPackSensor
            {
                GyroX = (float)(d.GyroX * 180 / Math.PI),
                GyroY = (float)(d.GyroY * 180 / Math.PI),
                GyroZ = (float)(d.GyroZ * 180 / Math.PI),
                AccelX = d.AccelX,
                AccelY = d.AccelY,
                AccelZ = d.AccelZ,
                Airspd = (ushort)Math.Round(d.Airspeed),
                AGL = (ushort)Math.Round(Math.Max(0, d.AGL))
            })));
            packs.Add(new KeyValuePair<byte, byte[]>(ChApv, GetBytes(new ZPackAPV
            {
                Roll = d.Roll,
                Pitch = d.Pitch,
                Yaw = d.Hdg,
                VelX = d.SpeedN,
                VelY = d.SpeedE,
                VelZ = d.SpeedU,
                PosX = d.PosX,
                PosY = d.PosY,
                PosZ = d.PosZ
            })));
            if (SimData.IsBatFail)
                packs.Add(new KeyValuePair<byte, byte[]>(ChBat, BitConverter.GetBytes(SimData.FaultVolt)));
            return packs;
        }

        public static void Send(TPLink link, SimData d)
        {
            foreach (var pack in Pack(d)) link.SendDataAP(pack.Key, pack.Value, pack.Value.Length);
        }

        /// <summary>
        /// Takes the autopilot's outputs from a link packet (message, code, length, data): eight
        /// PWM values (uint16) and the armed byte (the flight mode byte after it is not read).
        /// Outputs overridden by hand stay.
        /// </summary>
        public static bool Parse(byte[] packet, int len, SimData d)
        {
            if (len < 3 + 18 || packet[0] != (byte)MESSAGE.DATA_AP || packet[1] != ChOutput) return false;
            if (!d.OutputOverride || d.OutputCh == null)
                d.OutputCh = Enumerable.Range(0, 8).Select(i => (int)BitConverter.ToUInt16(packet, 3 + 2 * i)).ToArray();
            d.ActLocked = (byte)(packet[3 + 16] == 0 ? 1 : 0);
            return true;
        }

        public static byte[] GetBytes<T>(T pack) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf(typeof(T))];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(pack, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }
    }
}
