namespace CameraControl
{
    /// <summary>
    /// Describe a trajectory using an array of up-to 5 waypoints in the local frame (MAV_FRAME_LOCAL_NED).<para></para>
    ///  (see MAV_MSG_ID_TRAJECTORY_REPRESENTATION_WAYPOINTS).<para></para>
    /// 
    /// UDP Serialized Size: 315,
    /// UART Serialized Size: 310,
    /// 
    /// This packet's CrcExtra is 236.
    /// 
    /// </summary>
    public class TrajectoryRepresentationWaypointsPacket : PacketV2<TrajectoryRepresentationWaypointsPayload>
    {
        /// <summary>
        /// Must stay equal to the 332 returned by MessageId.
        /// </summary>
        public const int PacketMessageId = 332;
        
        public override int MessageId 
        {
            get
            {
                return 332;
            }
        }

        /// <summary>
        /// Returns 236, the designated CrcEtra-byte of this packet type.
        /// </summary>
        public override byte GetCrcEtra()
        {
            // This byte seeds the checksum for message 332, so both ends must use the same value.
            return 236;
        }
        
        private TrajectoryRepresentationWaypointsPayload _payload;

        public override TrajectoryRepresentationWaypointsPayload Payload
        {
            get
            {
                // Null until a payload is assigned. The packet holds the caller's payload object,
                // not a copy.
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
        public override string Name { get { return "TRAJECTORY_REPRESENTATION_WAYPOINTS"; }}
    }
}
