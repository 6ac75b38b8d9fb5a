namespace CameraControl
{
    /// <summary>
    /// A block that reads and writes itself at a buffer position and returns the bytes it used.
    /// </summary>
    public interface ISerializable
    {
        int Deserialize(byte[] buffer, int offset);

        int Serialize(byte[] buffer, int offset);

        int GetMaxByteSize();
    }
}
