using System;
using System.Runtime.CompilerServices;

namespace CameraControl {
  /**
	/// Sets a desired vehicle position in a global coordinate system (WGS84).
	/// Used by an external controller to command the vehicle (manual
	/// controller or other system).
	*/
    public class SetPositionTargetGlobalIntPayload : IPayload {
        /// <summary>
        /// Raw millisecond timestamp held as a uint. It wraps after 2^32 ms, which is about 49.7
        /// days.
        /// </summary>
        private uint _TimeBootMs;
 
		/// X Position in WGS84 frame in 1e7 * meters
		private int _LatInt;
 
		/// Y Position in WGS84 frame in 1e7 * meters
		private int _LonInt;
 
		/// Altitude in meters in AMSL altitude, not WGS84 if absolute or
		/// relative, above terrain if GLOBAL_TERRAIN_ALT_INT
		private float _Alt;
 
		/// X velocity in NED frame in meter / s
		private float _Vx;
 
		/// Y velocity in NED frame in meter / s
		private float _Vy;
 
		/// Z velocity in NED frame in meter / s
		private float _Vz;
 
		/// X acceleration or force (if bit 10 of type_mask is set) in NED frame
		/// in meter / s^2 or N
		private float _Afx;
 
		/// Y acceleration or force (if bit 10 of type_mask is set) in NED frame
		/// in meter / s^2 or N
		private float _Afy;
 
		/// Z acceleration or force (if bit 10 of type_mask is set) in NED frame
		/// in meter / s^2 or N
		private float _Afz;
 
		/// yaw setpoint in rad
		private float _Yaw;
 
		/// yaw rate setpoint in rad/s
		private float _YawRate;
 
		/// Bitmask to indicate which dimensions should be ignored by the
		/// vehicle
		private Mav2CommonEnum.PositionTargetTypemask _TypeMask;
 
		/// System ID
		private byte _TargetSystem;
 
		/// Component ID
		private byte _TargetComponent;
 
		/// Valid options are: MAV_FRAME_GLOBAL_INT, MAV_FRAME_GLOBAL_RELATIVE_ALT_INT,
		/// MAV_FRAME_GLOBAL_TERRAIN_ALT_INT
		private Mav2CommonEnum.MavFrame _CoordinateFrame;
    
        /// <summary>
        /// Fixed wire length. It is 4 bytes of time, two 4-byte ints (8), nine 4-byte floats (36),
        /// a 2-byte mask and three single bytes. That gives 4 + 8 + 36 + 2 + 3 = 53, and it must
        /// match the last offset Serialize writes plus one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize() 
        {
            return (byte)53;
        }
	
	    /// <summary>
	    /// payloadSize is ignored, and all 53 bytes are read from offset. The buffer must hold at
	    /// least offset + 53 bytes, or BitConverter or the array index throws. Byte order is the
	    /// host's, as given by BitConverter.IsLittleEndian.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            _TimeBootMs = BitConverter.ToUInt32(buffer,offset);
            // Latitude and longitude travel as signed 32-bit integers, not floats. Their exact
            // integer values round-trip, and negative values keep their sign.
            _LatInt = BitConverter.ToInt32(buffer,offset+4);
            _LonInt = BitConverter.ToInt32(buffer,offset+8);
            // Altitude is a plain float at offset 12. What it is measured from depends on the
            // frame byte read last.
            _Alt = BitConverter.ToSingle(buffer,offset+12);
            _Vx = BitConverter.ToSingle(buffer,offset+16);
            _Vy = BitConverter.ToSingle(buffer,offset+20);
            _Vz = BitConverter.ToSingle(buffer,offset+24);
            _Afx = BitConverter.ToSingle(buffer,offset+28);
            _Afy = BitConverter.ToSingle(buffer,offset+32);
            _Afz = BitConverter.ToSingle(buffer,offset+36);
            _Yaw = BitConverter.ToSingle(buffer,offset+40);
            _YawRate = BitConverter.ToSingle(buffer,offset+44);
            // The mask is read as two bytes and cast to the enum without checking it against named
            // members.
            _TypeMask = (Mav2CommonEnum.PositionTargetTypemask)BitConverter.ToUInt16(buffer,offset+48);
            // Single-byte fields come after every wider field. Target system, target component and
            // frame sit at offsets 50, 51 and 52.
            _TargetSystem = buffer[offset+50];
            _TargetComponent = buffer[offset+51];
            // The frame is cast to the enum without checking that it is one of the global frames
            // listed on the field.
            _CoordinateFrame = (Mav2CommonEnum.MavFrame)buffer[offset+52];
        }

        /// <summary>
        /// Writes exactly the layout Deserialize reads, relative to index. The buffer needs room
        /// for index + 53 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            {
                {
                    Array.Copy(BitConverter.GetBytes(_TimeBootMs),0,buffer,index,4);
                }
                {
                    // GetBytes on an int keeps the two's-complement sign bits. Negative
                    // coordinates are therefore written and read back unchanged.
                    Array.Copy(BitConverter.GetBytes(_LatInt),0,buffer,index + 4,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_LonInt),0,buffer,index + 8,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Alt),0,buffer,index + 12,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Vx),0,buffer,index + 16,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Vy),0,buffer,index + 20,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Vz),0,buffer,index + 24,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Afx),0,buffer,index + 28,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Afy),0,buffer,index + 32,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Afz),0,buffer,index + 36,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Yaw),0,buffer,index + 40,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_YawRate),0,buffer,index + 44,4);
                }
                {
                    // The mask is narrowed to ushort, so only its low two bytes are sent. Bits
                    // above 0xFFFF are dropped.
                    Array.Copy(BitConverter.GetBytes((ushort)_TypeMask),0,buffer,index + 48,2);
                }
                {
                    // The byte casts on the target IDs change nothing. Only the frame's cast below
                    // can drop bits, for enum values above 255.
                    buffer[index + 50] = (byte)_TargetSystem;
                }
                {
                    buffer[index + 51] = (byte)_TargetComponent;
                }
                {
                    buffer[index + 52] = (byte)_CoordinateFrame;
                }
            }

            // Returns the number of bytes written, not an end index. Callers add it to index.
            return (byte)53;
        }

        public uint TimeBootMs 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _TimeBootMs; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _TimeBootMs = value; } 
        }
 
		/// X Position in WGS84 frame in 1e7 * meters
		public int LatInt 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _LatInt; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _LatInt = value; } 
        }
 
		/// Y Position in WGS84 frame in 1e7 * meters
		public int LonInt 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _LonInt; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _LonInt = value; } 
        }
 
		/// Altitude in meters in AMSL altitude, not WGS84 if absolute or
		/// relative, above terrain if GLOBAL_TERRAIN_ALT_INT
		public float Alt 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Alt; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Alt = value; } 
        }
 
		/// X velocity in NED frame in meter / s
		public float Vx 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Vx; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Vx = value; } 
        }
 
		/// Y velocity in NED frame in meter / s
		public float Vy 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Vy; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Vy = value; } 
        }
 
		/// Z velocity in NED frame in meter / s
		public float Vz 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Vz; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Vz = value; } 
        }
 
		/// X acceleration or force (if bit 10 of type_mask is set) in NED frame
		/// in meter / s^2 or N
		public float Afx 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Afx; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Afx = value; } 
        }
 
		/// Y acceleration or force (if bit 10 of type_mask is set) in NED frame
		/// in meter / s^2 or N
		public float Afy 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Afy; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Afy = value; } 
        }
 
		/// Z acceleration or force (if bit 10 of type_mask is set) in NED frame
		/// in meter / s^2 or N
		public float Afz 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Afz; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Afz = value; } 
        }
 
		/// yaw setpoint in rad
		public float Yaw 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Yaw; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Yaw = value; } 
        }
 
		/// yaw rate setpoint in rad/s
		public float YawRate 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _YawRate; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _YawRate = value; } 
        }
 
		/// Bitmask to indicate which dimensions should be ignored by the
		/// vehicle
		public Mav2CommonEnum.PositionTargetTypemask TypeMask 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _TypeMask; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _TypeMask = value; } 
        }
 
		/// System ID
		public byte TargetSystem 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _TargetSystem; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _TargetSystem = value; } 
        }
 
		/// Component ID
		public byte TargetComponent 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _TargetComponent; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _TargetComponent = value; } 
        }
 
		/// Valid options are: MAV_FRAME_GLOBAL_INT, MAV_FRAME_GLOBAL_RELATIVE_ALT_INT,
		/// MAV_FRAME_GLOBAL_TERRAIN_ALT_INT
		public Mav2CommonEnum.MavFrame CoordinateFrame 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CoordinateFrame; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CoordinateFrame = value; } 
        }
        }
}
