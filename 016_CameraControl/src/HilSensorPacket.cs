namespace CameraControl
{
    /// <summary>
    /// MAVLink of type, HilSensorPacket
    /// The IMU readings in SI units in NED body frame
    /// </summary>
    public class HilSensorPacket : PacketV2<HilSensorPayload>
    {
		/// <summary>
		/// Must stay equal to the value returned by MessageId below, since both identify
		/// HIL_SENSOR.
		/// </summary>
		public const int PacketMessageId = 107;
			
        public override int MessageId
        {
			get { return 107; }
        }

		/// <summary>
		/// Secret Sauce CRC_EXTRA extra crc byte.  Part of the Mavlink 1.0 checksum.  
		/// Every unique message has unique bytes.  Computed during code-gen.
		/// </summary>
		public override byte GetCrcEtra()
		{
			// Must match the CRC_EXTRA the other end uses for message 107, or every checksum for
			// this message fails.
			return 108;
		}

		private HilSensorPayload m_payload;

		/// <summary>
		/// Get the payload object from the packet.  Used to directly
		/// set and get values from the packet payload instance.
		/// </summary>
		public override HilSensorPayload Payload
		{
			get
			{
				return this.m_payload;
			}
      	    set {
          	  this.m_payload = value;
        	}
		}

		public override string Name
		{
			get { return "HIL_SENSOR"; }
		}
	}
}
