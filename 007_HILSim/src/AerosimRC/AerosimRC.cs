/*
 * Declares two marshalled binary layouts for the AeroSIM-RC plugin: one with simulation, home,
 * position, motion, attitude, wind, power and eight channel values, and one with eight channels
 * plus armed and mode bytes. Field order and types fix each byte offset, so reordering or retyping
 * a field shifts every later one.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using MahApps.Metro.Controls.Dialogs;


namespace HILSim.AerosimRC
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct DataFromPlugIn
    {
        public UInt32 magicNum;
        public float simTimeStep;
        public float initPosX;
        public float initPosY;
        public float initPosZ;
        public float wpHomeX;
        public float wpHomeY;
        public float wpHomeLat;
        public float wpHomeLong;
        public float posX;
        public float posY;
        public float posZ;
        public float velX;
        public float velY;
        public float velZ;
        public float angVelXm;
        public float angVelYm;
        public float angVelZm;
        public float accelXm;
        public float accelYm;
        public float accelZm;
        /// <summary>
        /// With Pack 4 this double starts at byte 84, after the 4-byte number and twenty floats,
        /// with no 8-byte alignment padding.
        /// </summary>
        public double latitude;
        public double longitude;
        public float AGL;
        public float yaw;
        public float pitch;
        public float roll;
        public float windVelX;
        public float windVelY;
        public float windVelZ;
        public float voltage;
        public float current;
        public float rx;
        public float ry;
        public float rz;
        public float fx;
        public float fy;
        public float fz;
        public float ux;
        public float uy;
        public float uz;
        /// <summary>
        /// Marshals as 32 bytes inline, not as a reference.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] channels;
    }

    /// <summary>
    /// Pack 1 leaves no padding: 4 + 32 + 1 + 1 = 38 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DataToPlugIn
    {
        public UInt32 magicNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] channels;
        public byte armed;
        public byte mode;
    }
}
