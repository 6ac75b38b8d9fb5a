/*
 * Holds a boot timestamp and six single-precision values, and converts them to and from a fixed
 * 28-byte layout. Deserialize and Serialize handle the same seven fields in the same order at the
 * same offsets: a uint at 0, then six floats in 4-byte steps from 4 to 24. Because of this, bytes
 * written by one read back through the other. The property accessors only get and set the backing
 * fields, and GetMaxByteSize reports the same 28 bytes that Serialize returns.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Mav2CommonEnum;

namespace CameraControl
{
    /// <summary>
    ///  The offset in X, Y, Z and yaw between the LOCAL_POSITION_NED messages of MAV X and the global coordinate frame in NED coordinates. Coordinate frame is right-handed, Z-axis down (aeronautical frame, NED / north-east-down convention)
    /// </summary>
    public class LocalPositionNedSystemGlobalOffsetPayload: IPayload
    {
        /// <summary>
        /// All fields start at zero, so serializing a new instance writes 28 zero bytes.
        /// </summary>
        private uint _mTimeBootMs = 0;
        private float _mX = 0;
        private float _mY = 0;
        private float _mZ = 0;
        private float _mRoll = 0;
        private float _mPitch = 0;
        private float _mYaw = 0;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public byte GetMaxByteSize()
        
        {
            
            
            // 28 = one 4-byte uint + six 4-byte floats; keep this in step with the return value of
            // Serialize and with the offsets used below.
            return 28;
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // payloadSize is not consulted and all 28 bytes from offset are read, so BitConverter
            // throws if the buffer holds fewer than offset + 28 bytes.
            this._mTimeBootMs = System.BitConverter.ToUInt32(buffer, offset);
            this._mX = System.BitConverter.ToSingle(buffer, offset + 4);
            this._mY = System.BitConverter.ToSingle(buffer, offset + 8);
            this._mZ = System.BitConverter.ToSingle(buffer, offset + 12);
            this._mRoll = System.BitConverter.ToSingle(buffer, offset + 16);
            this._mPitch = System.BitConverter.ToSingle(buffer, offset + 20);
            this._mYaw = System.BitConverter.ToSingle(buffer, offset + 24);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public int Serialize(byte[] buffer, int index)
        {
            // BitConverter uses the machine's byte order, so these bytes match what Deserialize
            // reads on the same architecture. Each GetBytes call returns a small array that CopyTo
            // places at index plus the field offset, and CopyTo throws if buffer is too short.
            System.BitConverter.GetBytes(this._mTimeBootMs).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this._mX).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this._mY).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this._mZ).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this._mRoll).CopyTo(buffer, index + 16);
            System.BitConverter.GetBytes(this._mPitch).CopyTo(buffer, index + 20);
            System.BitConverter.GetBytes(this._mYaw).CopyTo(buffer, index + 24);
            return 28;
        }

        [Description("Timestamp (time since system boot). ")]
		public uint TimeBootMs {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mTimeBootMs; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mTimeBootMs = value; } }
		[Description("X Position ")]
		public float X {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mX; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mX = value; } }
		[Description("Y Position ")]
		public float Y {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mY; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mY = value; } }
		[Description("Z Position ")]
		public float Z {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mZ; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mZ = value; } }
		[Description("Roll ")]
		public float Roll {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mRoll; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mRoll = value; } }
		[Description("Pitch ")]
		public float Pitch {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mPitch; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mPitch = value; } }
		[Description("Yaw ")]
		public float Yaw {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mYaw; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mYaw = value; } }
    }
}
