namespace CameraControl
{
    /// <summary>
    /// The body of one MAVLink message: its field layout on the wire.
    /// </summary>
    public interface IPayload
    {
        /// <summary>
        /// Byte count of the whole layout, extensions included, before any zero truncation.
        /// </summary>
        byte GetMaxByteSize();

        /// <summary>
        /// Writes the fields from buffer[index] on and returns the number of bytes written.
        /// </summary>
        int Serialize(byte[] buffer, int index);

        /// <summary>
        /// Reads the fields from buffer[offset] on; payloadSize is the length the frame carries.
        /// </summary>
        void Deserialize(byte[] buffer, int offset, int payloadSize);
    }
}
