// REPLACEMENT for the USBClassLibrary (USB device lookup by vendor and product id). Only the
// member the program calls: GetUSBDevice, which reads the present USB devices from WMI.
using System;
using System.Collections.Generic;
using System.Management;

namespace USBClassLibrary
{
    public class USBClass
    {
        /// <summary>
        /// Interface class of USB devices, GUID_DEVINTERFACE_USB_DEVICE.
        /// </summary>
        private const string USB_DEVICE_INTERFACE = "#{a5dcbf10-6530-11d2-901f-00c04fb951ed}";

        public struct DeviceProperties
        {
            /// <summary>
            /// Instance id in lower case: the last part of the PnP device id.
            /// </summary>
            public string DeviceID;
            /// <summary>
            /// Device interface path, \\?\usb#vid_xxxx&amp;pid_xxxx#instance#{interface guid}.
            /// </summary>
            public string DevicePath;
        }

        /// <summary>
        /// Adds every present USB device with this vendor and product id (each interface of a
        /// composite device too) to DPList; true when at least one was found. No COM port is
        /// looked up.
        /// </summary>
        public static bool GetUSBDevice(uint VID, uint PID, ref List<DeviceProperties> DPList, bool GetCOMPort)
        {
            string prefix = String.Format("USB\\VID_{0:X4}&PID_{1:X4}", VID, PID);
            bool found = false;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select PNPDeviceID from Win32_PnPEntity"))
            {
                foreach (ManagementBaseObject device in searcher.Get())
                {
                    string pnpID = (device["PNPDeviceID"] ?? "").ToString();
                    if (pnpID.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        DeviceProperties dp = new DeviceProperties();
                        dp.DeviceID = pnpID.Substring(pnpID.LastIndexOf('\\') + 1).ToLower();
                        dp.DevicePath = "\\\\?\\" + pnpID.Replace('\\', '#').ToLower() + USB_DEVICE_INTERFACE;
                        DPList.Add(dp);
                        found = true;
                    }
                }
            }
            return found;
        }
    }
}
