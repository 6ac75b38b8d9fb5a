using System;
using System.Runtime.CompilerServices;

namespace CameraControl {
  /**
    /// Reports the commanded vehicle position, velocity, and/or acceleration
        /// in the local NED frame.
   */
    public class PositionTargetLocalNedPayload : IPayload {
        /// <summary>
        /// Raw millisecond timestamp held as a uint. It wraps after 2^32 ms, which is about 49.7
        /// days of uptime.
        /// </summary>
        private uint _TimeBootMs;
 
		/// X Position in NED frame in meters
		private float _X;
 
		/// Y Position in NED frame in meters
		private float _Y;
 
		/// Z Position in NED frame in meters (note, altitude is negative in NED)
		private float _Z;
 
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
 
		/// Valid options are: MAV_FRAME_LOCAL_*
		private Mav2CommonEnum.MavFrame _CoordinateFrame;
    
        /// <summary>
        /// Fixed wire length. It is 4 bytes of time, eleven 4-byte floats (44), a 2-byte type mask
        /// and a 1-byte frame, so 4 + 44 + 2 + 1 = 51. It must stay equal to the last offset
        /// Serialize writes plus that field's width.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte GetMaxByteSize() 
        {
            return (byte)51;
        }
	
	    /// <summary>
	    /// payloadSize is not consulted, and all 51 bytes are read starting at offset. The caller
	    /// must supply at least offset + 51 bytes, or BitConverter or the array index throws.
	    /// Values are decoded in the host byte order, as given by BitConverter.IsLittleEndian.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // Offsets follow wire order: the 4-byte fields first, then the 2-byte mask, then the
            // single byte. Each offset is the previous offset plus that field's width.
            _TimeBootMs = BitConverter.ToUInt32(buffer,offset);
            _X = BitConverter.ToSingle(buffer,offset+4);
            _Y = BitConverter.ToSingle(buffer,offset+8);
            _Z = BitConverter.ToSingle(buffer,offset+12);
            _Vx = BitConverter.ToSingle(buffer,offset+16);
            _Vy = BitConverter.ToSingle(buffer,offset+20);
            _Vz = BitConverter.ToSingle(buffer,offset+24);
            _Afx = BitConverter.ToSingle(buffer,offset+28);
            _Afy = BitConverter.ToSingle(buffer,offset+32);
            _Afz = BitConverter.ToSingle(buffer,offset+36);
            _Yaw = BitConverter.ToSingle(buffer,offset+40);
            _YawRate = BitConverter.ToSingle(buffer,offset+44);
            // The two mask bytes are cast straight to the enum. Bit combinations with no named
            // member are kept as they are.
            _TypeMask = (Mav2CommonEnum.PositionTargetTypemask)BitConverter.ToUInt16(buffer,offset+48);
            // The frame is a single byte cast to the enum. Nothing checks that it is one of the
            // local frames.
            _CoordinateFrame = (Mav2CommonEnum.MavFrame)buffer[offset+50];
        }

        /// <summary>
        /// Writes the same layout Deserialize reads, at the same offsets relative to index. The
        /// buffer needs room for index + 51 bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Serialize(byte[] buffer, int index)
        {
            {
                {
                    // Each GetBytes call creates a new small array, which is copied into buffer at
                    // the field's offset and then dropped.
                    Array.Copy(BitConverter.GetBytes(_TimeBootMs),0,buffer,index,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_X),0,buffer,index + 4,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Y),0,buffer,index + 8,4);
                }
                {
                    Array.Copy(BitConverter.GetBytes(_Z),0,buffer,index + 12,4);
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
                    // The mask is narrowed to ushort, so only its low two bytes reach the wire.
                    // Any bits above 0xFFFF are lost.
                    Array.Copy(BitConverter.GetBytes((ushort)_TypeMask),0,buffer,index + 48,2);
                }
                {
                    // The frame is narrowed to one byte, so enum values above 255 lose their upper
                    // bits.
                    buffer[index + 50] = (byte)_CoordinateFrame;
                }
            }

            // Returns the count of bytes written, not the end position. Callers add it to index to
            // find the next free byte.
            return (byte)51;
        }

        public uint TimeBootMs 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _TimeBootMs; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _TimeBootMs = value; } 
        }
 
		/// X Position in NED frame in meters
		public float X 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _X; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _X = value; } 
        }
 
		/// Y Position in NED frame in meters
		public float Y 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Y; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Y = value; } 
        }
 
		/// Z Position in NED frame in meters (note, altitude is negative in NED)
		public float Z 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _Z; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Z = value; } 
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
 
		/// Valid options are: MAV_FRAME_LOCAL_*
		public Mav2CommonEnum.MavFrame CoordinateFrame 
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _CoordinateFrame; } 
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CoordinateFrame = value; } 
        }
        }
}
