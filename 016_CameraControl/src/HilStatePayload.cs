using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace CameraControl
{
    /// <summary>
    /// Wire layout is 8-byte, then 4-byte, then 2-byte fields, as MAVLink orders by size.
    /// Deserialize, Serialize and GetMaxByteSize must all follow this same order.
    /// </summary>
    public class HilStatePayload : IPayload
    {
        // TimeUsec : Timestamp (microseconds since UNIX epoch or microseconds since system boot)
        private ulong _timeUsec;
        
        public ulong TimeUsec
        { 
            get
            {
			    return _timeUsec;
            }
            set
            {
				_timeUsec = value;
			}
        }
        /// <summary>
        ///     Gets the max length of the payload.
        /// </summary>
        /// <returns>
        ///     The <see cref="byte"/>.
        /// </returns>
        public byte GetMaxByteSize()
        {
			// 56 = 8 (TimeUsec) + 6 floats × 4 (24) + 3 ints × 4 (12) + 6 shorts × 2 (12), which
			// is exactly what Serialize writes.
			return 56;
        }
        
        // Roll : Roll angle (rad)
        private float _roll;
        
        public float Roll
        { 
            get
            {
			    return _roll;
            }
            set
            {
				_roll = value;
			}
        }
        
        // Pitch : Pitch angle (rad)
        private float _pitch;
        
        public float Pitch
        { 
            get
            {
			    return _pitch;
            }
            set
            {
				_pitch = value;
			}
        }
        
        // Yaw : Yaw angle (rad)
        private float _yaw;
        
        public float Yaw
        { 
            get
            {
			    return _yaw;
            }
            set
            {
				_yaw = value;
			}
        }
        
        // Rollspeed : Body frame roll / phi angular speed (rad/s)
        private float _rollspeed;
        
        public float Rollspeed
        { 
            get
            {
			    return _rollspeed;
            }
            set
            {
				_rollspeed = value;
			}
        }
        
        // Pitchspeed : Body frame pitch / theta angular speed (rad/s)
        private float _pitchspeed;
        
        public float Pitchspeed
        { 
            get
            {
			    return _pitchspeed;
            }
            set
            {
				_pitchspeed = value;
			}
        }
        
        // Yawspeed : Body frame yaw / psi angular speed (rad/s)
        private float _yawspeed;
        
        public float Yawspeed
        { 
            get
            {
			    return _yawspeed;
            }
            set
            {
				_yawspeed = value;
			}
        }
        
        // Lat : Latitude, expressed as * 1E7
        private int _lat;
        
        /// <summary>
        /// Degrees times 1E7, so 47.3977419° is stored as 473977419. ±180° becomes ±1800000000,
        /// which still fits in an int.
        /// </summary>
        public int Lat
        { 
            get
            {
			    return _lat;
            }
            set
            {
				_lat = value;
			}
        }
        
        // Lon : Longitude, expressed as * 1E7
        private int _lon;
        
        public int Lon
        { 
            get
            {
			    return _lon;
            }
            set
            {
				_lon = value;
			}
        }
        
        // Alt : Altitude in meters, expressed as * 1000 (millimeters)
        private int _alt;
        
        /// <summary>
        /// 123.456 m is stored as 123456. An int covers about ±2147 km.
        /// </summary>
        public int Alt
        { 
            get
            {
			    return _alt;
            }
            set
            {
				_alt = value;
			}
        }
        
        // Vx : Ground X Speed (Latitude), expressed as m/s * 100
        private short _vx;
        
        /// <summary>
        /// 12.34 m/s is stored as 1234. A short limits this to ±327.67 m/s, and larger values must
        /// be clamped before they are assigned.
        /// </summary>
        public short Vx
        { 
            get
            {
			    return _vx;
            }
            set
            {
				_vx = value;
			}
        }
        
        // Vy : Ground Y Speed (Longitude), expressed as m/s * 100
        private short _vy;
        
        public short Vy
        { 
            get
            {
			    return _vy;
            }
            set
            {
				_vy = value;
			}
        }
        
        // Vz : Ground Z Speed (Altitude), expressed as m/s * 100
        private short _vz;
        
        public short Vz
        { 
            get
            {
			    return _vz;
            }
            set
            {
				_vz = value;
			}
        }
        
        // Xacc : X acceleration (mg)
        private short _xacc;
        
        /// <summary>
        /// 1 g is stored as 1000, so a short spans about ±32.7 g.
        /// </summary>
        public short Xacc
        { 
            get
            {
			    return _xacc;
            }
            set
            {
				_xacc = value;
			}
        }
        
        // Yacc : Y acceleration (mg)
        private short _yacc;
        
        public short Yacc
        { 
            get
            {
			    return _yacc;
            }
            set
            {
				_yacc = value;
			}
        }
        
        // Zacc : Z acceleration (mg)
        private short _zacc;
        
        public short Zacc
        { 
            get
            {
			    return _zacc;
            }
            set
            {
				_zacc = value;
			}
        }
		
		/// <summary>
        ///     Deserialize a stream of bytes and apply it to this hil state payload.
        /// </summary>
        /// <param name="buffer">The buffer to read data from.</param>
        /// <param name="offset">The offset to begin reading at.</param>
        /// <param name="payloadSize">The payload size.</param>
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // payloadSize is not consulted. All 56 bytes are read from offset, so the buffer must
            // hold them or BitConverter throws. BitConverter uses the host byte order, and the
            // wire format is little-endian.
            this.TimeUsec = BitConverter.ToUInt64(buffer, offset);
			offset += sizeof(ulong);
			
			this.Roll = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Pitch = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Yaw = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Rollspeed = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Pitchspeed = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Yawspeed = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Lat = BitConverter.ToInt32(buffer, offset);
			offset += sizeof(int);
			
			this.Lon = BitConverter.ToInt32(buffer, offset);
			offset += sizeof(int);
			
			this.Alt = BitConverter.ToInt32(buffer, offset);
			offset += sizeof(int);
			
			this.Vx = BitConverter.ToInt16(buffer, offset);
			offset += sizeof(short);
			
			this.Vy = BitConverter.ToInt16(buffer, offset);
			offset += sizeof(short);
			
			this.Vz = BitConverter.ToInt16(buffer, offset);
			offset += sizeof(short);
			
			this.Xacc = BitConverter.ToInt16(buffer, offset);
			offset += sizeof(short);
			
			this.Yacc = BitConverter.ToInt16(buffer, offset);
			offset += sizeof(short);
			
			this.Zacc = BitConverter.ToInt16(buffer, offset);
			offset += sizeof(short);
			
        }
		
		
		/// <summary>
		///     Serialize this hil state payload into a byte array.
		/// </summary>
		/// <param name="buffer">The byte array to serialize into.</param>
		/// <param name="index">The index to start at.</param>
		/// <returns>The number of bytes written.</returns>
		public int Serialize(byte[] buffer, int index)
        {
			// Each GetBytes call allocates a small array that is then copied. The buffer needs 56
			// free bytes from index, or CopyTo throws partway and leaves earlier fields already
			// written.
			unchecked
			{    
				BitConverter.GetBytes(TimeUsec).CopyTo(buffer, index);
				index += sizeof(ulong);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Roll).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Pitch).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Yaw).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Rollspeed).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Pitchspeed).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Yawspeed).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Lat).CopyTo(buffer, index);
				index += sizeof(int);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Lon).CopyTo(buffer, index);
				index += sizeof(int);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Alt).CopyTo(buffer, index);
				index += sizeof(int);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Vx).CopyTo(buffer, index);
				index += sizeof(short);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Vy).CopyTo(buffer, index);
				index += sizeof(short);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Vz).CopyTo(buffer, index);
				index += sizeof(short);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Xacc).CopyTo(buffer, index);
				index += sizeof(short);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Yacc).CopyTo(buffer, index);
				index += sizeof(short);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Zacc).CopyTo(buffer, index);
				index += sizeof(short);
			}
			
			// 56 bytes written.
			return GetMaxByteSize();
        }
    }
}
