namespace CameraControl
{
    /// <summary>
    /// The optional signature block of a MAVLink v2 frame.
    /// </summary>
    public interface ISignature
    {
        bool IsPresent { get; set; }

        int ByteSize { get; }

        byte LinkId { get; set; }

        ulong Timestamp { get; set; }

        ulong Sign { get; set; }
    }
}
