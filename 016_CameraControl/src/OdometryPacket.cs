using System;
using System.Collections.Generic;

namespace CameraControl
{
    /// <summary>
    /// Odometry message to communicate odometry information with an external interface.<para></para>
    ///  Fits ROS REP 147 standard for aerial vehicles (http://www.ros.org/reps/rep-0147.html). (MAV_FRAME BODY_FRD local MAV_FRAME_LOCAL_FRD MAV_FRAME_BODYRD)<para></para>
    ///  (see MAV_MSG_ID_ODOMETRY).<para></para>
    /// 
    /// UDP Serialized Size: 232,
    /// UART Serialized Size: 230,
    /// 
    /// This packet's CrcExtra is 91.
    /// 
    /// </summary>
    public class OdometryPacket : PacketV2<OdometryPayload>
    {
        /// <summary>
        /// Must stay equal to the 331 returned by MessageId.
        /// </summary>
        public const int PacketMessageId = 331;
        
        public override int MessageId 
        {
            get
            {
                return 331;
            }
        }

        /// <summary>
        /// Returns 91, the designated CrcEtra-byte of this packet type.
        /// </summary>
        public override byte GetCrcEtra()
        {
            // This byte seeds the checksum for message 331, so both ends must agree on it.
            return 91;
        }
        
        private OdometryPayload _payload;

        public override OdometryPayload Payload
        {
            get
            {
                // Null until a payload is assigned. The setter stores the caller's object rather
                // than a copy.
                return _payload;
            }

            set
            {
                _payload = value;
            }
        }
            
        /// <summary>
        /// Set packet name using specification name.
        /// </summary>
        public override string Name { get { return "ODOMETRY"; }}
    }
    public class OdometryPayload : IPayload
    {
        // member fields
        private ulong _timeUsec;
        private float _x;
        private float _y;
        private float _z;
        /// <summary>
        /// The field is readonly and Q has no setter, so it always holds 4 elements and is filled
        /// in place.
        /// </summary>
        private readonly float[] _q = new float[4];
        private float _vx;
        private float _vy;
        private float _vz;
        private float _rollspeed;
        private float _pitchspeed;
        private float _yawspeed;
        /// <summary>
        /// Deserialize fills exactly 21 entries, so a replacement array needs at least 21.
        /// Serialize writes as many entries as the array holds. 21 is the count of one triangle of
        /// a symmetric 6x6 matrix (6*7/2).
        /// </summary>
        private float[] _poseCovariance = new float[21];
        private readonly float[] _velocityCovariance = new float[21];
        private Mav2CommonEnum.MavFrame _frameId;
        private Mav2CommonEnum.MavFrame _childFrameId;

        /// <summary>
        /// Max byte size of this packet's payload.
        /// </summary>
        public byte GetMaxByteSize() { return 230; }

        /// <summary>
        /// Deserialize fields from a 230 byte payload.
        /// </summary>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            // The offsets jump from 16 to 36 because Q occupies bytes 20-35.
            TimeUsec = BitConverter.ToUInt64(buffer, offset + 0);
            X = BitConverter.ToSingle(buffer, offset + 8);
            Y = BitConverter.ToSingle(buffer, offset + 12);
            Z = BitConverter.ToSingle(buffer, offset + 16);
            Vx = BitConverter.ToSingle(buffer, offset + 36);
            Vy = BitConverter.ToSingle(buffer, offset + 40);
            Vz = BitConverter.ToSingle(buffer, offset + 44);
            Rollspeed = BitConverter.ToSingle(buffer, offset + 48);
            Pitchspeed = BitConverter.ToSingle(buffer, offset + 52);
            Yawspeed = BitConverter.ToSingle(buffer, offset + 56);
            // The frame bytes are cast without checking, so values with no named MavFrame member
            // pass through unchanged.
            FrameId = (Mav2CommonEnum.MavFrame)buffer[offset + 228];
            ChildFrameId = (Mav2CommonEnum.MavFrame)buffer[offset + 229];
            for (var i = 0; i < 4; i ++)
                Q[i] = BitConverter.ToSingle(buffer, offset + 20 + (i * 4));

            // This reads 21 floats of 4 bytes, covering bytes 60-143.
            for (var i = 0; i < 21; i++)
                PoseCovariance[i] = BitConverter.ToSingle(buffer, offset + 60 + (i * 4));

            // The velocity covariance follows, 21 floats covering bytes 144-227.
            for (var i = 0; i < 21; i++)
                VelocityCovariance[i] = BitConverter.ToSingle(buffer, offset + 144 + (i * 4));
        }

        /// <summary>
        /// Serialize fields into a 230 byte payload.
        /// </summary>
        public int Serialize(byte[] buffer, int index)
        {
            BitConverter.GetBytes(TimeUsec).CopyTo(buffer, index + 0);
            BitConverter.GetBytes(X).CopyTo(buffer, index + 8);
            BitConverter.GetBytes(Y).CopyTo(buffer, index + 12);
            BitConverter.GetBytes(Z).CopyTo(buffer, index + 16);
            // Q.Length is always 4, so this writes bytes 20-35 between Z and Vx.
            for (var i = 0; i < Q.Length; i++)
                BitConverter.GetBytes(Q[i]).CopyTo(buffer, index + 20 + i * 4);

            BitConverter.GetBytes(Vx).CopyTo(buffer, index + 36);
            BitConverter.GetBytes(Vy).CopyTo(buffer, index + 40);
            BitConverter.GetBytes(Vz).CopyTo(buffer, index + 44);
            BitConverter.GetBytes(Rollspeed).CopyTo(buffer, index + 48);
            BitConverter.GetBytes(Pitchspeed).CopyTo(buffer, index + 52);
            BitConverter.GetBytes(Yawspeed).CopyTo(buffer, index + 56);
            // With 21 entries this ends at byte 143. A longer array would write further into the
            // buffer.
            for (var i = 0; i < PoseCovariance.Length; i++)
                BitConverter.GetBytes(PoseCovariance[i]).CopyTo(buffer, index + 60 + i * 4);

            for (var i = 0; i < VelocityCovariance.Length; i++)
                BitConverter.GetBytes(VelocityCovariance[i]).CopyTo(buffer, index + 144 + i * 4);

            buffer[index + 228] = (byte)FrameId;
            buffer[index + 229] = (byte)ChildFrameId;
            // 228 plus the two frame bytes gives 230 bytes written.
            return 230;
        }

        /// <summary>
        /// Timestamp (microseconds, synced to UNIX time or since system boot)&lt;br&gt;<para></para>
        ///  Units: us
        /// </summary>
        public ulong TimeUsec { get { return _timeUsec; } set { _timeUsec = value; } }

        /// <summary>
        /// X Position&lt;br&gt;<para></para>
        ///  Units: m
        /// </summary>
        public float X { get { return _x; } set { _x = value; } }

        /// <summary>
        /// Y Position&lt;br&gt;<para></para>
        ///  Units: m
        /// </summary>
        public float Y { get { return _y; } set { _y = value; } }

        /// <summary>
        /// Z Position&lt;br&gt;<para></para>
        ///  Units: m
        /// </summary>
        public float Z { get { return _z; } set { _z = value; } }

        /// <summary>
        /// Quaternion components, w, x, y, z (1 0 0 0 is the null-rotation, the rotation is from frame_id to child_frame_id)
        /// </summary>
        public float[] Q { get { return _q; } } //length == 4

        /// <summary>
        /// X linear speed&lt;br&gt;<para></para>
        ///  Units: m/s
        /// </summary>
        public float Vx { get { return _vx; } set { _vx = value; } }

        /// <summary>
        /// Y linear speed&lt;br&gt;<para></para>
        ///  Units: m/s
        /// </summary>
        public float Vy { get { return _vy; } set { _vy = value; } }

        /// <summary>
        /// Z linear speed&lt;br&gt;<para></para>
        ///  Units: m/s
        /// </summary>
        public float Vz { get { return _vz; } set { _vz = value; } }

        /// <summary>
        /// Roll angular speed&lt;br&gt;<para></para>
        ///  Units: rad/s
        /// </summary>
        public float Rollspeed { get { return _rollspeed; } set { _rollspeed = value; } }

        /// <summary>
        /// Pitch angular speed&lt;br&gt;<para></para>
        ///  Units: rad/s
        /// </summary>
        public float Pitchspeed { get { return _pitchspeed; } set { _pitchspeed = value; } }

        /// <summary>
        /// Yaw angular speed&lt;br&gt;<para></para>
        ///  Units: rad/s
        /// </summary>
        public float Yawspeed { get { return _yawspeed; } set { _yawspeed = value; } }

        /// <summary>
        /// Pose (states: x, y, z, roll, pitch, yaw) covariance, (m^2, m^2, m^2, rad^2, rad^2, rad^2); (Note: yaw has ambiguous interpretation (due to NED -&gt; ENU transformation) and may not be used in fusion)
        /// </summary>
        public float[] PoseCovariance { get { return _poseCovariance; } set { _poseCovariance = value; } } //length == 21

        /// <summary>
        /// Maximum number of elements in PoseCovariance array
        /// </summary>
        public byte GetPoseCovarianceMaxItemsCount()
        {
            return 21;
        }

        /// <summary>
        /// Row-major representation of a 6x6 velocity cross-covariance matrix (states: vx, vy, vz, rollspeed, pitchspeed, yawspeed); (m^2/s^2, m^2/s^2, m^2/s^2, rad^2/s^2, rad^2/s^2, rad^2/s^2); (Note: yaw has ambiguous interpretation (due to NED -&gt; ENU transformation) and may not be used in fusion)
        /// </summary>
        public float[] VelocityCovariance { get { return _velocityCovariance; } }

        /// <summary>
        /// Coordinate frame of reference for the pose data
        /// </summary>
        public Mav2CommonEnum.MavFrame FrameId { get { return _frameId; } set { _frameId = value; } }

        /// <summary>
        /// Coordinate frame of reference for the velocity in free space (twist) data.
        /// </summary>
        public Mav2CommonEnum.MavFrame ChildFrameId { get { return _childFrameId; } set { _childFrameId = value; } }

    }
}
