namespace Component.TPLinkNS
{
    /// <summary>
    /// Message byte of a TPLink frame (the byte after the F5 F5 sync word). Requests from the
    /// ground carry a sub-command in the code byte; the aircraft answers with the same message and
    /// a LinkDef.RspCode in the code byte. Messages from FIELD on are such requests and answers;
    /// the ones before are pushed by the aircraft or the link box.
    /// </summary>
    public enum MESSAGE : byte
    {
        /// <summary>Link request and its echo, code 0xE2 (LinkKeep builds F5 F5 1A E2 02).</summary>
        HEART_BEAT = 0x1A,
        /// <summary>Pushed telemetry record: code LinkDef.TlmType, data UTF-8 text of comma fields.</summary>
        TLM = 0x20,
        /// <summary>Pushed values of the registered user telemetry fields, in registration order.</summary>
        USR_TLM = 0x21,
        /// <summary>Pushed link box status, data TPLINK_SYS_STATUS.</summary>
        SYS_STATUS = 0x22,
        /// <summary>Pass-through bytes to the autopilot, code is the channel.</summary>
        DATA_AP = 0x23,
        /// <summary>Field read/write, code LinkDef.SubFieldCmd.</summary>
        FIELD = 0x30,
        /// <summary>Object read/write, code LinkDef.SubUObjCmd.</summary>
        UOBJ = 0x31,
        /// <summary>Flight command, code LinkDef.SubCmd.</summary>
        CMD = 0x32,
        /// <summary>User telemetry registration: data rate (Hz) then field ids.</summary>
        USR_TLM_REG = 0x33,
        /// <summary>Read a block, code LinkDef.SubGetCmd.</summary>
        GET = 0x40,
        /// <summary>Write a block, code LinkDef.SubSetCmd.</summary>
        SET = 0x41,
        /// <summary>Log list and log metadata, code LinkDef.SubLogCmd.</summary>
        LOG = 0x42,
        /// <summary>Recorded lists, code LinkDef.SubListCmd.</summary>
        LIST = 0x43
    }
}
