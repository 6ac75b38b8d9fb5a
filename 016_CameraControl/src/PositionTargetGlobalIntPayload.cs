/*
 * Carries a position setpoint packed into 51 bytes: a boot timestamp, two integer coordinates,
 * nine floats for altitude, velocity, acceleration and yaw, a 16-bit type mask and a one-byte
 * frame. Serialize and Deserialize share one fixed layout, with the 4-byte fields first, the
 * ushort mask at 48 and the frame byte at 50, so the two methods must be edited together. The two
 * enums are kept as enum-typed fields and converted only where bytes are read or written. The
 * properties expose the backing fields without checks.
 */
using System.ComponentModel;
using Mav2CommonEnum;
using System.Runtime.CompilerServices;

namespace CameraControl
{
    /// <summary>
    ///  aircraft from current position to the specified global position(as an offset). Used by an external controller to command the vehicle (manual controller or other system).
    /// </summary>
    public class PositionTargetGlobalIntPayload: IPayload
    {
        /// <summary>
        /// Numeric fields start at zero, and the two enum fields take their default, the value
        /// zero.
        /// </summary>
        private uint _mTimeBootMs = 0;
        private int _mLatInt = 0;
        private int _mLonInt = 0;
        private float _mAlt = 0;
        private float _mVx = 0;
        private float _mVy = 0;
        private float _mVz = 0;
        private float _mAfx = 0;
        private float _mAfy = 0;
        private float _mAfz = 0;
        private float _mYaw = 0;
        private float _mYawRate = 0;
        private PositionTargetTypemask _mTypeMask;
        private MavFrame _mCoordinateFrame;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public byte GetMaxByteSize()
        {
            // Serialize also returns 51, so change the two together or buffer sizing and the
            // reported write count will disagree.
            return 51;
        }
        /// <summary>
        /// Reads 51 bytes from offset whatever payloadSize says, so a shorter buffer throws from
        /// BitConverter or from the final index into buffer rather than being zero-filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            this._mTimeBootMs = System.BitConverter.ToUInt32(buffer, offset);
            this._mLatInt = System.BitConverter.ToInt32(buffer, offset + 4);
            this._mLonInt = System.BitConverter.ToInt32(buffer, offset + 8);
            // Offsets advance by 4 from 12 to 44 for the nine floats, ending at byte 47 just
            // before the mask.
            this._mAlt = System.BitConverter.ToSingle(buffer, offset + 12);
            this._mVx = System.BitConverter.ToSingle(buffer, offset + 16);
            this._mVy = System.BitConverter.ToSingle(buffer, offset + 20);
            this._mVz = System.BitConverter.ToSingle(buffer, offset + 24);
            this._mAfx = System.BitConverter.ToSingle(buffer, offset + 28);
            this._mAfy = System.BitConverter.ToSingle(buffer, offset + 32);
            this._mAfz = System.BitConverter.ToSingle(buffer, offset + 36);
            this._mYaw = System.BitConverter.ToSingle(buffer, offset + 40);
            this._mYawRate = System.BitConverter.ToSingle(buffer, offset + 44);
            // The ushort is cast straight to the enum with no range check, so bit combinations the
            // enum does not name are kept as they are.
            this._mTypeMask = (PositionTargetTypemask)System.BitConverter.ToUInt16(buffer, offset + 48);
            // A single byte needs no BitConverter; offset + 50 is the last byte of the 51-byte
            // layout.
            this._mCoordinateFrame = (MavFrame)buffer[offset + 50];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public int Serialize(byte[] buffer, int index)
        {
            // Writes at the same offsets Deserialize reads from; GetBytes returns host byte order,
            // which is what BitConverter reads back on the same machine.
            System.BitConverter.GetBytes(this._mTimeBootMs).CopyTo(buffer, index);
            System.BitConverter.GetBytes(this._mLatInt).CopyTo(buffer, index + 4);
            System.BitConverter.GetBytes(this._mLonInt).CopyTo(buffer, index + 8);
            System.BitConverter.GetBytes(this._mAlt).CopyTo(buffer, index + 12);
            System.BitConverter.GetBytes(this._mVx).CopyTo(buffer, index + 16);
            System.BitConverter.GetBytes(this._mVy).CopyTo(buffer, index + 20);
            System.BitConverter.GetBytes(this._mVz).CopyTo(buffer, index + 24);
            System.BitConverter.GetBytes(this._mAfx).CopyTo(buffer, index + 28);
            System.BitConverter.GetBytes(this._mAfy).CopyTo(buffer, index + 32);
            System.BitConverter.GetBytes(this._mAfz).CopyTo(buffer, index + 36);
            System.BitConverter.GetBytes(this._mYaw).CopyTo(buffer, index + 40);
            System.BitConverter.GetBytes(this._mYawRate).CopyTo(buffer, index + 44);
            // Converting the mask to ushort writes exactly two bytes, at 48 and 49, matching the
            // ToUInt16 read.
            System.BitConverter.GetBytes((ushort)this._mTypeMask).CopyTo(buffer, index + 48);
            // Only the low byte of the frame value is written, matching the single-byte read at
            // offset 50.
            buffer[index + 50] = (byte)this._mCoordinateFrame;
            // 51 = 12 bytes of time and coordinates + 36 bytes of floats + 2 for the mask + 1 for
            // the frame.
            return 51;
        }

        [Description("Timestamp (time since system boot). The rationale for the timestamp in the setpoint is to allow the system to compensate for the transport delay of the setpoint. This allows the system to compensate processing latency. ")]
		public uint TimeBootMs {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mTimeBootMs; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mTimeBootMs = value; } }
		/// <summary>
		/// LatInt and LonInt are stored as 32-bit signed integers and written unchanged; no scaling
		/// happens in this class.
		/// </summary>
		[Description("X Position in WGS84 frame. ")]
		public int LatInt {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mLatInt; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mLatInt = value; } }
		[Description("Y Position in WGS84 frame. ")]
		public int LonInt {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mLonInt; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mLonInt = value; } }
		[Description("Altitude in meters in AMSL altitude, not WGS84 if absolute or relative, above terrain if GLOBAL_TERRAIN_ALT_INT ")]
		public float Alt {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mAlt; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mAlt = value; } }
		[Description("X velocity in NED frame ")]
		public float Vx {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mVx; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mVx = value; } }
		[Description("Y velocity in NED frame ")]
		public float Vy {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mVy; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mVy = value; } }
		[Description("Z velocity in NED frame ")]
		public float Vz {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mVz; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mVz = value; } }
		[Description("X acceleration or force (if bit 10 of type_mask is set) in NED frame in meter / s^2 or N ")]
		public float Afx {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mAfx; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mAfx = value; } }
		[Description("Y acceleration or force (if bit 10 of type_mask is set) in NED frame in meter / s^2 or N ")]
		public float Afy {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mAfy; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mAfy = value; } }
		[Description("Z acceleration or force (if bit 10 of type_mask is set) in NED frame in meter / s^2 or N ")]
		public float Afz {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mAfz; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mAfz = value; } }
		[Description("yaw setpoint in degrees ")]
		public float Yaw {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mYaw; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mYaw = value; } }
		[Description("yaw rate setpoint in degrees/s ")]
		public float YawRate {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mYawRate; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mYawRate = value; } }
		/// <summary>
		/// The setter stores any PositionTargetTypemask value, and the bits are not interpreted
		/// anywhere in this class.
		/// </summary>
		[Description("Bitmask to indicate which dimensions should be ignored by the vehicle. ")]
		public PositionTargetTypemask TypeMask {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mTypeMask; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mTypeMask = value; } }
		/// <summary>
		/// Any MavFrame value can be stored; neither the setter nor Serialize enforces the three
		/// options named in the description.
		/// </summary>
		[Description("Valid options are: MAV_FRAME_GLOBAL_INT = 5, MAV_FRAME_GLOBAL_RELATIVE_ALT_INT = 6, MAV_FRAME_GLOBAL_TERRAIN_ALT_INT = 11 ")]
		public MavFrame CoordinateFrame {[MethodImpl(MethodImplOptions.NoInlining)]  get { return _mCoordinateFrame; } [MethodImpl(MethodImplOptions.NoInlining)]  set { _mCoordinateFrame = value; } }
    }
}
