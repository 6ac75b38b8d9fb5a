namespace CameraControl
{
    /// <summary>
    /// MAVLink of type, SimStatePacket
    /// Status of simulation environment, if used
    /// </summary>
    public class SimStatePacket : PacketV2<SimStatePayload>
    {
		/// <summary>
		/// Keep equal to MessageId below. This 108 is a message id and is unrelated to the CRC
		/// extra 108 returned by HilSensorPacket.
		/// </summary>
		public const int PacketMessageId = 108;
			
        public override int MessageId
        {
			get { return 108; }
        }

		/// <summary>
		/// Secret Sauce CRC_EXTRA extra crc byte.  Part of the Mavlink 1.0 checksum.  
		/// Every unique message has unique bytes.  Computed during code-gen.
		/// </summary>
		public override byte GetCrcEtra()
		{
			// Must match the CRC_EXTRA the other end uses for message 108, or its checksums fail.
			return 32;
		}

		private SimStatePayload m_payload;

		/// <summary>
		/// Get the payload object from the packet.  Used to directly
		/// set and get values from the packet payload instance.
		/// </summary>
		public override SimStatePayload Payload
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
			get { return "SIM_STATE"; }
		}
	}
}
