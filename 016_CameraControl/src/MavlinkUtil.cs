namespace CameraControl
{
    public static class MavlinkUtil
    {
        /// <summary>
        /// The largest payload a MAVLink v2 frame carries.
        /// </summary>
        public const byte PayloadMaxByteSize = 255;
    }
}
