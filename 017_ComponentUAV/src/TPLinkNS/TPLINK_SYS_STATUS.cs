/*
 * The link-box status as received: a byte-sized power-mode enum and a struct that Pack = 1 keeps
 * unpadded, so its fields lie in order on the 19 data bytes.
 */
using System.Runtime.InteropServices;

namespace Component.TPLinkNS
{
    public enum TPLINK_SYS_POWER_MODE : byte
    {
        TPLINK_SYS_POWER_MODE_USB = 0,
        TPLINK_SYS_POWER_MODE_EXT = 1
    }

    /// <summary>
    /// Status record of the link box (data of MESSAGE.SYS_STATUS), 19 bytes little-endian.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TPLINK_SYS_STATUS
    {
        public byte model_type;
        /// <summary>
        /// Byte-based, so it takes one byte at offset 1.
        /// </summary>
        public TPLINK_SYS_POWER_MODE power_mode;
        public ushort mcu_input_current;
        public byte mcu_sleep_state;
        public LinkDef.FlightStage cur_flight_stage;
        public byte gps_state;
        public byte total_gnss_satnum;
        /// <summary>
        /// Offset 8; it is signed, so bytes above 127 read as negative.
        /// </summary>
        public sbyte rssi;
        public short height_m;
        public short rel_height_m;
        public ushort detection_interval_ms;
        /// <summary>
        /// Offset 15, the last four bytes.
        /// </summary>
        public uint rtc_time;
    }
}
