using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace HostShare.Service
{
    public partial class DevMonitor
    {
        private HwndSource mHwndSrc;
        private DispatcherTimer _mEventTmr;

        public event DevHandler ChangedEvent;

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

        public DevMonitor(Window owner)
        {
            mHwndSrc = null;
            deviceEventHandle = 0;
            _mEventTmr = new DispatcherTimer();
            // A 0.3 s delay lets a burst of plug or unplug messages be reported together; the tick
            // stops the timer, so each start raises at most one event.
            _mEventTmr.Interval = TimeSpan.FromSeconds(0.3);
            // Declared as null first so the handler can refer to itself and unsubscribe.
            EventHandler onRendering = null;
            onRendering = delegate
            {
                // Unsubscribing first makes this run only once, on the first rendered frame, when
                // the owner window has a real handle.
                CompositionTarget.Rendering -= onRendering;
                // The hook and the tick handler are only wired when registration succeeds;
                // otherwise ChangedEvent is never raised.
                if (RegisterForDeviceChange(Register: true, new WindowInteropHelper(owner).Handle))
                {
                    mHwndSrc = HwndSource.FromHwnd(new WindowInteropHelper(owner).Handle);
                    mHwndSrc.AddHook(ProcWindowMsg);
                    _mEventTmr.Tick += delegate
                    {
                        _mEventTmr.Stop();
                        if (RaiseEvent)
                        {
                            // Copying the delegate keeps a listener that unsubscribes after the
                            // null check from causing a null call.
                            DevHandler devHandler = ChangedEvent;
                            if (devHandler != null)
                            {
                                devHandler(this, EventArgs.Empty);
                            }
                        }
                    };
                }
            };
            CompositionTarget.Rendering += onRendering;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public static bool GetAllUSBDevice(ref List<DeviceProperties> ListOfDP, bool getComPort)

        {

            return true;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public bool RegisterForDeviceChange(bool Register, nint WindowsHandle)

        {

            return true;

        }



        [MethodImpl(MethodImplOptions.NoInlining)]

        private void OnEventTmr_Tick(object sender, EventArgs e)

        {

        }


        [MethodImpl(MethodImplOptions.NoInlining)]

        private nint ProcWindowMsg(nint hWnd, int msg, nint wParam, nint lParam, ref bool handled)

        {

            return 0;

        }
    }
}
