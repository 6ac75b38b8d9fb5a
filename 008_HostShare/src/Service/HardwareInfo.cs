/*
 * Reads machine identifiers: the machine name from the environment and, through WMI queries, the
 * BIOS serial, the processor ID, the C: volume serial and the MAC address of one network adapter.
 * Each property runs its query again on every read and caches nothing, so a caller that needs a
 * stable value must keep it itself.
 */
using System;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;

namespace HostShare.Service
{
    public static class HardwareInfo
    {
        public static string HostName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Environment.MachineName;
            }
        }


        public static string BIOS
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns the SerialNumber of the first Win32_BIOS instance, or null when the
                // query yields no instances.
                ManagementClass mc = new ManagementClass("win32_bios");
                return mc.GetInstances().Cast<ManagementObject>()
                    .Select(mo => Convert.ToString(mo["SerialNumber"]))
                    .FirstOrDefault();
            }
        }

        public static string CPU
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string cpuInfo = string.Empty;   
                var mc = new System.Management.ManagementClass("win32_processor");
                var moc = mc.GetInstances();
                // Every processor overwrites cpuInfo, so on a multi-socket machine the ProcessorId
                // of the last instance wins; with no instances the result stays empty.
                foreach (ManagementObject mo in moc)
                {
                    cpuInfo = Convert.ToString(mo.Properties["ProcessorId"].Value);
                }

                return cpuInfo;
            }
        }

        public static string HardDisk
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Binds directly to the C: logical disk by its key, and Get() loads its properties
                // before they are read.
                ManagementObject disk = new ManagementObject(
                    "win32_logicaldisk.deviceid=\"c:\"");
                disk.Get();
                string VolumeSerialNumber =
                    disk.GetPropertyValue("VolumeSerialNumber").ToString();
                return VolumeSerialNumber;
            }
        }

        public static string MAC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string mac = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Only adapters with IP enabled count; the loop stops at the first one, and
                    // the result stays empty if no adapter qualifies.
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac = Convert.ToString(mo["MacAddress"]);
                        break;
                    }
                }

                return mac;
            }
        }
    }
}
