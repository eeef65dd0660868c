using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Tellevio.Vision7.Win32
{
    /// <summary>
    /// Keeps the display and the system awake while Vision7 runs.
    /// </summary>
    public class PowerMngr_Message
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const uint ES_DISPLAY_REQUIRED = 0x00000002;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        /// <summary>
        /// true keeps display and system on, false hands them back to the power settings of the OS.
        /// The state belongs to the calling thread, so both calls come from the UI thread.
        /// </summary>
        public static void SetPowerMngr(Boolean on, ResourceDictionary dict)
        {
            if (on)
                SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
            else
                SetThreadExecutionState(ES_CONTINUOUS);
        }
    }

    /// <summary>
    /// Window messages for device removal (WM_DEVICECHANGE) and the ZoomText state change.
    /// </summary>
    public class Device_Message
    {
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        /// <summary>
        /// Name of the registered window message that ZoomText sends when it starts (wParam 1) or
        /// stops (wParam 2).
        /// </summary>
        public const string ZTSTATECHANGEMSG = "ZTSTATECHANGEMSG";

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] dbcc_classguid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            public string dbcc_name;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, int Flags);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterDeviceNotification(IntPtr Handle);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);
    }
}
