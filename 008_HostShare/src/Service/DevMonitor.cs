/*
 * Watches for USB and serial-port devices arriving or leaving, and lists the USB devices now
 * present. A monitor built for a window waits for that window's first rendered frame. It then
 * registers the window for device-change broadcasts and hooks its message loop. Each arrival or
 * removal message stores the device's name and restarts a 0.3-second timer. Only when the timer
 * runs out are ChangedEvent and the static gDevChangedEvent raised, so a burst of messages yields
 * one event carrying the last of them. The static listing calls build a SetupAPI device set for
 * the USB enumerator and read each device's registry properties, and optionally its port name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace HostShare.Service
{
    public partial class DevMonitor
    {
        /// <summary>
        /// Set only after registration succeeds in the constructor's render callback; it stays null
        /// if registration fails.
        /// </summary>
        private HwndSource mHwndSrc;
        /// <summary>
        /// Debounce timer: ProcWindowMsg restarts it on every message, so it ticks only after 0.3
        /// seconds without a new device message.
        /// </summary>
        private DispatcherTimer _mEventTmr;

        public delegate void DevHandler(string devName, bool isRemove);

        /// <summary>
        /// Receives the device name (a port name such as "COM3", or a device interface path) and
        /// whether the device was removed rather than arrived.
        /// </summary>
        public event DevHandler ChangedEvent;

        /// <summary>
        /// Raised with every monitor's change, for parts that own no monitor.
        /// </summary>
        public static event DevHandler gDevChangedEvent;

        /// <summary>
        /// Handle returned by RegisterDeviceNotification; 0 means nothing is registered, which the
        /// unregister branch of RegisterForDeviceChange relies on.
        /// </summary>
        private nint deviceEventHandle;

        public struct DeviceProperties
        {
            public string FriendlyName;
            public string DeviceDescription;
            public string DeviceType;
            public string DeviceManufacturer;
            public string DeviceClass;
            public string DeviceLocation;
            public string DevicePath;
            public string DevicePhysicalObjectName;
            public string COMPort;
            public string HardwareID;
        }


        private List<DeviceProperties> ListOfDP;

        /// <summary>
        /// TargetDev, IsRemoved and RaiseEvent carry one pending change from ProcWindowMsg to
        /// OnEventTmr_Tick; each new message overwrites the previous values before they are raised.
        /// </summary>
        private string TargetDev
        {
            get;
            set;
        }

        private bool IsRemoved
        {
            get;
            set;
        }

        private bool RaiseEvent
        {
            get;
            set;
        }

        /// <summary>
        /// Registration is deferred to the first CompositionTarget.Rendering frame, when the owner
        /// window has a native handle to pass to RegisterForDeviceChange.
        /// </summary>
        public DevMonitor(Window owner)
        {
            mHwndSrc = null;
            deviceEventHandle = 0;
            _mEventTmr = new DispatcherTimer();
            _mEventTmr.Interval = TimeSpan.FromSeconds(0.3);
            // Assigned null first so the anonymous delegate can refer to itself when
            // unsubscribing.
            EventHandler onRendering = null;
            onRendering = delegate
            {
                // Unsubscribing first makes the body run once, on the first frame only.
                CompositionTarget.Rendering -= onRendering;
                // If registration fails, neither the message hook nor the tick handler is
                // attached, so this monitor never raises events.
                if (RegisterForDeviceChange(Register: true, new WindowInteropHelper(owner).Handle))
                {
                    mHwndSrc = HwndSource.FromHwnd(new WindowInteropHelper(owner).Handle);
                    mHwndSrc.AddHook(ProcWindowMsg);
                    _mEventTmr.Tick += OnEventTmr_Tick;
                }
            };
            CompositionTarget.Rendering += onRendering;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public static bool GetAllUSBDevice(ref List<DeviceProperties> ListOfDP, bool getComPort)

        {
            ListOfDP = new List<DeviceProperties>();
            // SetupDiGetClassDevs returns INVALID_HANDLE_VALUE (-1) on failure; ListOfDP has
            // already been replaced by an empty list at that point.
            nint devs = SetupDiGetClassDevs(IntPtr.Zero, "USB", IntPtr.Zero, DIGCF_PRESENT | DIGCF_ALLCLASSES);
            if (devs == -1)
                return false;
            try
            {
                // SetupAPI requires cbSize to be set before SetupDiEnumDeviceInfo fills the
                // structure.
                var data = new SP_DEVINFO_DATA { cbSize = Marshal.SizeOf(typeof(SP_DEVINFO_DATA)) };
                // The index runs until SetupDiEnumDeviceInfo returns false, which happens once it
                // passes the last device in the set.
                for (int i = 0; SetupDiEnumDeviceInfo(devs, i, ref data); i++)
                {
                    var dp = new DeviceProperties
                    {
                        FriendlyName = GetDevProp(devs, ref data, SPDRP_FRIENDLYNAME),
                        DeviceDescription = GetDevProp(devs, ref data, SPDRP_DEVICEDESC),
                        DeviceClass = GetDevProp(devs, ref data, SPDRP_CLASS),
                        DeviceManufacturer = GetDevProp(devs, ref data, SPDRP_MFG),
                        DeviceLocation = GetDevProp(devs, ref data, SPDRP_LOCATION_INFORMATION),
                        DevicePhysicalObjectName = GetDevProp(devs, ref data, SPDRP_PHYSICAL_DEVICE_OBJECT_NAME),
                        HardwareID = GetDevProp(devs, ref data, SPDRP_HARDWAREID)
                    };
                    if (getComPort)
                    {
                        // The port name sits in the device's own registry key.
                        nint hKey = SetupDiOpenDevRegKey(devs, ref data, DICS_FLAG_GLOBAL, 0, DIREG_DEV, KEY_READ);
                        if (hKey != -1)
                        {
                            // ownsHandle is true, so disposing the RegistryKey closes the native
                            // key opened above.
                            using (var key = RegistryKey.FromHandle(new Microsoft.Win32.SafeHandles.SafeRegistryHandle(hKey, true)))
                                dp.COMPort = key.GetValue("PortName") as string;
                        }
                    }
                    ListOfDP.Add(dp);
                }
            }
            finally
            {
                // Runs even if reading a property throws, so the device set is always released.
                SetupDiDestroyDeviceInfoList(devs);
            }

            return true;

        }

        /// <summary>
        /// The COM ports of the USB devices now present, e.g. "COM3".
        /// </summary>
        public static IEnumerable<string> CheckDevices()
        {
            var list = new List<DeviceProperties>();
            GetAllUSBDevice(ref list, true);
            // CheckDevices ignores GetAllUSBDevice's result; on failure the list stays empty and
            // no ports are returned.
            return list.Where(d => !string.IsNullOrEmpty(d.COMPort)).Select(d => d.COMPort).ToList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public bool RegisterForDeviceChange(bool Register, nint WindowsHandle)

        {
            if (!Register)
            {
                // An instance that never registered (handle 0) counts as a successful unregister.
                bool done = deviceEventHandle == 0 || UnregisterDeviceNotification(deviceEventHandle);
                deviceEventHandle = 0;
                return done;
            }

            // Every device interface class is asked for, so ports and USB devices both report.
            var filter = new DEV_BROADCAST_DEVICEINTERFACE { dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE };
            // Marshal.SizeOf gives 32 here: 4+4+4 bytes of header, a 16-byte GUID and the 2-byte
            // name, padded to 4-byte alignment.
            filter.dbcc_size = Marshal.SizeOf(filter);
            nint buffer = Marshal.AllocHGlobal(filter.dbcc_size);
            try
            {
                // fDeleteOld is false because the freshly allocated buffer holds no earlier
                // structure.
                Marshal.StructureToPtr(filter, buffer, false);
                deviceEventHandle = RegisterDeviceNotification(WindowsHandle, buffer, DEVICE_NOTIFY_WINDOW_HANDLE | DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
            }
            finally
            {
                // Freed in finally, so the unmanaged buffer does not leak if the registration call
                // throws.
                Marshal.FreeHGlobal(buffer);
            }

            return deviceEventHandle != 0;

        }



        [MethodImpl(MethodImplOptions.NoInlining)]

        private void OnEventTmr_Tick(object sender, EventArgs e)

        {
            // Stopping first makes each burst produce at most one tick, until ProcWindowMsg starts
            // the timer again.
            _mEventTmr.Stop();
            // RaiseEvent stays false until a message sets it, so a tick with no pending change
            // raises nothing.
            if (RaiseEvent)
            {
                RaiseEvent = false;
                ChangedEvent?.Invoke(TargetDev, IsRemoved);
                gDevChangedEvent?.Invoke(TargetDev, IsRemoved);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]

        private nint ProcWindowMsg(nint hWnd, int msg, nint wParam, nint lParam, ref bool handled)

        {
            // Only arrivals and completed removals that carry a broadcast structure are handled;
            // returning 0 without setting handled leaves the message for other hooks.
            if (msg != WM_DEVICECHANGE || lParam == 0 || (wParam != DBT_DEVICEARRIVAL && wParam != DBT_DEVICEREMOVECOMPLETE))
                return 0;

            // A port reports its name ("COM3"); a device interface reports its path.
            int type = Marshal.ReadInt32(lParam, 4);
            // The header is three 4-byte fields (size, type, reserved), so the type sits at byte 4
            // and a port's name starts at byte 12; an interface header adds a 16-byte class GUID,
            // putting its path at 12 + 16 = 28.
            if (type == DBT_DEVTYP_PORT)
                TargetDev = Marshal.PtrToStringAuto(lParam + 12);
            else if (type == DBT_DEVTYP_DEVICEINTERFACE)
                TargetDev = Marshal.PtrToStringAuto(lParam + 28);
            else
                return 0;

            // For example, a port arrival followed 0.1 s later by an interface arrival restarts
            // the timer twice, and one event reports the interface path 0.3 s after the second
            // message.
            IsRemoved = wParam == DBT_DEVICEREMOVECOMPLETE;
            RaiseEvent = true;
            _mEventTmr.Stop();
            _mEventTmr.Start();
            return 0;

        }

        private static string GetDevProp(nint devs, ref SP_DEVINFO_DATA data, int property)
        {
            // 1024 bytes hold 512 UTF-16 characters; null is returned when the property is absent
            // or the call fails.
            var buffer = new byte[1024];
            if (!SetupDiGetDeviceRegistryProperty(devs, ref data, property, out _, buffer, buffer.Length, out _))
                return null;
            // REG_SZ or REG_MULTI_SZ in UTF-16: the first string is kept.
            return Encoding.Unicode.GetString(buffer).Split('\0')[0];
        }

        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_PORT = 3;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private const int DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4;
        private const int DIGCF_PRESENT = 0x02;
        private const int DIGCF_ALLCLASSES = 0x04;
        private const int SPDRP_DEVICEDESC = 0x00;
        private const int SPDRP_HARDWAREID = 0x01;
        private const int SPDRP_CLASS = 0x07;
        private const int SPDRP_MFG = 0x0B;
        private const int SPDRP_FRIENDLYNAME = 0x0C;
        private const int SPDRP_LOCATION_INFORMATION = 0x0D;
        private const int SPDRP_PHYSICAL_DEVICE_OBJECT_NAME = 0x0E;
        private const int DICS_FLAG_GLOBAL = 1;
        private const int DIREG_DEV = 1;
        private const int KEY_READ = 0x20019;

        /// <summary>
        /// Sequential layout matches the native SP_DEVINFO_DATA that SetupAPI fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            public int cbSize;
            public Guid ClassGuid;
            public int DevInst;
            public nint Reserved;
        }

        /// <summary>
        /// Field order fixes the offsets ProcWindowMsg reads: type at byte 4, class GUID at 12,
        /// name at 28.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            /// <summary>
            /// Holds only the first character of the variable-length name; its size is counted in
            /// dbcc_size.
            /// </summary>
            public short dbcc_name;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern nint RegisterDeviceNotification(nint hRecipient, nint notificationFilter, int flags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterDeviceNotification(nint handle);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern nint SetupDiGetClassDevs(IntPtr classGuid, string enumerator, IntPtr hwndParent, int flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(nint deviceInfoSet, int memberIndex, ref SP_DEVINFO_DATA deviceInfoData);

        /// <summary>
        /// CharSet.Unicode selects the wide-character function, which matches the Encoding.Unicode
        /// decoding in GetDevProp.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(nint deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, int property, out int propertyRegDataType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern nint SetupDiOpenDevRegKey(nint deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, int scope, int hwProfile, int keyType, int samDesired);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(nint deviceInfoSet);
    }
}
