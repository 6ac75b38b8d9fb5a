
namespace CameraControl
{
    /// <summary>
    /// Provides state for additional features
    /// </summary>
    public class ExtendedSysStatePayload : IPayload
    {
        private Mav2CommonEnum.MavVtolState _vtolState;

        /// <summary>
        /// The VTOL state if applicable. Is set to MAV_VTOL_STATE_UNDEFINED if UAV is not in
        ///                 VTOL configuration.
        /// </summary>
        public Mav2CommonEnum.MavVtolState VtolState
        {
            get { return _vtolState; }
            set { _vtolState = value; }
        }
        private Mav2CommonEnum.MavLandedState _landedState;

        /// <summary>
        /// The landed state. Is set to MAV_LANDED_STATE_UNDEFINED if landed state is unknown.
        /// </summary>
        public Mav2CommonEnum.MavLandedState LandedState
        {
            get { return _landedState; }
            set { _landedState = value; }
        }
        /// <summary>
        /// Max Size of byte that this payload could have
        /// </summary>
        /// <returns>The size</returns>
        public byte GetMaxByteSize()
        {
            // One byte each for the VTOL state and the landed state.
            return 2;
        }

        /// <summary>
        /// De-Serialize the payload instance from the given inputted bytes
        /// </summary>
        /// <param name="buffer">The bytes buffer of this instance</param>
        /// <param name="offset">The start offset that this parse should start</param>
        /// <param name="payloadSize">The size of payload</param>
        public void Deserialize(byte[] buffer, int offset, int payloadSize)
        {
            var byteObj = new ByteData(buffer);
            var len = 0;

            // A payload shorter than 2 bytes is zero-padded, so a 1-byte payload leaves the landed
            // state at zero.
            if (payloadSize < GetMaxByteSize())
            {
                byte[] newBuffer = new byte[GetMaxByteSize()];
                System.Array.Copy(buffer, offset, newBuffer, 0, payloadSize);
                byteObj = new ByteData(newBuffer);
            }
            else
                len = offset;

            // Bytes are cast without a range check, so an undefined code becomes an unnamed enum
            // value rather than an error.
            _vtolState = (Mav2CommonEnum.MavVtolState)byteObj.GetByte(len);
            len += sizeof(byte);
            _landedState = (Mav2CommonEnum.MavLandedState)byteObj.GetByte(len);
            len += sizeof(byte);

        }

        /// <summary>
        /// Serialize the payload instance into the buffer, given from the start index
        /// </summary>
        /// <param name="buffer">The target buffer</param>
        /// <param name="index">The start index to write</param>
        /// <returns>Actual written bytes size</returns>
        public int Serialize(byte[] buffer, int index)
        {
            var byteObj = new ByteData(buffer);
            var len = 0;

            // Write order must match the read order in Deserialize, because offsets are implicit.
            byteObj.WriteByte(index + len, (byte)_vtolState);
            len += sizeof(byte);
            byteObj.WriteByte(index + len, (byte)_landedState);
            len += sizeof(byte);

            return len;
        }
    }
}
