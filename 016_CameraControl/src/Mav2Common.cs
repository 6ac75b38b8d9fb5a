namespace CameraControl
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Contains all messages for the Common Mav2.0 message set
    /// </summary>
    public class Mav2Common
    {
        /// <summary>
        /// Contains a string descriptor on the message type ie. 0 -> HEARTBEAT
        /// </summary>
        public Dictionary<int, string> MessageIdToName;

        /// <summary>
        /// Maps the messageid to the class that implements its payload ie. 0 -> HeartbeatPayload
        /// </summary>
        public Dictionary<int, string> MessageIdToPayload;

        /// <summary>
        /// Constructor
        /// </summary>
        public Mav2Common() 
        {
            // Both maps are keyed by the same message id, so a new message must be added to each
            // to keep lookups in step.
            this.MessageIdToName = new Dictionary<int, string>();
            this.MessageIdToPayload = new Dictionary<int, string>();

            this.RegisterMav2CommonMessage(); 
        }

        /// <summary>
        /// Registers mav 2 common messages;
        /// </summary>
        private void RegisterMav2CommonMessage()
        {
            // Dictionary.Add throws ArgumentException on a repeated id, so each id can be
            // registered only once per instance.
            this.MessageIdToName.Add(0, "HEARTBEAT");
            this.MessageIdToName.Add(1, "SYS_STATUS"); 
            this.MessageIdToName.Add(2, "SYSTEM_TIME"); 


            // Values are class names held as text, so renaming a payload class means editing these
            // strings too.
            this.MessageIdToPayload.Add(0, "HeartbeatPayload");
            this.MessageIdToPayload.Add(1, "SysStatusPayload");
            this.MessageIdToPayload.Add(2, "SystemTimePayload");

        }
    }
}
