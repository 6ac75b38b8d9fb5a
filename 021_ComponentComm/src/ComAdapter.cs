namespace Component.Comm
{
    /// <summary>
    /// Serial adapter on a device's port name, with the default settings 115200-None-8-1, no flow control
    /// </summary>
    public class ComAdapter : UartAdapter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="devName">Port Name</param>
        public ComAdapter(string devName)
            : base($"{devName};115200;;None;8;1;0;")
        {
        }
    }
}
