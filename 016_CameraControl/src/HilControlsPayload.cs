using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace CameraControl
{
    /*
HIL control outputs.
*/
    public class HilControlsPayload : IPayload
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
			return 42;
        }
        
        // RollAilerons : Control output -1 .. 1
        private float _rollAilerons;
        
        /// <summary>
        /// The setter does not clamp, so values outside -1 .. 1 are sent as given.
        /// </summary>
        public float RollAilerons
        { 
            get
            {
			    return _rollAilerons;
            }
            set
            {
				_rollAilerons = value;
			}
        }
        
        // PitchElevator : Control output -1 .. 1
        private float _pitchElevator;
        
        public float PitchElevator
        { 
            get
            {
			    return _pitchElevator;
            }
            set
            {
				_pitchElevator = value;
			}
        }
        
        // YawRudder : Control output -1 .. 1
        private float _yawRudder;
        
        public float YawRudder
        { 
            get
            {
			    return _yawRudder;
            }
            set
            {
				_yawRudder = value;
			}
        }
        
        // Throttle : Throttle 0 .. 1
        private float _throttle;
        
        /// <summary>
        /// Unlike the other outputs, this one is 0 .. 1. The setter does not enforce the range.
        /// </summary>
        public float Throttle
        { 
            get
            {
			    return _throttle;
            }
            set
            {
				_throttle = value;
			}
        }
        
        // Aux1 : Aux 1, -1 .. 1
        private float _aux1;
        
        public float Aux1
        { 
            get
            {
			    return _aux1;
            }
            set
            {
				_aux1 = value;
			}
        }
        
        // Aux2 : Aux 2, -1 .. 1
        private float _aux2;
        
        public float Aux2
        { 
            get
            {
			    return _aux2;
            }
            set
            {
				_aux2 = value;
			}
        }
        
        // Aux3 : Aux 3, -1 .. 1
        private float _aux3;
        
        public float Aux3
        { 
            get
            {
			    return _aux3;
            }
            set
            {
				_aux3 = value;
			}
        }
        
        // Aux4 : Aux 4, -1 .. 1
        private float _aux4;
        
        public float Aux4
        { 
            get
            {
			    return _aux4;
            }
            set
            {
				_aux4 = value;
			}
        }
        
        // Mode : System mode (MAV_MODE)
        private Mav2CommonEnum.MavMode _mode;
        
        /// <summary>
        /// This goes on the wire as a single byte. An enum value above 255 keeps only its low 8
        /// bits.
        /// </summary>
        public Mav2CommonEnum.MavMode Mode
        { 
            get
            {
			    return _mode;
            }
            set
            {
				_mode = value;
			}
        }
        
        // NavMode : Navigation mode (MAV_NAV_MODE)
        private byte _navMode;
        
        public byte NavMode
        { 
            get
            {
			    return _navMode;
            }
            set
            {
				_navMode = value;
			}
        }
		
		/// <summary>
        ///     Deserialize a stream of bytes and apply it to this hil controls payload.
        /// </summary>
        /// <param name="buffer">The buffer to read data from.</param>
        /// <param name="offset">The offset to begin reading at.</param>
        /// <param name="payloadSize">The payload size.</param>
		public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // payloadSize is not consulted. Reading runs from offset through the two trailing byte
            // fields, and a short buffer makes BitConverter or the array index throw.
            this.TimeUsec = BitConverter.ToUInt64(buffer, offset);
			offset += sizeof(ulong);
			
			this.RollAilerons = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.PitchElevator = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.YawRudder = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Throttle = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Aux1 = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Aux2 = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Aux3 = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			this.Aux4 = BitConverter.ToSingle(buffer, offset);
			offset += sizeof(float);
			
			// This is a raw cast, so a byte with no matching MavMode member still produces an enum
			// value, with no check.
			this.Mode = (Mav2CommonEnum.MavMode)buffer[offset];
			offset += sizeof(byte);
			
			// The two single-byte fields follow the floats directly, with no padding.
			this.NavMode = buffer[offset];
			offset += sizeof(byte);
			
        }
		
		
		/// <summary>
		///     Serialize this hil controls payload into a byte array.
		/// </summary>
		/// <param name="buffer">The byte array to serialize into.</param>
		/// <param name="index">The index to start at.</param>
		/// <returns>The number of bytes written.</returns>
		public int Serialize(byte[] buffer, int index)
        {
			// This order must mirror Deserialize field for field. Swapping two floats here
			// silently swaps their meaning on the receiving side.
			unchecked
			{    
				BitConverter.GetBytes(TimeUsec).CopyTo(buffer, index);
				index += sizeof(ulong);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(RollAilerons).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(PitchElevator).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(YawRudder).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Throttle).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Aux1).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Aux2).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Aux3).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				BitConverter.GetBytes(Aux4).CopyTo(buffer, index);
				index += sizeof(float);
			}
			
			unchecked
			{    
				// The cast keeps only the low byte, matching the one-byte read in Deserialize.
				buffer[index] = (byte)Mode;
				index += sizeof(byte);
			}
			
			unchecked
			{    
				buffer[index] = (byte)NavMode;
				index += sizeof(byte);
			}
			
			// 42 bytes written (8 + 8 floats × 4 + 2 bytes).
			return GetMaxByteSize();
        }
    }
}
