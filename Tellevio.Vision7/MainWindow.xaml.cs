/*
 * Runs the main window of a camera viewer: it checks the system, picks capture devices, starts the
 * Grabber and draws its Direct3D surface into a D3DImage on every composition frame. Startup runs
 * InitVision7Window (timers, Grabber, OSDMenu, language), then Window_Loaded calls Start_Vision7,
 * which gates on .NET, OS and licence, runs CheckDevices and starts capture. Mouse, touch, stylus,
 * hotkeys, USB keys and messenger commands all lead into the same small actions, which mostly set
 * Value_Change so SaveProfil_Timer stores the profile. Split screen either moves the Grabber
 * overlay and shrinks the window, or docks the window itself.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Xml;
using System.Globalization;
using System.Security.Cryptography;
using Microsoft.Win32;
using USBClassLibrary;
using LogicNP.ShellObjects;
using Tellevio.Vision7Grabber;
using Tellevio.Update;
using PowerManagement = Tellevio.Vision7.Win32.PowerMngr_Message;
using DeviceManagement = Tellevio.Vision7.Win32.Device_Message;
using Tellevio.Message;
using Tellevio.Control;

namespace Tellevio.Vision7
{
    public partial class MainWindow : Window, ITellevioUpdateable, ITellevioMessage
    {
        #region Various Variabeln
        /// <summary>
        /// Touched, Clicked and Stylus_Down record which input started the current plus/minus
        /// press. One physical press can arrive as touch or stylus and also as a promoted mouse
        /// event, so each down handler acts only when the other two flags are clear, and each up
        /// handler clears its own flag.
        /// </summary>
        private Boolean Touched;
        private Boolean Clicked;
        private Boolean Stylus_Down;
        /// <summary>
        /// Counterpart of Opacity_Null for ExpertControlGrid, PictureModeGrid and BT_Close: while
        /// true, the next click on one of their buttons only clears the flag instead of running the
        /// button's action.
        /// </summary>
        private Boolean Opacity_Null_Expert;
        /// <summary>
        /// Started when the battery reports Low and stopped when mains power is back; each tick
        /// checks the remaining charge.
        /// </summary>
        private DispatcherTimer BatteryCharge_Timer;
        /// <summary>
        /// Set only after StartGrabber has finished its setup; until then FPS_Timer_Tick never
        /// closes the window for a stalled frame count.
        /// </summary>
        private Boolean Init_Done;
        /// <summary>
        /// Set first thing in Close_Vision7 so the save timers stop writing the profile while
        /// teardown runs.
        /// </summary>
        private Boolean IsClosing;
        /// <summary>
        /// The Direct3D surface handed out by the Grabber and shown through d3dimg; while it is
        /// zero OnRendering renders nothing and only logs.
        /// </summary>
        private IntPtr d3dSurface;
        private ExpertControl MyExpertControl;
        /// <summary>
        /// A thread-pool timer rather than a DispatcherTimer, so its callback runs off the UI
        /// thread and must reach UI elements through their Dispatcher.
        /// </summary>
        private System.Threading.Timer FPS_Timer;
        private DispatcherTimer Hotkey_ZoomStop_Timer;
        private DispatcherTimer Size_Change_Timer;
        private DispatcherTimer ControlGrid_Leave_Timer;
        private DispatcherTimer Menu_Plus_Timer;
        private DispatcherTimer Menu_Minus_Timer;
        private DispatcherTimer AutoFocus_Timer;
        private DispatcherTimer AutoFocus_Init_Timer;
        private DispatcherTimer ExpertControl_Leave_Timer;
        private DispatcherTimer SaveProfil_Timer;
        /// <summary>
        /// Device1 and Device2 collect the capture devices found by CheckDevices, with Equal
        /// entries skipped; Start_Vision7 and the init methods read only Device1.
        /// </summary>
        private List<sDevice> Device1;
        private List<sDevice> Device2;
        private IntPtr deviceNotificationHandle;
        /// <summary>
        /// Frame counter value seen at the previous FPS tick; the shown fps is the difference to
        /// the new value.
        /// </summary>
        private int Framerate;
        private Boolean Opacity_Null;
        /// <summary>
        /// Number of consecutive one-second FPS ticks in which the frame counter did not move.
        /// </summary>
        private UInt32 Device_NoImageGrabed;
        /// <summary>
        /// True while a hotkey zoom is running, so repeated hotkey messages do not resend the zoom
        /// command.
        /// </summary>
        private Boolean Hotkey_Zoom;
        /// <summary>
        /// Selects which half of the two-step autofocus burst AutoFocus_Init_Timer_Tick runs next.
        /// </summary>
        private Boolean InitAutofocus;
        /// <summary>
        /// Dirty flag: set by actions that change profile values and cleared by
        /// SaveProfil_Timer_Tick after it saves.
        /// </summary>
        private Boolean Value_Change;
        /// <summary>
        /// Set when the active capture device is removed; FPS_Timer_Tick then stops polling and no
        /// longer re-arms itself.
        /// </summary>
        private Boolean DeviceLost;
        /// <summary>
        /// Set by CheckOS for version 6.3 and for version 10; it skips the registry scan in
        /// CheckRegKeyCCUIV and decides whether a Live_Capture overlay may use the full-screen
        /// positions.
        /// </summary>
        private Boolean isWindwos8_1;
        /// <summary>
        /// True while the compact control window of an overlay split screen is shown; the fade
        /// handlers leave all grids at full opacity while it is set.
        /// </summary>
        private Boolean isZoomTextSplittScreen;
        public OSDMenu MyMenu;
        public Hotkeys MyHotkeys;
        public Grabber Grabber;
        private TellevioLogWriteLine WriteLine;
        public e_Splitscreen_Position SplitScreen_Position;
        /// <summary>
        /// Window message id returned by RegisterWindowMessage in InitGrabber; hwndSourceHook
        /// compares incoming messages against it.
        /// </summary>
        private UInt32 ZoomTextMsg;
        /// <summary>
        /// OldWindowPos, OldWindowSize and OldWindowState hold the normal window geometry captured
        /// when leaving Ss_Off; it is restored on return to Ss_Off and is what SaveProfil stores
        /// while a split screen is active.
        /// </summary>
        private Point OldWindowPos;
        private Size OldWindowSize;
        private WindowState OldWindowState;
        private TellevioMessage TellevioMsg;
        /// <summary>
        /// OfficeHD_available means the configured helper program exists and OfficeHD_on that the
        /// messenger peer reported itself active. The two SaveImage flags tell OnRendering which
        /// message to send once the Grabber reports the saved image.
        /// </summary>
        private Boolean OfficeHD_available;
        private Boolean OfficeHD_on;
        private Boolean OfficeHD_SaveImageForOCR;
        private Boolean OfficeHD_SaveImage;
        /// <summary>
        /// When true, CheckRegKeyCCUIV skips its registry scan.
        /// </summary>
        private Boolean Werkstattversion;
        private TellevioUSB MyUSBControl;
        /// <summary>
        /// When true, the input handlers write their own names to the log.
        /// </summary>
        public Boolean LogAllInput;
        /// <summary>
        /// Active profile number, 1 to 3; it is passed to MyMenu.Load_Profile and SaveProfil.
        /// </summary>
        public byte AktProfil = 1;
        /// <summary>
        /// Stalled FPS ticks tolerated before the window closes; Init_Cams raises it to 5 for the
        /// Kamera types.
        /// </summary>
        private UInt32 Device_NoImageGrabed_Limit = 2;
        /// <summary>
        /// Path of the helper program read by CheckForOfficeHD from the shared XML file;
        /// BT_OfficeHD_Click starts it when the peer is not active.
        /// </summary>
        private String OfficeHD_file = "";

        /// <summary>
        /// WM_DEVICECHANGE and DBT_DEVICEREMOVECOMPLETE are the standard Win32 values for a device
        /// change message and its removal-complete event; WM_DOL_CCTV is a private message whose
        /// lParam hwndSourceHook switches on.
        /// </summary>
        private const Int32 WM_DEVICECHANGE = 0x0219;
        private const Int32 DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const Int32 WM_DOL_CCTV = 0x0555;

        /// <summary>
        /// Brings the peer's window to the front after an image is handed over for text
        /// recognition.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr handle);

        /// <summary>
        /// Finds a top-level window by its title; with a null class name only the title is matched.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Reads volume data for a root path; only the serial number is used, by createLizence and
        /// getHardwareKey.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetVolumeInformation(string Volume, StringBuilder VolumeName, uint VolumeNameSize, out uint SerialNumber, out uint SerialNumberLength, out uint flags, StringBuilder fs, uint fs_size);

        /// <summary>
        /// A left click on the background has three jobs: in picture-in-picture layout it switches
        /// camera when it lands on the small picture, it closes an open OSD menu, and it toggles
        /// the control grids between full and faded opacity.
        /// </summary>
        private void BackgroundGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BackgroundGrid_MouseLeftButtonDown");
            if (MyMenu.KameraTeilung == eKameraTeilung.PiP)
            {//Rechtsklick ersetzen
                // The small picture's size comes from the window size and PiP_Size. For a 1200x900
                // window and PiP_Size 2 it is 480x360, so in the top-right position a click counts
                // when X is above 720 and Y below 360.
                Point pPoint = e.GetPosition(BackgroundGrid);
                int iWidth = Convert.ToInt32(ActualWidth);
                int iHeight = Convert.ToInt32(ActualHeight);
                switch (MyMenu.PiP_Size)
                {
                    case 1:
                        iWidth = iWidth / 3;
                        iHeight = iHeight / 3;
                        break;
                    case 2:
                        iWidth = 2 * iWidth / 5;
                        iHeight = 2 * iHeight / 5;
                        break;
                    default:
                        iWidth = iWidth / 4;
                        iHeight = iHeight / 4;
                        break;
                }
                switch (MyMenu.PiP_Position)
                {
                    case eKT_PIP.oben_rechts:
                        if ((pPoint.X > ActualWidth - iWidth) && (pPoint.Y < iHeight))
                            Camera_RightClick();
                        break;
                    case eKT_PIP.oben_links:
                        if ((pPoint.X < iWidth) && (pPoint.Y < iHeight))
                            Camera_RightClick();
                        break;
                    case eKT_PIP.unten_links:
                        if ((pPoint.X < iWidth) && (pPoint.Y > ActualHeight - iHeight))
                            Camera_RightClick();
                        break;
                    case eKT_PIP.unten_rechts:
                        if ((pPoint.X > ActualWidth - iWidth) && (pPoint.Y > ActualHeight - iHeight))
                            Camera_RightClick();
                        break;
                }
            }
            // An open menu is closed and the grids are faded at once by calling the leave-timer
            // handlers directly rather than waiting for the timers.
            if (OSDLabel.Visibility == Visibility.Visible)
            {
                BT_ExpertControl.Visibility = Visibility.Visible;
                BT_SaveImage.Visibility = Visibility.Visible;
                MyMenu.CloseMenu();
                ExpertControl_Leave_Timer_Tick(sender, new EventArgs());
                ControlGrid_Leave_Timer_Tick(sender, new EventArgs());
            }
            // A double click restores both upper grids to full opacity; the MouseEnter calls with
            // a made-up event reapply the sizes, and as that event has no stylus device they also
            // clear Opacity_Null_Expert.
            if (e.ClickCount == 2)
            {//Doppelklick
                if (ExpertControlGrid.Opacity == MyMenu.Opacity || PictureModeGrid.Opacity == MyMenu.Opacity)
                {
                    ExpertControlGrid.Opacity = 1.0;
                    PictureModeGrid.Opacity = 1.0;
                    BT_Close.Opacity = 1.0;
                    Opacity_Null_Expert = false;
                    ExpertControlGrid_MouseEnter(this, new MouseEventArgs(Mouse.PrimaryDevice, 0));
                    PictureModeGrid_MouseEnter(this, new MouseEventArgs(Mouse.PrimaryDevice, 0));
                }
            }
            else
            {

                // A single click toggles ControlGrid: faded becomes fully opaque, anything else
                // fades. At a faded opacity of 0.45 or less in tablet mode Opacity_Null is set, so
                // the next tap only wakes the grid.
                if (ControlGrid.Opacity == MyMenu.Opacity)
                {
                    ControlGrid.Opacity = 1.0;
                    Opacity_Null = false;
                    ControlGrid_MouseEnter(this, new MouseEventArgs(Mouse.PrimaryDevice, 0));
                }
                else
                {
                    // While the compact split-screen window is shown the grid keeps full opacity;
                    // only the leave handler runs, which also saves the profile.
                    if (!isZoomTextSplittScreen)
                    {
                        ControlGrid.Opacity = MyMenu.Opacity;
                        if (MyMenu.Opacity <= .45 && MyMenu.TabletModus)
                            Opacity_Null = true;
                    }
                    ControlGrid_Leave_Timer_Tick(this, new EventArgs());
                }
                // The upper grids are faded unless both already sit at the faded value.
                if (ExpertControlGrid.Opacity != MyMenu.Opacity || PictureModeGrid.Opacity != MyMenu.Opacity)
                {
                    if (!isZoomTextSplittScreen)
                    {
                        ExpertControlGrid.Opacity = MyMenu.Opacity;
                        PictureModeGrid.Opacity = MyMenu.Opacity;
                        BT_Close.Opacity = MyMenu.Opacity;
                        if (MyMenu.Opacity <= .45 && MyMenu.TabletModus)
                            Opacity_Null_Expert = true;
                    }
                    ExpertControl_Leave_Timer_Tick(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Accepts Windows NT versions 6.0 to 6.3 and 10; other 6.x minors fail, and a major
        /// version above 10 passes only when Allow_newVersion is true. For example 6.3 and 10.0
        /// both return true and set isWindwos8_1, 6.4 returns false, and 11.0 returns
        /// Allow_newVersion.
        /// </summary>
        private Boolean CheckOS(Boolean Allow_newVersion)
        {
            OperatingSystem os = Environment.OSVersion;

            WriteLogLine("Betreibssystem:");
            WriteLogLine(os.ToString());

            // Non-NT platforms go straight to the unsupported message.
            if (os.Platform == PlatformID.Win32NT)
            {
                if (os.Version.Major == 6)
                    switch (os.Version.Minor)
                    {
                        case 0:
                        case 1:
                        case 2:
                            return true;

                        case 3:
                            isWindwos8_1 = true;
                            return true;

                        default:
                            break;
                    }
                else
                    if (os.Version.Major == 10)
                    {
                        isWindwos8_1 = true;
                        return true;
                    }
                // Also reached for major 6 with an unknown minor, where this test is false.
                if (os.Version.Major > 10)
                {
                    if (Allow_newVersion == true)
                        return true;
                }
            }
            WriteLogLine("Die Betriebsversion wird nicht ünterstützt!");
            return false;
        }

        /// <summary>
        /// Returns false after starting an elevated helper when a matching capture device lacks the
        /// expected VideoInput value; returns true otherwise, including when isWindwos8_1 or
        /// Werkstattversion skips the scan.
        /// </summary>
        private Boolean CheckRegKeyCCUIV()
        {
            if (isWindwos8_1)
                return true;

            if (!Werkstattversion)
            {
                WriteLogLine("CheckVideoInput for CCU IV...");
                Boolean change = false;

                WriteLogLine("Audio-,Video- & Gamecontroller");
                RegistryKey DeviceClass;
                try
                {
                    // Driver entries of a device class sit under numbered subkeys 0000, 0001 and
                    // so on; each one is opened by index and its MatchingDeviceId compared with
                    // the fixed USB hardware id.
                    DeviceClass = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E96C-E325-11CE-BFC1-08002BE10318}");
                    for (int i = 0; i < DeviceClass.SubKeyCount - 1; i++)
                    {
                        try
                        {
                            RegistryKey DeviceClassKey = DeviceClass.OpenSubKey(i.ToString("0000"));
                            if (String.Compare(DeviceClassKey.GetValue("MatchingDeviceId").ToString(), "usb\\vid_eb1a&pid_2820") == 0)
                            {
                                RegistryKey Device = DeviceClassKey.OpenSubKey("settings\\CommonProperties");
                                // A missing VideoInput value or any value other than 3 marks the
                                // setting as needing a change. An entry without MatchingDeviceId
                                // or the settings subkey, or with a non-integer value, throws here
                                // and is logged without stopping the loop.
                                Object check = Device.GetValue("VideoInput");
                                if (check == null)
                                    change = true;
                                else
                                {
                                    if ((int)check != 3)
                                        change = true;
                                }
                            }
                        }
                        catch (SystemException ex)
                        {
                            WriteLogLine("Failed Regcheck Audio-,Video- & Gamecontroller");
                            WriteLogLine(ex.ToString());
                        }
                    }
                }
                catch (SystemException ex)
                {
                    // A failure to open the class key itself, such as a null key, ends the scan of
                    // this class only; the second class is still checked.
                    WriteLogLine("Failed Regcheck Audio-,Video- & Gamecontroller");
                    WriteLogLine(ex.ToString());
                }

                WriteLogLine("Bildverarbeitungsgeräte");
                try
                {
                    // Same scan for a second device class; change stays true if either class needs
                    // it.
                    DeviceClass = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Class\\{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}");
                    for (int i = 0; i < DeviceClass.SubKeyCount - 1; i++)
                    {
                        try
                        {
                            RegistryKey DeviceClassKey = DeviceClass.OpenSubKey(i.ToString("0000"));
                            if (String.Compare(DeviceClassKey.GetValue("MatchingDeviceId").ToString(), "usb\\vid_eb1a&pid_2820") == 0)
                            {
                                RegistryKey Device = DeviceClassKey.OpenSubKey("settings\\CommonProperties");
                                Object check = Device.GetValue("VideoInput");
                                if (check == null)
                                    change = true;
                                else
                                {
                                    if ((int)check != 3)
                                        change = true;
                                }
                            }
                        }
                        catch (SystemException ex)
                        {
                            WriteLogLine("Failed Regcheck Bildverarbeitungsgeräte");
                            WriteLogLine(ex.ToString());
                        }
                    }
                }
                catch (SystemException ex)
                {
                    WriteLogLine("Failed Regcheck Bildverarbeitungsgeräte");
                    WriteLogLine(ex.ToString());
                }

                WriteLogLine("CheckVideoInput for CCU IV done.");
                // The user is told that admin rights are needed, the window is closed and the
                // helper is started with the runas verb, which asks Windows for elevation; the
                // false result reports that startup should not go on.
                if (change)
                {
                    WriteLogLine("to SetVideoInput for CCU IV administrator permissions needed!");
                    MessageBox.Show(this.Resources["Main_Note_Adminrights"].ToString(), "Vision7", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Close();
                    ProcessStartInfo procStartInfo = new ProcessStartInfo();
                    procStartInfo.Verb = "runas";
                    procStartInfo.FileName = @"SetVideoInput.exe";
                    WriteLogLine("start SetVideoInput.exe");
                    Process.Start(procStartInfo);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns whether the highest .NET Framework version found in the 32-bit registry view
        /// reaches targateVersion. Any registry failure, including a missing NDP key, is logged and
        /// leaves the highest version at 0.0, so the check then fails.
        /// </summary>
        private Boolean CheckdotNetVersion(Version targateVersion)
        {
            Version Highestversion = new Version(0, 0);
            try
            {
                using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
                {
                    // Only subkeys whose name starts with v are version keys. A version key with
                    // its own Version value is skipped; keys without one, such as a key split into
                    // Client and Full, are searched through their subkeys.
                    foreach (string versionKeyName in ndpKey.GetSubKeyNames().Where(x => x.StartsWith("v")))
                    {
                        RegistryKey versionKey = ndpKey.OpenSubKey(versionKeyName);

                        String name = (String)versionKey.GetValue("Version", "");
                        String sp = versionKey.GetValue("SP", "").ToString();
                        String install = versionKey.GetValue("Install", "").ToString();
                        if (name != "")
                        {
                            continue;
                        }
                        else
                        {
                            foreach (string subKeyName in versionKey.GetSubKeyNames())
                            {
                                RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                name = (String)subKey.GetValue("Version", "");
                                if (name != "")
                                    sp = subKey.GetValue("SP", "").ToString();
                                // A subkey with an Install value has its Version compared at once;
                                // one without it is logged and compared below. TryParse drops
                                // unreadable versions. For example Full with Version 4.8.03761
                                // raises the highest version to 4.8.3761, which passes a 4.5
                                // target.
                                install = subKey.GetValue("Install", "").ToString();
                                if (install == "")
                                    WriteLogLine(versionKeyName + "  " + name);
                                else
                                {
                                    if (name != "")
                                    {
                                        Version version;
                                        if (Version.TryParse(name, out version))
                                            if (version > Highestversion)
                                                Highestversion = version;
                                    }
                                    continue;
                                }
                                if (name != "")
                                {
                                    Version version;
                                    if (Version.TryParse(name, out version))
                                        if (version > Highestversion)
                                            Highestversion = version;
                                }
                            }
                        }
                    }
                }
            }
            catch (SystemException ex)
            {
                WriteLogLine("CheckdotNetVersion failed!");
                WriteLogLine(ex.ToString());
            }
            // ToString(2) logs only major and minor, such as 4.8.
            WriteLogLine(".net Version: " + Highestversion.ToString(2));
            if (Highestversion < targateVersion)
                return false;
            return true;
        }

        /// <summary>
        /// Matches the grabber's capture devices against USB entries from WMI and fills Device1 and
        /// Device2. With all true the serial adapter branch also looks up its device path.
        /// </summary>
        private void CheckDevices(Boolean all)
        {
            WriteLogLine("CheckDevices start...");
            List<sDevice> sDevices = Grabber.getDeviceList();
            try
            {
                //Suche alle Video- & Audio-, Kamera- und Displayadapter Geräte
                List<HardwareDetails> devicelist = new List<HardwareDetails>();

                // Win32_PnPEntity lists every Plug and Play device; only IDs starting with USB are
                // kept. Any entry that throws, such as one missing a property, is logged and
                // skipped.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_PnPEntity");
                ManagementObjectCollection collection = searcher.Get();

                foreach (var device in collection)
                {
                    try
                    {
                        string PNPVID = device["PNPDeviceID"].ToString();
                        if (PNPVID.StartsWith("USB"))
                        {
                            HardwareDetails device1 = new HardwareDetails();
                            device1.Description = device["Description"].ToString();
                            device1.DeviceId = device["DeviceId"].ToString();
                            device1.Caption = device["Caption"].ToString();
                            // The second segment of a device ID holds VID, PID and an optional
                            // interface part joined by &. For VID_1234&PID_5678&MI_00 the text
                            // after each underscore is parsed as hex, giving 0x1234 and 0x5678; a
                            // part without an underscore is cut after its first D, and a failed
                            // parse leaves 0.
                            string[] strtemp = device1.DeviceId.Split('\\');
                            string temp = strtemp[1];
                            if (temp.Contains("&"))
                            {
                                string[] vp = temp.Split('&');
                                string vidtemp;
                                if (!vp[0].Contains("_"))
                                    vidtemp = vp[0].Split('D')[1];
                                else
                                    vidtemp = vp[0].Split('_')[1];
                                UInt32 val = 0;
                                UInt32.TryParse(vidtemp, NumberStyles.AllowHexSpecifier, null, out val);
                                device1.Vid = val;
                                val = 0;
                                string pidtemp;
                                if (!vp[1].Contains("_"))
                                    pidtemp = vp[1].Split('D')[1];
                                else
                                    pidtemp = vp[1].Split('_')[1];
                                UInt32.TryParse(pidtemp, NumberStyles.AllowHexSpecifier, null, out val);
                                device1.Pid = val;

                                // Composite devices show one PnP entry per interface. For the
                                // listed supported types only the interface named in each check
                                // (MI_02 for UVC_Interface, MI_00 for the others) keeps its VID
                                // and PID; other interfaces get 0 and so never match a supported
                                // device below.
                                foreach (Grabber.sVision7_Supportet_Devices sD in Grabber.Vision7_Supportet_Devices)
                                    if ((sD.Type == eDeviceType.Tellevio_USB3) && (device1.Vid == sD.VID) && (device1.Pid == sD.PID))
                                    {
                                        if (vp.Length > 2)
                                            if (vp[2] != "MI_00")
                                            {
                                                device1.Pid = 0;
                                                device1.Vid = 0;
                                            }
                                    }
                                    else
                                        if ((sD.Type == eDeviceType.UVC_Kamera) && (device1.Vid == sD.VID) && (device1.Pid == sD.PID))
                                        {
                                            if (vp.Length > 2)
                                                if (vp[2] != "MI_00")
                                                {
                                                    device1.Pid = 0;
                                                    device1.Vid = 0;
                                                }
                                        }
                                        else
                                            if ((sD.Type == eDeviceType.UVC_Interface) && (device1.Vid == sD.VID) && (device1.Pid == sD.PID))
                                            {
                                                if (vp.Length > 2)
                                                    if (vp[2] != "MI_02")
                                                    {
                                                        device1.Pid = 0;
                                                        device1.Vid = 0;
                                                    }
                                            }
                                            else
                                                if ((sD.Type == eDeviceType.Kamera) && (device1.Vid == sD.VID) && (device1.Pid == sD.PID))
                                                {
                                                    if (vp.Length > 2)
                                                        if (vp[2] != "MI_00")
                                                        {
                                                            device1.Pid = 0;
                                                            device1.Vid = 0;
                                                        }
                                                }
                            }
                            else
                            {
                                // Entries without an & part cannot be matched and are stored with
                                // VID and PID 0.
                                device1.Vid = 0;
                                device1.Pid = 0;
                            }
                            devicelist.Add(device1);
                        }
                    }
                    catch (SystemException ex)
                    {
                        WriteLogLine("Check usb device failed");
                        WriteLogLine(ex.ToString());
                    }
                }
                searcher.Dispose();

                // Second pass: each entry whose VID and PID match a supported device is compared
                // with every device the grabber reported.
                HardwareDetails[] devicelistArray = devicelist.ToArray();
                foreach (HardwareDetails HD in devicelistArray)
                {
                    foreach (Grabber.sVision7_Supportet_Devices sD in Grabber.Vision7_Supportet_Devices)
                        if ((HD.Vid == sD.VID) && (HD.Pid == sD.PID))
                        {
                            foreach (sDevice d in sDevices)
                            {
                                // The grabber name matches when it equals the WMI caption or
                                // starts with it; sDCaption stays empty unless the caption is
                                // shorter than the name, so a caption at least as long as the name
                                // can only match exactly.
                                String sDCaption = "";
                                if (HD.Caption.Length < d.name.Length)
                                    sDCaption = d.name.Substring(0, HD.Caption.Length);
                                if ((String.Compare(HD.Caption, d.name) == 0) || (String.Compare(HD.Caption, sDCaption) == 0))
                                {
                                    // A matched device takes the supported type and, when the USB
                                    // lookup finds the same instance ID that also occurs in its
                                    // symbolic link, the USB device path cut before its last #.
                                    d.type = sD.Type;
                                    List<USBClass.DeviceProperties> usbDevices = new List<USBClass.DeviceProperties>();
                                    if (USBClass.GetUSBDevice(HD.Vid, HD.Pid, ref usbDevices, false)) // true=getAllDevices
                                    {
                                        String devID = HD.DeviceId.Remove(0, HD.DeviceId.LastIndexOf('\\') + 1);
                                        devID = devID.ToLower();
                                        for (Int32 i = 0; i < usbDevices.Count; i++)
                                        {
                                            if (devID == usbDevices[i].DeviceID)
                                                if (d.SYMBOLIC_LINK.Contains(devID))
                                                {
                                                    d.DeviceID = devID;
                                                    d.DevicePath = usbDevices[i].DevicePath;
                                                    if (d.DevicePath.Contains("#"))
                                                        d.DevicePath = d.DevicePath.Remove(d.DevicePath.LastIndexOf('#'));
                                                }
                                        }
                                    }
                                }
                                // This add follows the name check rather than sitting inside it:
                                // once a supported entry matched, each grabber device is added to
                                // both lists, with Equal entries skipped, while only the
                                // name-matched ones had their type set above.
                                Boolean found = true;
                                foreach (sDevice sD1 in Device1)
                                {
                                    if (sD1.Equals(d))
                                        found = false;
                                }
                                if (found)
                                    Device1.Add(d);
                                found = true;
                                foreach (sDevice sD2 in Device2)
                                {
                                    if (sD2.Equals(d))
                                        found = false;
                                }
                                if (found)
                                    Device2.Add(d);
                            }
                            WriteLogLine(HD.ToString());
                        }
                        else
                            if ((HD.Vid == 0x403) && (HD.Pid == 0x6001))
                            { //USB-RS232-Adapter
                                // The path lookup for the adapter with these two IDs runs only
                                // when all is true, and once for each supported entry that did not
                                // match, since this test is the else branch of that comparison.
                                if (all)
                                {
                                    List<USBClass.DeviceProperties> usbDevices = new List<USBClass.DeviceProperties>();
                                    if (USBClass.GetUSBDevice(HD.Vid, HD.Pid, ref usbDevices, false))
                                    {
                                        String devID = HD.DeviceId.Remove(0, HD.DeviceId.LastIndexOf('\\') + 1);
                                        devID = devID.ToLower();
                                        for (Int32 i = 0; i < usbDevices.Count; i++)
                                        {
                                            if (devID == usbDevices[i].DeviceID)
                                            {
                                                String devicepath = usbDevices[i].DevicePath;
                                                if (devicepath.Contains("#"))
                                                    devicepath = devicepath.Remove(devicepath.LastIndexOf('#'));
                                            }
                                        }
                                    }
                                }
                            }
                }
            }
            catch (SystemException ex)
            {
                WriteLogLine("Check usb viedo failed");
                WriteLogLine(ex.ToString());
            }
            WriteLogLine("CheckDevices done");
        }
        #endregion
        #region Various Funktionen

        /// <summary>
        /// ControlGrid buttons share a pattern: while Opacity_Null is set the click only clears it,
        /// so in tablet mode the first tap on a faded grid wakes it without acting; otherwise the
        /// action runs and, in tablet mode, the fade timer is started.
        /// </summary>
        private void BT_AutoFocus_Click(object sender, RoutedEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_AutoFocus_Click");
            if (Opacity_Null)
                Opacity_Null = false;
            else
            {
                AutoFocus_LeftClick();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// Left and right clicks swap meanings by device: Tellevio_USB3 uses one-push focus on the
        /// left button and on/off on the right, other devices the reverse. Menu positions other
        /// than Main ignore the click.
        /// </summary>
        private void AutoFocus_LeftClick()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    if (Grabber.getControlType() == eDeviceType.Tellevio_USB3)
                        AutoFocus_One_Push();
                    else
                        AutoFocus_On_Off();
                    break;

                case OSDMenu.e_Menu_Pos.Screen:
                    break;

                case OSDMenu.e_Menu_Pos.Image70:
                    break;

                case OSDMenu.e_Menu_Pos.Video50:
                    break;
            }
        }

        private void BT_AutoFocus_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_AutoFocus_MouseRightButtonDown");
            if (Opacity_Null)
                Opacity_Null = false;
            else
            {
                AutoFocus_RightClick();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }
        /// <summary>
        /// Mirror of AutoFocus_LeftClick; only the Main menu position reacts.
        /// </summary>
        private void AutoFocus_RightClick()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    if (Grabber.getControlType() == eDeviceType.Tellevio_USB3)
                        AutoFocus_On_Off();
                    else
                        AutoFocus_One_Push();
                    break;
            }
        }

        /// <summary>
        /// ChangeAutoFocus toggles the setting and its result picks the on or off icon;
        /// Value_Change lets the next save tick store it, and the LED follows the new state.
        /// </summary>
        private void AutoFocus_On_Off()
        {
            ImageSourceConverter c = new ImageSourceConverter();
            ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_off.png");
            if (MyMenu.ChangeAutoFocus())
                Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_on.png");
            Image image = new Image();
            image.Stretch = Stretch.Fill;
            image.Source = Bild;
            BT_AutoFocus.Content = image;
            Value_Change = true;
            MyUSBControlSetLED();
        }

        /// <summary>
        /// One-push focus turns autofocus on and restarts AutoFocus_Timer, whose tick turns it off
        /// again 2.5 seconds later; pressing again within that time starts the 2.5 seconds over.
        /// </summary>
        public void AutoFocus_One_Push()
        {
            ImageSourceConverter c = new ImageSourceConverter();
            ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_on.png");
            MyMenu.ChangeAutoFocus(true);
            Image image = new Image();
            image.Stretch = Stretch.Fill;
            image.Source = Bild;
            BT_AutoFocus.Content = image;
            AutoFocus_Timer.Stop();
            AutoFocus_Timer.Start();
            MyUSBControlSetLED();
        }

        /// <summary>
        /// Runs a two-step autofocus burst on both cameras when a camera or profile starts with
        /// autofocus off. The first tick, with InitAutofocus true, switches focus on for cameras 1
        /// and 2 and restarts the timer; the second switches both off and marks the change. With
        /// the 2.5 s interval focus is on from 2.5 s to 5 s after the start.
        /// </summary>
        private void AutoFocus_Init_Timer_Tick(Object sender, EventArgs e)
        {
            AutoFocus_Init_Timer.Stop();
            if (InitAutofocus)
            {
                InitAutofocus = false;
                WriteLine("Start initFocus");
                ImageSourceConverter c = new ImageSourceConverter();
                ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_on.png");
                MyMenu.ChangeAutoFocus(1, true);
                MyMenu.ChangeAutoFocus(2, true);
                Image image = new Image();
                image.Stretch = Stretch.Fill;
                image.Source = Bild;
                BT_AutoFocus.Content = image;
                AutoFocus_Init_Timer.Stop();
                AutoFocus_Init_Timer.Start();
            }
            else
            {
                AutoFocus_Init_Timer.Stop();
                ImageSourceConverter c = new ImageSourceConverter();
                ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_off.png");
                MyMenu.ChangeAutoFocus(1, false);
                MyMenu.ChangeAutoFocus(2, false);
                Image image = new Image();
                image.Stretch = Stretch.Fill;
                image.Source = Bild;
                BT_AutoFocus.Content = image;
                Value_Change = true;
            }
            MyUSBControlSetLED();
        }

        /// <summary>
        /// Ends a one-push focus: the setting is switched off, the expert panel's off toggle is
        /// checked to match, and the change is marked for saving.
        /// </summary>
        private void AutoFocus_Timer_Tick(Object sender, EventArgs e)
        {
            AutoFocus_Timer.Stop();
            ImageSourceConverter c = new ImageSourceConverter();
            ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_off.png");
            MyMenu.ChangeAutoFocus(false);
            MyExpertControl.ToB_AF_Off.IsChecked = true;
            Image image = new Image();
            image.Stretch = Stretch.Fill;
            image.Source = Bild;
            BT_AutoFocus.Content = image;
            Value_Change = true;
            MyUSBControlSetLED();
        }

        private void BT_Rotate_Click(object sender, RoutedEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Rotate_Click");
            if (Opacity_Null)
                Opacity_Null = false;
            else
            {
                Rotate();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }

        private void Rotate()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    MyMenu.Rotate();
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Screen:
                    break;

                case OSDMenu.e_Menu_Pos.Image70:
                    break;

                case OSDMenu.e_Menu_Pos.Video50:
                    break;
            }
        }

        /// <summary>
        /// Right click on the rotate button toggles the read line. It acts only when ControlGrid is
        /// fully opaque, and a click on a faded grid in the wake-up state also reapplies the
        /// full-size layout through ControlGrid_MouseEnter.
        /// </summary>
        private void BT_Rotate_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Rotate_MouseRightButtonDown");
            if (Opacity_Null)
            {
                Opacity_Null = false;
                ControlGrid_MouseEnter(this, new MouseEventArgs(Mouse.PrimaryDevice, 0));
            }
            else
            {
                if (ControlGrid.Opacity == 1.0)
                    Read_Line_On_Off();
                ControlGrid_Leave_Timer.Stop();
                ControlGrid_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// Only the Main menu position toggles the read line; the button icon follows the new
        /// state.
        /// </summary>
        private void Read_Line_On_Off()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    MyMenu.Read_Line_On_Off = !MyMenu.Read_Line_On_Off;
                    ImageSourceConverter c = new ImageSourceConverter();
                    ImageSource Bild;
                    if (MyMenu.Read_Line_On_Off)
                        Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/move_on.png");
                    else
                        Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/move_off.png");
                    Image image = new Image();
                    image.Stretch = Stretch.Fill;
                    image.Source = Bild;
                    BT_Rotate.Content = image;
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Screen:
                    break;

                case OSDMenu.e_Menu_Pos.Image70:
                    break;

                case OSDMenu.e_Menu_Pos.Video50:
                    break;
            }
        }

        /// <summary>
        /// Plus and minus react to press and release, not click, so holding keeps zooming or
        /// stepping. The flag set here blocks the touch and stylus versions of the same press until
        /// BT_Minus_Plus_MouseUp clears it.
        /// </summary>
        private void BT_Plus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Plus_MouseDown");
            if (!Touched && !Stylus_Down)
            {
                Clicked = true;
                if (Opacity_Null)
                    Opacity_Null = false;
                else
                    Plus_Down();
            }
        }

        private void BT_Plus_TouchDown(object sender, TouchEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Plus_TouchDown");
            if (!Clicked && !Stylus_Down)
            {
                Touched = true;
                if (Opacity_Null)
                    Opacity_Null = false;
                else
                    Plus_Down();
            }
        }

        private void BT_Plus_StylusDown(object sender, StylusDownEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Plus_StylusDown");
            if (!Touched && !Clicked)
            {
                Stylus_Down = true;
                if (Opacity_Null)
                    Opacity_Null = false;
                else
                    Plus_Down();
            }
        }

        /// <summary>
        /// In the Main position a press starts a camera zoom that runs until Plus_Minus_Up sends
        /// CAMERA_STOP; for Tellevio_USB3 Menu_Plus_Timer also resends it every 250 ms. In other
        /// positions one step is taken at once and the timer repeats it every 250 ms while held.
        /// </summary>
        private void Plus_Down()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    Grabber.SendCamCommand(eCamCommand.CAMERA_ZOOM, 0);
                    if ((Grabber.getControlType() == eDeviceType.Tellevio_USB3))
                    {
                        Menu_Plus_Timer.Stop();
                        Menu_Plus_Timer.Start();
                    }
                    break;

                case OSDMenu.e_Menu_Pos.Screen:
                    MyMenu.Plus();
                    Menu_Plus_Timer.Stop();
                    Menu_Plus_Timer.Start();
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Image70:
                    MyMenu.Plus();
                    Menu_Plus_Timer.Stop();
                    Menu_Plus_Timer.Start();
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Video50:
                    MyMenu.Plus();
                    Menu_Plus_Timer.Stop();
                    Menu_Plus_Timer.Start();
                    Value_Change = true;
                    break;
            }
        }

        private void BT_Minus_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Minus_MouseDown");
            if (!Touched && !Stylus_Down)
            {
                Clicked = true;
                if (Opacity_Null)
                    Opacity_Null = false;
                else
                    Minus_Down();
            }
        }

        private void BT_Minus_TouchDown(object sender, TouchEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Minus_TouchDown");
            if (!Clicked && !Stylus_Down)
            {
                Touched = true;
                if (Opacity_Null)
                    Opacity_Null = false;
                else
                    Minus_Down();
            }
        }

        private void BT_Minus_StylusDown(object sender, StylusDownEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Minus_StylusDown");
            if (!Touched && !Clicked)
            {
                Stylus_Down = true;
                if (Opacity_Null)
                    Opacity_Null = false;
                else
                    Minus_Down();
            }
        }

        /// <summary>
        /// Mirror of Plus_Down with CAMERA_UNZOOM and MyMenu.Minus.
        /// </summary>
        private void Minus_Down()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    Grabber.SendCamCommand(eCamCommand.CAMERA_UNZOOM, 0);
                    if ((Grabber.getControlType() == eDeviceType.Tellevio_USB3))
                    {
                        Menu_Minus_Timer.Stop();
                        Menu_Minus_Timer.Start();
                    }
                    break;

                case OSDMenu.e_Menu_Pos.Screen:
                    MyMenu.Minus();
                    Menu_Minus_Timer.Stop();
                    Menu_Minus_Timer.Start();
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Image70:
                    MyMenu.Minus();
                    Menu_Minus_Timer.Stop();
                    Menu_Minus_Timer.Start();
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Video50:
                    MyMenu.Minus();
                    Menu_Minus_Timer.Stop();
                    Menu_Minus_Timer.Start();
                    Value_Change = true;
                    break;
            }
        }

        /// <summary>
        /// The mouse release stops the action only when no touch or stylus press is recorded, so it
        /// cannot end a press started by another input; Clicked is cleared either way.
        /// </summary>
        private void BT_Minus_Plus_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Minus_Plus_MouseUp");
            if (!Touched && !Stylus_Down)
                Plus_Minus_Up();
            if (MyMenu.TabletModus)
                ControlGrid_Leave_Timer.Start();
            Clicked = false;
        }

        private void BT_Plus_Minus_TouchUp(object sender, TouchEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Plus_Minus_TouchUp");
            if (!Clicked && !Stylus_Down)
                Plus_Minus_Up();
            if (MyMenu.TabletModus)
                ControlGrid_Leave_Timer.Start();
            Touched = false;
        }

        private void BT_Plus_Minus_StylusUp(object sender, StylusEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Plus_Minus_StylusUp");
            if (!Clicked && !Touched)
                Plus_Minus_Up();
            if (MyMenu.TabletModus)
                ControlGrid_Leave_Timer.Start();
            Stylus_Down = false;
        }

        /// <summary>
        /// Stops any running zoom in the Main position, and both repeat timers in every position.
        /// </summary>
        private void Plus_Minus_Up()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    Grabber.SendCamCommand(eCamCommand.CAMERA_STOP, 0);
                    break;
            }
            Menu_Minus_Timer.Stop();
            Menu_Plus_Timer.Stop();
        }

        /// <summary>
        /// Repeat tick while plus is held: in the Main position only Tellevio_USB3 needs the zoom
        /// command resent; elsewhere each tick is one more menu step, four per second.
        /// </summary>
        private void Menu_Plus_Timer_Tick(Object sender, EventArgs e)
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    if (Grabber.getControlType() == eDeviceType.Tellevio_USB3)
                        Grabber.SendCamCommand(eCamCommand.CAMERA_ZOOM, 0);
                    break;

                default:
                    MyMenu.Plus();
                    Value_Change = true;
                    break;
            }
        }

        private void Menu_Minus_Timer_Tick(Object sender, EventArgs e)
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    if (Grabber.getControlType() == eDeviceType.Tellevio_USB3)
                        Grabber.SendCamCommand(eCamCommand.CAMERA_UNZOOM, 0);
                    break;

                default:
                    MyMenu.Minus();
                    Value_Change = true;
                    break;
            }
        }

        //Menu-Up <-> Menu-Down
        private void BT_PlusRightClick_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The right-button handlers are wired crosswise: a right press on plus runs the minus
            // action, and one on minus the plus action.
            BT_Minus_MouseDown(sender, e);
        }

        private void BT_MinusRightClick_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BT_Plus_MouseDown(sender, e);
        }

        private void BT_Minus_Plus_RightClick_MouseUp(object sender, MouseButtonEventArgs e)
        {
            BT_Minus_Plus_MouseUp(sender, e);
        }
        //Menu-Up <-> Menu-Down

        private void BT_Modus_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null)
                Opacity_Null = false;
            else
            {
                Modus();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// Only the Main position changes the picture mode; other positions ignore the button.
        /// </summary>
        private void Modus()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    MyMenu.ChangeModus();
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Screen:
                    break;

                case OSDMenu.e_Menu_Pos.Image70:
                    break;

                case OSDMenu.e_Menu_Pos.Video50:
                    break;
            }
        }

        /// <summary>
        /// What a left click does depends on OneTwo_Prim_Funktion: when true it cycles profiles;
        /// when false it switches camera if the grabber has more than one, and cycles profiles
        /// otherwise. The right-button handler mirrors this.
        /// </summary>
        private void BT_Camera_Click(object sender, RoutedEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Camera_Click");
            if (Opacity_Null)
                Opacity_Null = false;
            else
            {
                if (MyMenu.OneTwo_Prim_Funktion)
                    Camera_LeftClick();
                else
                    if (Grabber.getCamAnz() > 1)
                    Camera_RightClick();
                else
                    Camera_LeftClick();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// Cycles AktProfil through 1..2, or 1..3 when Profile3 is on; the last profile wraps to 1,
        /// so with three profiles 3 goes to 1. Load_Profile then applies the new number.
        /// </summary>
        private void Camera_LeftClick()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    byte count = 2;
                    if (MyMenu.Profile3)
                        count = 3;
                    if (AktProfil < count)
                        AktProfil++;
                    else
                    {
                        AktProfil = 1;
                    }
                    MyMenu.Load_Profile(AktProfil);
                    break;
            }
        }

        private void BT_Camera_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Camera_MouseRightButtonDown");
            if (Opacity_Null)
                Opacity_Null = false;
            else
            {
                if (MyMenu.OneTwo_Prim_Funktion)
                    Camera_RightClick();
                else
                    Camera_LeftClick();
                if (MyMenu.TabletModus)
                    ControlGrid_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// Switches to the other camera. If that camera has autofocus off, the two-step focus burst
        /// is scheduled; otherwise only the icon is set to on.
        /// </summary>
        private void Camera_RightClick()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    MyMenu.ChangeCam();
                    if (!MyMenu.isAutoFocus())
                    {
                        InitAutofocus = true;
                        AutoFocus_Init_Timer.Start();
                    }
                    else
                    {
                        ImageSourceConverter c = new ImageSourceConverter();
                        ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_on.png");
                        Image image = new Image();
                        image.Stretch = Stretch.Fill;
                        image.Source = Bild;
                        BT_AutoFocus.Content = image;
                    }
                    Value_Change = true;
                    break;

                case OSDMenu.e_Menu_Pos.Screen:
                    break;

                case OSDMenu.e_Menu_Pos.Image70:
                    break;

                case OSDMenu.e_Menu_Pos.Video50:
                    break;
            }
        }

        /// <summary>
        /// BT_Menu steps through the OSD menu: the left button calls next(false), the right button
        /// next(true), both under the Opacity_Null wake-up rule.
        /// </summary>
        private void BT_Menu_Click(object sender, RoutedEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Menu_Click");
            if (Opacity_Null)
                Opacity_Null = false;
            else
                Menu_LeftClick();
        }

        /// <summary>
        /// Menu stepping is blocked while the expert panel is open.
        /// </summary>
        private void Menu_LeftClick()
        {
            if (MyExpertControl.Visibility != Visibility.Visible)
                MyMenu.next(false);
        }

        private void Menu_RightClick()
        {
            if (MyExpertControl.Visibility != Visibility.Visible)
                MyMenu.next(true);
        }

        private void BT_Menu_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LogAllInput)
                WriteLogLine("BT_Menu_Click");
            if (Opacity_Null)
                Opacity_Null = false;
            else
                Menu_RightClick();
        }

        /// <summary>
        /// Shows the grid at full opacity and size; every size is a multiple of MyMenu.Size, so
        /// with Size 10 the grid is 300 by 286 and the square buttons 110. Opacity_Null is cleared
        /// only for real mouse input; touch-promoted events carry a stylus device and keep it, so
        /// the tablet wake-up tap is still swallowed.
        /// </summary>
        private void ControlGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            ControlGrid_Leave_Timer.Stop();
            ControlGrid.Opacity = 1.0;
            ControlGrid.Width = 30 * MyMenu.Size;
            ControlGrid.Height = 28.6 * MyMenu.Size;
            BT_AutoFocus.Width = 11 * MyMenu.Size;
            BT_AutoFocus.Height = 11 * MyMenu.Size;
            BT_Camera.Width = 7.4 * MyMenu.Size;
            BT_Camera.Height = 11 * MyMenu.Size;
            BT_Rotate.Width = 11 * MyMenu.Size;
            BT_Rotate.Height = 11 * MyMenu.Size;
            BT_Menu.Width = 30 * MyMenu.Size;
            BT_Menu.Height = 6 * MyMenu.Size;
            BT_Minus.Width = 11 * MyMenu.Size;
            BT_Minus.Height = 11 * MyMenu.Size;
            BT_Modus.Width = 7.4 * MyMenu.Size;
            BT_Modus.Height = 11 * MyMenu.Size;
            BT_Plus.Width = 11 * MyMenu.Size;
            BT_Plus.Height = 11 * MyMenu.Size;
            if (e.StylusDevice == null)
                Opacity_Null = false;
        }

        /// <summary>
        /// Leaving restarts the five-second fade delay.
        /// </summary>
        private void ControlGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            ControlGrid_Leave_Timer.Stop();
            ControlGrid_Leave_Timer.Start();
        }

        /// <summary>
        /// Fades the grid unless the compact split-screen window is shown, sets Opacity_Null under
        /// the same tablet rule as the click handler, and saves the current profile on every run.
        /// </summary>
        private void ControlGrid_Leave_Timer_Tick(Object sender, EventArgs e)
        {
            ControlGrid_Leave_Timer.Stop();
            if (!isZoomTextSplittScreen)
            {
                ControlGrid.Opacity = MyMenu.Opacity;
                if (MyMenu.Opacity <= .45 && MyMenu.TabletModus)
                    Opacity_Null = true;
            }
            SaveProfil(AktProfil);
        }

        /// <summary>
        /// Used during shutdown: hides the expert panel and saves the profile.
        /// </summary>
        private void Close_ExpertControl()
        {
            MyExpertControl.Visibility = Visibility.Hidden;
            BT_ExpertControl.Visibility = Visibility.Visible;
            BT_SaveImage.Visibility = Visibility.Visible;
            SaveProfil(AktProfil);
        }

        /// <summary>
        /// The expert panel replaces all floating grids while open, and it opens only when the
        /// Grabber reports the overlay not in use.
        /// </summary>
        private void BT_ExpertControl_Click(object sender, RoutedEventArgs e)
        {

            if (Opacity_Null_Expert)
                Opacity_Null_Expert = false;
            else
            {
                if (!Grabber.isOverlayInUse())
                {
                    ExpertControlGrid.Visibility = Visibility.Hidden;
                    ControlGrid.Visibility = Visibility.Hidden;
                    PictureModeGrid.Visibility = Visibility.Hidden;
                    BT_Close.Visibility = Visibility.Hidden;
                    MyExpertControl.Visibility = Visibility.Visible;
                    MyMenu.CloseMenu();
                }
            }
        }

        /// <summary>
        /// Reachable from the expert panel, which gets this window through setMainWindow. Saves the
        /// profile, restores every grid size from MyMenu.Size and shows the grids again.
        /// ExpertControlGrid is one button (11.4 units) wider, 34.2 instead of 22.8, when
        /// OfficeHD_available adds BT_OfficeHD. ControlGrid stays hidden for cctv_usb3, and
        /// BT_Close is shown only in a split screen.
        /// </summary>
        public void CloseExpertControl()
        {
            SaveProfil(AktProfil);
            ControlGrid.Width = 30 * MyMenu.Size;
            ControlGrid.Height = 28.6 * MyMenu.Size;
            BT_AutoFocus.Width = 11 * MyMenu.Size;
            BT_AutoFocus.Height = 11 * MyMenu.Size;
            BT_Camera.Width = 7.4 * MyMenu.Size;
            BT_Camera.Height = 11 * MyMenu.Size;
            BT_Rotate.Width = 11 * MyMenu.Size;
            BT_Rotate.Height = 11 * MyMenu.Size;
            BT_Menu.Width = 30 * MyMenu.Size;
            BT_Menu.Height = 6 * MyMenu.Size;
            BT_Minus.Width = 11 * MyMenu.Size;
            BT_Minus.Height = 11 * MyMenu.Size;
            BT_Modus.Width = 7.4 * MyMenu.Size;
            BT_Modus.Height = 11 * MyMenu.Size;
            BT_Plus.Width = 11 * MyMenu.Size;
            BT_Plus.Height = 11 * MyMenu.Size;

            if (OfficeHD_available)
                ExpertControlGrid.Width = 34.2 * MyMenu.Size;
            else
                ExpertControlGrid.Width = 22.8 * MyMenu.Size;
            ExpertControlGrid.Height = 10.6 * MyMenu.Size;
            BT_ExpertControl.Width = 11.4 * MyMenu.Size;
            BT_ExpertControl.Height = 10.6 * MyMenu.Size;
            BT_SaveImage.Width = 11.4 * MyMenu.Size;
            BT_SaveImage.Height = 10.6 * MyMenu.Size;
            BT_OfficeHD.Width = 11.4 * MyMenu.Size;
            BT_OfficeHD.Height = 10.6 * MyMenu.Size;
            PictureModeGrid.Width = 22.8 * MyMenu.Size;
            PictureModeGrid.Height = 10.6 * MyMenu.Size;
            BT_SplitScreen.Width = 11.4 * MyMenu.Size;
            BT_SplitScreen.Height = 10.6 * MyMenu.Size;
            BT_KameraTeilung.Width = 11.4 * MyMenu.Size;
            BT_KameraTeilung.Height = 10.6 * MyMenu.Size;
            BT_Close.Height = 10.6 * MyMenu.Size;
            BT_Close.Width = 11.4 * MyMenu.Size;
            ExpertControlGrid.Visibility = Visibility.Visible;
            if (Grabber.getControlType() == eDeviceType.cctv_usb3)
                ControlGrid.Visibility = Visibility.Hidden;
            else
                ControlGrid.Visibility = Visibility.Visible;
            PictureModeGrid.Visibility = Visibility.Visible;
            if (SplitScreen_Position != e_Splitscreen_Position.Ss_Off)
                BT_Close.Visibility = Visibility.Visible;
            else
                BT_Close.Visibility = Visibility.Hidden;
            MyExpertControl.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The upper grid buttons follow the Opacity_Null_Expert rule and, in tablet mode, start
        /// the one-second fade timer after acting.
        /// </summary>
        private void BT_SaveImage_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
                Opacity_Null_Expert = false;
            else
            {
                SaveImage_Click();
                if (MyMenu.TabletModus)
                    ExpertControl_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// The file name is the save folder plus a prefix and a time stamp down to seconds, with no
        /// extension added here; two saves within one second get the same name.
        /// </summary>
        private void SaveImage_Click()
        {
            switch (MyMenu.getMenuPos())
            {
                case OSDMenu.e_Menu_Pos.Main:
                    String Filename = MyMenu.Save_Image_Folder + "\\Vision7_" + DateTime.Now.ToString("d_MMM_yyyy_HH_mm_ss");
                    Grabber.SaveImage(Filename);
                    MyMenu.ShowText_OSD(this.Resources["Main_OSD_Imagesaved"].ToString());
                    break;
            }
        }

        /// <summary>
        /// A right click opens the save folder in the shell; any failure, such as a missing folder,
        /// is ignored.
        /// </summary>
        private void BT_SaveImage_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start(MyMenu.Save_Image_Folder);
            }
            catch (SystemException)
            {

            }
        }

        /// <summary>
        /// Hands the current picture to the helper, emptying the Export folder first. With the peer
        /// active the image is saved there as picture, the button stays disabled until the peer
        /// answers OCR done, and the peer's window is brought forward. Otherwise the helper program
        /// is started and the pending flag makes its on message trigger the save.
        /// </summary>
        private void BT_OfficeHD_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
                Opacity_Null_Expert = false;
            else
            {
                switch (MyMenu.getMenuPos())
                {
                    case OSDMenu.e_Menu_Pos.Main:
                        String Directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Export\\";
                        CleanVerz(Directory);
                        if (OfficeHD_on)
                        {
                            String Filename = Directory + "picture";
                            OfficeHD_SaveImageForOCR = true;
                            OfficeHD_SaveImage = false;                            
                            Grabber.SaveImage(Filename);
                            WriteLine("OfficeHD_BT_Click Saveimage");
                            BT_OfficeHD.IsEnabled = false;
                            IntPtr hWnd = FindWindow(null, "Tellevio Cooperator");
                            SetForegroundWindow(hWnd);
                        }
                        else
                        {
                            OfficeHD_SaveImageForOCR = true;
                            Process.Start(OfficeHD_file);
                        }
                        if (MyMenu.TabletModus)
                            ExpertControl_Leave_Timer.Start();
                        break;
                }
            }
        }

        /// <summary>
        /// Deletes every file in the folder; each failed delete is logged and the rest go on. A
        /// missing folder throws from GetFiles; CheckForOfficeHD creates Export when the helper is
        /// found, and the button is shown only then.
        /// </summary>
        private void CleanVerz(String Directory)
        {
            String[] files = System.IO.Directory.GetFiles(Directory);
            if (files.Length == 0)
                return;
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    File.Delete(files[i]);
                }
                catch (Exception ex)
                {
                    WriteLogLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Reads the shared XML file in Documents, copying the template beside the executable on
        /// first run. An OfficeHD element naming an existing file enables the helper and creates
        /// the Export folder. A Vision6 element that differs from this executable's path makes the
        /// method rewrite every such element after the reader is closed.
        /// </summary>
        private void CheckForOfficeHD()
        {
            bool write = false;
            String userpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Tellevio.xml";
            if (!File.Exists(userpath))
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "\\Tellevio.xml", userpath);
            XmlReader reader = null;
            try
            {
                reader = XmlReader.Create(userpath);
                while (reader.Read())
                {
                    // ReadElementContentAsString moves the reader past the element, so the next
                    // Read continues after it.
                    if (reader.Name == "Vision6")
                    {
                        String value = reader.ReadElementContentAsString();
                        if (value != AppDomain.CurrentDomain.BaseDirectory + "Vision7.exe")
                            write = true;
                    }
                    if (reader.Name == "OfficeHD")
                    {
                        String value = reader.ReadElementContentAsString();
                        if (File.Exists(value))
                        {
                            OfficeHD_available = true;
                            OfficeHD_file = value;
                            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Export"))
                                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Export");
                        }
                        else
                            OfficeHD_available = false;
                    }
                }
            }
            catch (SystemException ex)
            {
                WriteLogLine(ex.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            if (write)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver the load does not fetch external resources such as a DTD.
                doc.XmlResolver = null;
                try
                {
                    doc.Load(userpath);
                    foreach (XmlNode node in doc.GetElementsByTagName("Vision6"))
                    {
                        node.InnerText = AppDomain.CurrentDomain.BaseDirectory + "Vision7.exe";
                    }
                    doc.Save(userpath);
                }
                catch (SystemException ex)
                {
                    WriteLogLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Fades the upper grids and BT_Close one second after leaving, with the same tablet rule
        /// as ControlGrid; unlike the ControlGrid tick it does not save the profile.
        /// </summary>
        private void ExpertControl_Leave_Timer_Tick(Object sender, EventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            if (!isZoomTextSplittScreen)
            {
                ExpertControlGrid.Opacity = MyMenu.Opacity;
                PictureModeGrid.Opacity = MyMenu.Opacity;
                BT_Close.Opacity = MyMenu.Opacity;
                if (MyMenu.Opacity <= .45 && MyMenu.TabletModus)
                    Opacity_Null_Expert = true;
            }
        }

        /// <summary>
        /// OfficeHD_available widens the grid by one button for BT_OfficeHD.
        /// </summary>
        private void ExpertControlGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            ExpertControlGrid.Opacity = 1.0;
            if (OfficeHD_available)
                ExpertControlGrid.Width = 34.2 * MyMenu.Size;
            else
                ExpertControlGrid.Width = 22.8 * MyMenu.Size;
            ExpertControlGrid.Height = 10.6 * MyMenu.Size;
            BT_ExpertControl.Width = 11.4 * MyMenu.Size;
            BT_ExpertControl.Height = 10.6 * MyMenu.Size;
            BT_SaveImage.Width = 11.4 * MyMenu.Size;
            BT_SaveImage.Height = 10.6 * MyMenu.Size;
            BT_OfficeHD.Width = 11.4 * MyMenu.Size;
            BT_OfficeHD.Height = 10.6 * MyMenu.Size;
            if (e.StylusDevice == null)
                Opacity_Null_Expert = false;
        }

        private void ExpertControlGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            ExpertControl_Leave_Timer.Start();
        }

        /// <summary>
        /// Hashes the text's bytes in the system ANSI code page (Encoding.Default) with MD5 and
        /// returns 32 lowercase hex digits, two per byte.
        /// </summary>
        public static string getMd5Hash(string input)
        {
            var md5Hasher = new MD5CryptoServiceProvider();
            md5Hasher.Initialize();
            var data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));
            var sBuilder = new StringBuilder();
            for (var i = 0; i < data.Length; i++)
                sBuilder.Append(data[i].ToString("x2"));
            return sBuilder.ToString();
        }

        /// <summary>
        /// Derives a 16-character key from the system volume's serial number, the current time down
        /// to minutes and a fixed text; InitVision7Window passes the result to the Grabber
        /// constructor. Because minutes are part of it, the key changes every minute.
        /// </summary>
        private string createLizence()
        {
            String lizence;
            uint serialnummer, MaximumComponentLength, FileSystemFlags;
            StringBuilder VolumeLabel = new StringBuilder(256);
            StringBuilder FileSystemName = new StringBuilder(256);

            GetVolumeInformation("C:\\", VolumeLabel, (UInt32)VolumeLabel.Capacity - 1, out serialnummer, out MaximumComponentLength, out FileSystemFlags, FileSystemName, (UInt32)FileSystemName.Capacity - 1);
            // Shifting right by three divides by 8 and drops the remainder: 12345678 becomes
            // 1543209, seven digits.
            serialnummer >>= 3;
            lizence = serialnummer.ToString();

            String dayMonthYear = DateTime.Now.ToString("dd_MMM_yyyy_HH_mm");
            String extra = "LICENSE_SALT_PLACEHOLDER_32CHARS";

            //normal
            String key = "";
            // The loops run over the shorter of the serial digits and the time stamp. The first
            // interleaves serial digit i, stamp character i+1 and fixed-text character i+2; the
            // second walks all three from their ends. With seven digits each builds 21 characters
            // before hashing.
            int length = lizence.Length;
            if (length > dayMonthYear.Length)
                length = dayMonthYear.Length;
            for (int i = 0; i < length; i++)
            {
                key += lizence[i].ToString();
                key += dayMonthYear[i + 1].ToString();
                key += extra[i + 2].ToString();
            }
            key = getMd5Hash(key);

            //spiegelverkehrt
            String key1 = "";
            for (int i = 1; i <= length; i++)
            {
                key1 += lizence[lizence.Length - i].ToString();
                key1 += dayMonthYear[dayMonthYear.Length - (i + 1)].ToString();
                key1 += extra[extra.Length - (i + 2)].ToString();
            }
            key1 = getMd5Hash(key1);

            //gemischt
            String key2 = "";
            // Both hashes have 32 characters, so this loop reads the first 32 characters of extra,
            // which must be at least that long; taking every second character of the final hash
            // leaves 16.
            for (int i = 0; i < key.Length; i++)
            {
                key2 += key[i].ToString();
                key2 += key1[i].ToString();
                key2 += extra[i].ToString();
            }
            key2 = getMd5Hash(key2);
            String key3 = "";
            for (int i = 0; i < key2.Length; i += 2)
            {
                key3 += key2[i];
            }
            return key3;
        }

        /// <summary>
        /// Same serial shift as createLizence; the MD5 of its decimal text, upper-cased, gives its
        /// first 8 hex digits as the key.
        /// </summary>
        private string getHardwareKey()
        {
            uint serialnummer, MaximumComponentLength, FileSystemFlags;
            StringBuilder VolumeLabel = new StringBuilder(256);
            StringBuilder FileSystemName = new StringBuilder(256);

            GetVolumeInformation("C:\\", VolumeLabel, (UInt32)VolumeLabel.Capacity - 1, out serialnummer, out MaximumComponentLength, out FileSystemFlags, FileSystemName, (UInt32)FileSystemName.Capacity - 1);
            serialnummer >>= 3;
            String key = getMd5Hash(serialnummer.ToString());
            key = key.ToUpper();
            return key.Substring(0, 8);
        }

        /// <summary>
        /// On suspend the window closes. A Low charge status starts the one-minute battery check,
        /// and mains power stops it. The checks after Close still run in this call.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            WriteLogLine("PowerModeChanged");
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                // System is going to Standby:
                WriteLogLine("System is going to Standby so Shuttdown Vison7");
                Close();

            }
            switch (System.Windows.Forms.SystemInformation.PowerStatus.BatteryChargeStatus)
            {
                case System.Windows.Forms.BatteryChargeStatus.Low:
                    WriteLogLine("BatteryChargeStatus.Low");
                    BatteryCharge_Timer.Stop();
                    BatteryCharge_Timer.Start();
                    break;
            }
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus ==
                                 System.Windows.Forms.PowerLineStatus.Online)
            {
                WriteLogLine("Netzteil eingesteckt");
                BatteryCharge_Timer.Stop();
            }
        }

        /// <summary>
        /// BatteryLifePercent is a fraction, so 0.069 becomes 6 after truncation; at 7 or below the
        /// window closes and a warning is shown. On mains power the timer stops.
        /// </summary>
        private void BatteryCharge_Tick(object sender, EventArgs e)
        {
            WriteLogLine("BatteryCharge_Tick");
            if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus ==
                System.Windows.Forms.PowerLineStatus.Offline)
            {
                int BatteryPercent = (int)(System.Windows.Forms.SystemInformation.PowerStatus.BatteryLifePercent * 100);
                WriteLogLine(BatteryPercent.ToString("BatteryLifePercent: ##0 '%'"));
                if (BatteryPercent <= 7)
                {
                    WriteLogLine("BatteryLifePercent < 7% Vision 7 will Close now");
                    Close();
                    MessageBox.Show(this.Resources["Main_Note_Batterycritical"].ToString(), "Vision7", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else
            {
                WriteLogLine("Netzteil eingesteckt");
                BatteryCharge_Timer.Stop();
            }
        }

        /// <summary>
        /// Infers the taskbar edge from the primary work area: a positive left or top offset means
        /// left or top; a work area starting at 0 but narrower than the screen means right;
        /// everything else, including no visible taskbar, counts as bottom.
        /// </summary>
        private TaskBarLocation GetTaskBarLocation()
        {
            if (SystemParameters.WorkArea.Left > 0) // That means the screen space 'begins' left of 0 so therefore, taskbar must be placed at left.
            {
                return TaskBarLocation.LEFT;
            }
            else if (SystemParameters.WorkArea.Top > 0) // same for top.
            {
                return TaskBarLocation.TOP;
            }
            else if (SystemParameters.WorkArea.Left == 0) //if the taskbar is right, the width must be  - size..
            {
                if (SystemParameters.WorkArea.Width < SystemParameters.PrimaryScreenWidth)
                {//right
                    return TaskBarLocation.RIGHT;
                }
            }//bottom
            return TaskBarLocation.BOTTOM;
        }

        // Get the actual size of the taskbar
        private double getTaskBarSize(TaskBarLocation tbl)
        {
            // The size is the gap between screen and work area along the relevant axis; a
            // 1080-pixel screen with a 1040-pixel work area gives 40.
            switch (tbl)
            {
                case TaskBarLocation.TOP:
                case TaskBarLocation.BOTTOM:
                    return Math.Abs(SystemParameters.PrimaryScreenHeight - SystemParameters.WorkArea.Height);
                case TaskBarLocation.LEFT:
                case TaskBarLocation.RIGHT:
                    return Math.Abs(SystemParameters.PrimaryScreenWidth - SystemParameters.WorkArea.Width);
                default:
                    return 0;
            }
        }
        #endregion
        #region Expert Funktionen
        private void BT_SplitScreen_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
                Opacity_Null_Expert = false;
            else
                SplitScreen_Click();
        }

        /// <summary>
        /// Cycles Off, Full, Top, Bottom, Left, Right, SecFull and back to Off; ShowSplitScreen may
        /// replace a step with another position.
        /// </summary>
        private void SplitScreen_Click()
        {
            switch (SplitScreen_Position)
            {
                case e_Splitscreen_Position.Ss_Off:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Full);
                    break;

                case e_Splitscreen_Position.Ss_Full:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Top);
                    break;

                case e_Splitscreen_Position.Ss_Top:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Bottom);
                    break;

                case e_Splitscreen_Position.Ss_Bottom:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Left);
                    break;

                case e_Splitscreen_Position.Ss_Left:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Right);
                    break;

                case e_Splitscreen_Position.Ss_Right:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_SecFull);
                    break;

                case e_Splitscreen_Position.Ss_SecFull:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                    break;
            }
        }

        /// <summary>
        /// Switches between the normal window and split layouts. The request is first adjusted to
        /// what the hardware allows. With an overlay the Grabber draws the picture into a screen
        /// region and the window shrinks to a compact control window; without one the window itself
        /// is docked to half or all of a screen. Value_Change at the end gets the position saved.
        /// </summary>
        private void ShowSplitScreen(e_Splitscreen_Position p_Pos)
        {
            if (Grabber.isOverlayavailable())
            {
                // With ToB_TM_An on, full screen needs multi-monitor overlay support and a second
                // screen; otherwise Full becomes Top.
                if (MyExpertControl.ToB_TM_An.IsChecked.Value && p_Pos == e_Splitscreen_Position.Ss_Full)
                {
                    if (!Grabber.IsMultiMonitorOverlaySupported() || System.Windows.Forms.Screen.AllScreens.Length <= 1)
                        p_Pos = e_Splitscreen_Position.Ss_Top;
                }
            }
            // Second-screen full view needs a second screen, and a Live_Capture overlay without
            // isWindwos8_1 allows neither full view; such requests become Off.
            if (p_Pos == e_Splitscreen_Position.Ss_SecFull && System.Windows.Forms.Screen.AllScreens.Length <= 1)
                p_Pos = e_Splitscreen_Position.Ss_Off;
            if (Grabber.OverlayType() == eOverlayType.Live_Capture & !isWindwos8_1)
            {
                if (p_Pos == e_Splitscreen_Position.Ss_Full || p_Pos == e_Splitscreen_Position.Ss_SecFull)
                    p_Pos = e_Splitscreen_Position.Ss_Off;
            }

            // Requesting the current position does nothing, not even a save; callers that need the
            // layout rebuilt switch to Off first.
            if (SplitScreen_Position == p_Pos) return;
            // Leaving Off captures the normal geometry for the later restore and for SaveProfil. A
            // minimized state is stored as Normal so the return to Off does not leave the window
            // minimized.
            if (SplitScreen_Position == e_Splitscreen_Position.Ss_Off)
            {
                ChangeWindowForZoomText(false);
                OldWindowPos.X = Left;
                OldWindowPos.Y = Top;
                OldWindowSize.Width = Width;
                OldWindowSize.Height = Height;
                OldWindowState = WindowState;
                if (OldWindowState == WindowState.Minimized)
                    OldWindowState = WindowState.Normal;
                WindowState = WindowState.Normal;
            }
            // Every switch starts from a normal bordered window on the primary screen with no
            // docking and no grid margins; the cases below change only what they need.
            SplitScreen_Position = p_Pos;
            WindowStyle = WindowStyle.SingleBorderWindow;
            ResizeMode = ResizeMode.CanResize;
            Topmost = false;
            System.Windows.Forms.Screen myScreen = System.Windows.Forms.Screen.PrimaryScreen;
            shlAppBar.DockingScreen = myScreen;
            shlAppBar.DockingEdge = DockingEdges.None;
            ControlGrid.Margin = new Thickness(0);
            PictureModeGrid.Margin = new Thickness(0);
            // Only the four half-screen positions close the expert panel; Off and both full views
            // leave it as it is.
            if (SplitScreen_Position != e_Splitscreen_Position.Ss_Off &&
                SplitScreen_Position != e_Splitscreen_Position.Ss_Full &&
                SplitScreen_Position != e_Splitscreen_Position.Ss_SecFull)
            {
                CloseExpertControl();
            }
            BT_ExpertControl.Visibility = Visibility.Visible;
            // Overlay path: ChangeWindowForZoomText(true) makes the compact control window and the
            // Grabber overlay covers the chosen region in screen pixels. For a 1920x1080 screen,
            // Ss_Top passes 0, 0, 540, 1920 and sets the overlay size to 1920x540; halves use
            // integer division, so an odd height of 1081 still gives 540.
            if (Grabber.isOverlayavailable()) //Win 7,8,8,1, 10 normal
            {
                if (SplitScreen_Position != e_Splitscreen_Position.Ss_Off)
                    BT_ExpertControl.Visibility = Visibility.Hidden;
                int screenwidht, screenheight;
                screenwidht = Grabber.getScreenWidth();
                screenheight = Grabber.getScreenHeight();

                switch (SplitScreen_Position)
                {
                    case e_Splitscreen_Position.Ss_Top:
                        Grabber.setOverlayPosition(0, 0, Convert.ToInt32(screenheight / 2), Convert.ToInt32(screenwidht), 1);
                        WriteLogLine("SS_Top Top:0 Left:0 Height:" + Convert.ToInt32(screenheight / 2).ToString() + " Width:" + Convert.ToInt32(screenwidht).ToString());
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(Convert.ToInt32(screenwidht), Convert.ToInt32(screenheight / 2));
                        break;

                    case e_Splitscreen_Position.Ss_Bottom:
                        Grabber.setOverlayPosition(0, Convert.ToInt32(screenheight / 2), Convert.ToInt32(screenheight), Convert.ToInt32(screenwidht), 1);
                        WriteLogLine("SS_Top Left:0 Top:" + Convert.ToInt32(screenheight / 2).ToString() + "Height:" + Convert.ToInt32(screenheight / 2).ToString() + " Width:" + Convert.ToInt32(screenwidht).ToString());
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(Convert.ToInt32(screenwidht), Convert.ToInt32(screenheight / 2));
                        break;

                    case e_Splitscreen_Position.Ss_Left:
                        Grabber.setOverlayPosition(0, 0, Convert.ToInt32(screenheight), Convert.ToInt32(screenwidht / 2), 1);
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(Convert.ToInt32(screenwidht / 2), Convert.ToInt32(screenheight));
                        break;

                    case e_Splitscreen_Position.Ss_Right:
                        Grabber.setOverlayPosition(Convert.ToInt32(screenwidht / 2), 0, Convert.ToInt32(screenheight), Convert.ToInt32(screenwidht), 1);
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(Convert.ToInt32(screenwidht / 2), Convert.ToInt32(screenheight));
                        break;

                    case e_Splitscreen_Position.Ss_Full:
                        Grabber.setOverlayPosition(0, 0, Convert.ToInt32(screenheight), Convert.ToInt32(screenwidht), 1);
                        ChangeWindowForZoomText(true);
                        Grabber.setOverlaySize(Convert.ToInt32(screenwidht), Convert.ToInt32(screenheight));
                        break;

                    case e_Splitscreen_Position.Ss_SecFull:
                        // With multi-monitor overlay support the overlay takes the bounds of the
                        // first non-primary screen, passing 2 as the last argument where the
                        // primary cases pass 1. Otherwise the overlay is turned off and the window
                        // itself covers that screen, docked there.
                        if (Grabber.IsMultiMonitorOverlaySupported())
                        {
                            int top = 0, left = 0, width = 0, height = 0;
                            foreach (System.Windows.Forms.Screen item in System.Windows.Forms.Screen.AllScreens)
                            {
                                if (!item.Primary)
                                {
                                    top = item.Bounds.Top;
                                    left = item.Bounds.Left;
                                    height = item.Bounds.Height;
                                    width = item.Bounds.Width;
                                    break;
                                }
                            }
                            Grabber.setOverlayPosition(left, top, height, width, 2);
                            ChangeWindowForZoomText(true);
                            Grabber.setOverlaySize(width, height);
                        }
                        else // I have live capture
                        {
                            ChangeWindowForZoomText(false);
                            Grabber.setOverlayPosition(0, 0, 0, 0, 1);
                            Grabber.EnableOverlay(false);
                            foreach (System.Windows.Forms.Screen item in System.Windows.Forms.Screen.AllScreens)
                            {
                                if (!item.Primary)
                                {
                                    shlAppBar.DockingScreen = item;
                                    shlAppBar.DockingEdge = DockingEdges.Bottom;
                                    Top = item.Bounds.Top;
                                    Left = item.Bounds.Left;
                                    Height = item.Bounds.Height;
                                    Width = item.Bounds.Width;
                                    break;
                                }
                            }
                            Grabber.setOverlaySize(Convert.ToInt32(screenwidht), Convert.ToInt32(screenheight));
                        }
                        break;

                    // Back to normal: the overlay is disabled and the geometry captured when
                    // leaving Off is restored.
                    case e_Splitscreen_Position.Ss_Off:
                        ChangeWindowForZoomText(false);
                        Grabber.setOverlayPosition(0, 0, 0, 0, 1);
                        Grabber.EnableOverlay(false);
                        Left = OldWindowPos.X;
                        Top = OldWindowPos.Y;
                        Width = OldWindowSize.Width;
                        Height = OldWindowSize.Height;
                        WindowState = OldWindowState;
                        Grabber.setOverlaySize(Convert.ToInt32(screenwidht), Convert.ToInt32(screenheight));
                        break;
                }

                // Assigning PiP_Size and KameraTeilung to themselves runs their setters again once
                // the overlay is enabled.
                if (SplitScreen_Position != e_Splitscreen_Position.Ss_Off)
                {
                    Grabber.EnableOverlay(true);
                    MyMenu.PiP_Size = MyMenu.PiP_Size;
                    MyMenu.KameraTeilung = MyMenu.KameraTeilung;
                }
            }
            else //Win 8 = non Aero/DWM and >= Win 10 use Live capture for new windows
            {
                // Window path: the window itself is moved and docked through shlAppBar, and the
                // Grabber is only told the region size.
                if (SplitScreen_Position == e_Splitscreen_Position.Ss_Off)
                    BT_Close.Visibility = Visibility.Collapsed;
                else
                    BT_Close.Visibility = Visibility.Visible;
                // Halves of the primary screen in device-independent units, rounded by
                // Convert.ToInt32, which rounds halves to even.
                int halfscreenheight = Convert.ToInt32(SystemParameters.PrimaryScreenHeight / 2);
                int halfscreenwidht = Convert.ToInt32(SystemParameters.PrimaryScreenWidth / 2);
                double deltaheight = 0;

                switch (SplitScreen_Position)
                {
                    case e_Splitscreen_Position.Ss_Off:
                        Left = OldWindowPos.X;
                        Top = OldWindowPos.Y;
                        Width = OldWindowSize.Width;
                        Height = OldWindowSize.Height;
                        WindowState = OldWindowState;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                        break;

                    // The top half starts below a top taskbar. If the window could not take the
                    // requested height, the difference to ActualHeight becomes a bottom margin on
                    // both bottom grids, lifting them by that amount; a 540 request rendered at
                    // 500 gives a margin of 40.
                    case e_Splitscreen_Position.Ss_Top:
                        if (GetTaskBarLocation() == TaskBarLocation.TOP)
                            Top = getTaskBarSize(TaskBarLocation.TOP);
                        else
                            Top = 0;
                        Height = halfscreenheight;
                        Left = 0;
                        shlAppBar.DockingEdge = DockingEdges.Bottom;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight / 2));
                        deltaheight = Math.Abs(Height - ActualHeight);
                        if (deltaheight != 0)
                        {
                            ControlGrid.Margin = new Thickness(0, 0, 0, deltaheight);
                            PictureModeGrid.Margin = new Thickness(0, 0, 0, deltaheight);
                        }
                        break;

                    // The bottom half ends above a bottom taskbar: on a 1080 screen with a
                    // 40-pixel bar the window starts at 540 and is 500 high.
                    case e_Splitscreen_Position.Ss_Bottom:
                        if (GetTaskBarLocation() == TaskBarLocation.BOTTOM)
                            Height = halfscreenheight - getTaskBarSize(TaskBarLocation.BOTTOM);
                        else
                            Height = halfscreenheight;
                        Left = 0;
                        Top = SystemParameters.PrimaryScreenHeight - halfscreenheight;
                        shlAppBar.DockingEdge = DockingEdges.Top;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight / 2));
                        deltaheight = Math.Abs(Height - ActualHeight);

                        if (deltaheight != 0)
                        {
                            ControlGrid.Margin = new Thickness(0, 0, 0, deltaheight);
                            PictureModeGrid.Margin = new Thickness(0, 0, 0, deltaheight);
                        }
                        break;

                    // The left half starts right of a left taskbar; the right half mirrors this
                    // against a right taskbar.
                    case e_Splitscreen_Position.Ss_Left:
                        Width = halfscreenwidht;
                        if (GetTaskBarLocation() == TaskBarLocation.LEFT)
                            Left = getTaskBarSize(TaskBarLocation.LEFT);
                        else
                            Left = 0;
                        Top = 0;
                        shlAppBar.DockingEdge = DockingEdges.Right;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth / 2), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                        break;

                    case e_Splitscreen_Position.Ss_Right:
                        if (GetTaskBarLocation() == TaskBarLocation.RIGHT)
                            Width = halfscreenwidht - getTaskBarSize(TaskBarLocation.RIGHT);
                        else
                            Width = halfscreenwidht;
                        Top = 0;
                        Left = SystemParameters.PrimaryScreenWidth - halfscreenwidht;
                        shlAppBar.DockingEdge = DockingEdges.Left;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth / 2), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                        break;

                    // Full view is a borderless, non-resizable topmost window over the whole
                    // primary screen.
                    case e_Splitscreen_Position.Ss_Full:
                        WindowStyle = WindowStyle.None;
                        ResizeMode = ResizeMode.NoResize;
                        Top = 0;
                        Left = 0;
                        Topmost = true;
                        Height = SystemParameters.PrimaryScreenHeight;
                        Width = SystemParameters.PrimaryScreenWidth;
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                        break;

                    // The window docks to the first non-primary screen and takes its bounds; with
                    // only one screen the request was already turned into Off.
                    case e_Splitscreen_Position.Ss_SecFull:
                        foreach (System.Windows.Forms.Screen item in System.Windows.Forms.Screen.AllScreens)
                        {
                            if (!item.Primary)
                            {
                                shlAppBar.DockingScreen = item;
                                shlAppBar.DockingEdge = DockingEdges.Bottom;
                                Top = item.Bounds.Top;
                                Left = item.Bounds.Left;
                                Height = item.Bounds.Height;
                                Width = item.Bounds.Width;
                                break;
                            }
                        }
                        Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                        break;
                }
            }
            //Neuzeichnen der Anzeige
            Value_Change = true;
        }

        /// <summary>
        /// With on, shrinks the window to hold the scaled grids: width 44.8 units plus 10 and the
        /// frame borders, height 40 units plus 10, caption and borders, at least 500 by 450. With
        /// Size 10 the content width is 458, so 500 applies unless the borders add over 42. All
        /// grids are pinned at full opacity. With off, the OSD is centred again and both fade
        /// timers restart.
        /// </summary>
        private void ChangeWindowForZoomText(Boolean on)
        {
            if (on)
            {
                double tbBorders = 2 * SystemParameters.ResizeFrameHorizontalBorderHeight;//the top and bottom.
                double lrBorders = 2 * SystemParameters.ResizeFrameVerticalBorderWidth;//left and right
                double titleBar = SystemParameters.CaptionHeight;//the titlebar
                this.Width = 30 * MyMenu.Size + 10 + 7.4 * MyMenu.Size * 2 + lrBorders;
                this.Height = 30 * MyMenu.Size + 10 + 10 * MyMenu.Size + titleBar + tbBorders;
                if (Width < 500)
                    Width = 500;
                if (Height < 450)
                    Height = 450;
                OSDLabel.VerticalAlignment = VerticalAlignment.Top;
                PB_OSDValue.Margin = new Thickness(0, 60, 0, 0);
                PB_OSDValue.VerticalAlignment = VerticalAlignment.Top;
                ResizeMode = ResizeMode.CanMinimize;
                isZoomTextSplittScreen = true;
                ExpertControlGrid.Opacity = 1.0;
                PictureModeGrid.Opacity = 1.0;
                BT_Close.Opacity = 1.0;
                ControlGrid.Opacity = 1.0;
            }
            else
            {
                OSDLabel.VerticalAlignment = VerticalAlignment.Center;
                PB_OSDValue.VerticalAlignment = VerticalAlignment.Center;
                isZoomTextSplittScreen = false;
                ControlGrid_Leave_Timer.Stop();
                ControlGrid_Leave_Timer.Start();
                ExpertControl_Leave_Timer.Stop();
                ExpertControl_Leave_Timer.Start();
            }
        }

        /// <summary>
        /// Rebuilds the split menu each time it opens, hiding the positions ShowSplitScreen would
        /// redirect, then ticks the current one.
        /// </summary>
        private void BT_SplitScreen_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            CM_SS_Off.IsChecked = false;
            CM_SS_Top.IsChecked = false;
            CM_SS_Bottom.IsChecked = false;
            CM_SS_Left.IsChecked = false;
            CM_SS_Right.IsChecked = false;
            CM_SS_Full.IsChecked = false;
            CM_SS_SecFull.IsChecked = false;
            CM_SS_Off.Visibility = Visibility.Visible;
            CM_SS_Top.Visibility = Visibility.Visible;
            CM_SS_Bottom.Visibility = Visibility.Visible;
            CM_SS_Left.Visibility = Visibility.Visible;
            CM_SS_Right.Visibility = Visibility.Visible;
            CM_SS_Full.Visibility = Visibility.Visible;
            if (System.Windows.Forms.Screen.AllScreens.Length > 1)//>1 Screens
            {
                CM_SS_SecFull.Visibility = Visibility.Visible;
                // With a multi-monitor overlay on several screens only Off, Full and SecFull are
                // offered, and a half-screen layout still active is switched off as the menu
                // opens.
                if (Grabber.IsMultiMonitorOverlaySupported() && Grabber.OverlayType() == eOverlayType.Multi_Monitor)
                {
                    CM_SS_Off.Visibility = Visibility.Visible;
                    CM_SS_Top.Visibility = Visibility.Collapsed;
                    CM_SS_Bottom.Visibility = Visibility.Collapsed;
                    CM_SS_Left.Visibility = Visibility.Collapsed;
                    CM_SS_Right.Visibility = Visibility.Collapsed;
                    if (SplitScreen_Position == e_Splitscreen_Position.Ss_Top ||
                        SplitScreen_Position == e_Splitscreen_Position.Ss_Bottom ||
                        SplitScreen_Position == e_Splitscreen_Position.Ss_Right ||
                        SplitScreen_Position == e_Splitscreen_Position.Ss_Left)
                    {
                        WriteLine("BT_SplitScreen_ContextMenuOpening ss_Off");
                        ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                    }
                }
            }
            else
            {
                CM_SS_SecFull.Visibility = Visibility.Collapsed;
                // On a single screen Full is hidden under the same conditions that make
                // ShowSplitScreen reject it.
                if (Grabber.OverlayType() == eOverlayType.Live_Capture && !isWindwos8_1)
                {
                    CM_SS_Full.Visibility = Visibility.Collapsed;
                }
                else
                    if (Grabber.isOverlayavailable())
                    {
                        if (MyExpertControl.ToB_TM_An.IsChecked.Value)
                            CM_SS_Full.Visibility = Visibility.Collapsed;
                    }
            }
            switch (SplitScreen_Position)
            {
                case e_Splitscreen_Position.Ss_Off:
                    CM_SS_Off.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Top:
                    CM_SS_Top.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Bottom:
                    CM_SS_Bottom.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Left:
                    CM_SS_Left.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Right:
                    CM_SS_Right.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_Full:
                    CM_SS_Full.IsChecked = true;
                    break;

                case e_Splitscreen_Position.Ss_SecFull:
                    CM_SS_SecFull.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// The sender is matched by name against each menu item; each name leads to one
        /// ShowSplitScreen call.
        /// </summary>
        private void CM_SS_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender;

            if (item.Name == CM_SS_Off.Name)
                ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
            if (item.Name == CM_SS_Top.Name)
                ShowSplitScreen(e_Splitscreen_Position.Ss_Top);
            if (item.Name == CM_SS_Bottom.Name)
                ShowSplitScreen(e_Splitscreen_Position.Ss_Bottom);
            if (item.Name == CM_SS_Left.Name)
                ShowSplitScreen(e_Splitscreen_Position.Ss_Left);
            if (item.Name == CM_SS_Right.Name)
                ShowSplitScreen(e_Splitscreen_Position.Ss_Right);
            if (item.Name == CM_SS_Full.Name)
                ShowSplitScreen(e_Splitscreen_Position.Ss_Full);
            if (item.Name == CM_SS_SecFull.Name)
                ShowSplitScreen(e_Splitscreen_Position.Ss_SecFull);
        }

        /// <summary>
        /// Cycles the two-camera layout Vollbild, Horizontal, Vertical, PiP and back, under the
        /// Opacity_Null_Expert click rule.
        /// </summary>
        private void BT_KameraTeilung_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
                Opacity_Null_Expert = false;
            else
            {
                switch (MyMenu.KameraTeilung)
                {
                    case eKameraTeilung.Vollbild:
                        MyMenu.KameraTeilung = eKameraTeilung.Horizontal;
                        break;

                    case eKameraTeilung.Horizontal:
                        MyMenu.KameraTeilung = eKameraTeilung.Vertical;
                        break;

                    case eKameraTeilung.Vertical:
                        MyMenu.KameraTeilung = eKameraTeilung.PiP;
                        break;

                    case eKameraTeilung.PiP:
                        MyMenu.KameraTeilung = eKameraTeilung.Vollbild;
                        break;
                }
                Value_Change = true;
            }
        }

        /// <summary>
        /// Ticks only the entry for the current layout.
        /// </summary>
        private void BT_KameraTeilung_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            CM_KT_None.IsChecked = false;
            CM_KT_Horizontal.IsChecked = false;
            CM_KT_Vertical.IsChecked = false;
            CM_KT_PIP.IsChecked = false;

            switch (MyMenu.KameraTeilung)
            {
                case eKameraTeilung.Vollbild:
                    CM_KT_None.IsChecked = true;
                    break;

                case eKameraTeilung.Horizontal:
                    CM_KT_Horizontal.IsChecked = true;
                    break;

                case eKameraTeilung.Vertical:
                    CM_KT_Vertical.IsChecked = true;
                    break;

                case eKameraTeilung.PiP:
                    CM_KT_PIP.IsChecked = true;
                    break;
            }
        }

        private void CM_KT_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)sender;

            if (item.Name == CM_KT_None.Name)
                MyMenu.KameraTeilung = eKameraTeilung.Vollbild;
            if (item.Name == CM_KT_Horizontal.Name)
                MyMenu.KameraTeilung = eKameraTeilung.Horizontal;
            if (item.Name == CM_KT_Vertical.Name)
                MyMenu.KameraTeilung = eKameraTeilung.Vertical;
            if (item.Name == CM_KT_PIP.Name)
                MyMenu.KameraTeilung = eKameraTeilung.PiP;
            Value_Change = true;
        }

        private void PictureModeGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            PictureModeGrid.Opacity = 1.0;
            PictureModeGrid.Width = 22.8 * MyMenu.Size;
            PictureModeGrid.Height = 10.6 * MyMenu.Size;
            BT_SplitScreen.Width = 11.4 * MyMenu.Size;
            BT_SplitScreen.Height = 10.6 * MyMenu.Size;
            BT_KameraTeilung.Width = 11.4 * MyMenu.Size;
            BT_KameraTeilung.Height = 10.6 * MyMenu.Size;
            if (e.StylusDevice == null)
                Opacity_Null_Expert = false;
        }

        private void PictureModeGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            ExpertControl_Leave_Timer.Start();
        }
        #endregion
        #region Start-Stop Funktion
        /// <summary>
        /// Startup sequence, run from Window_Loaded. Each failed gate (.NET 4.5, operating system,
        /// Grabber licence) calls Close, shows a message and returns. On success it binds the
        /// window handle, prepares the UI, loads a profile, starts the fade timers, finds devices
        /// and starts capture, preferring a cctv_usb3 device.
        /// </summary>
        private void Start_Vision7()
        {
            if (!CheckdotNetVersion(new Version(4, 5)))//4,5.x
            {
                WriteLogLine(".net 4.5 must be installed to run this Software");
                Close();
                MessageBoxResult result = MessageBox.Show(this.Resources["Main_Note_Nodotnet45_l1"].ToString() + System.Environment.NewLine + this.Resources["Main_Note_Nodotnet45_l2"].ToString(), "Vision7", MessageBoxButton.YesNo, MessageBoxImage.Hand);
                if (result == MessageBoxResult.Yes)
                {
                    ProcessStartInfo procStartInfo = new ProcessStartInfo();
                    procStartInfo.Verb = "runas";
                    // The installer path is relative, so it resolves against the current working
                    // directory.
                    procStartInfo.FileName = @"Driver\dotNetFx45_Full_x86_x64.exe";
                    WriteLogLine("start dotNetFx45_Full_x86_x64.exe");
                    Process.Start(procStartInfo);
                }
                return;
            }
            // Switches are compared case-insensitively: \noos lets CheckOS accept major versions
            // above 10, and \noosall skips the OS check entirely.
            string[] args = Environment.GetCommandLineArgs();
            bool allowNewOS = false;
            bool allowNotsupportOS = true;
            foreach (string s in args)
            {
                if (String.Compare(s.ToLower(), "\\noos") == 0)
                {
                    allowNewOS = true;
                }
                if (String.Compare(s.ToLower(), "\\noosall") == 0)
                {
                    allowNotsupportOS = false;
                }
            }
            if (allowNotsupportOS && !CheckOS(allowNewOS))
            {
                Close();
                MessageBox.Show(this.Resources["Main_Note_OSnotsupported"].ToString(), "Vision7", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            if (!Grabber.CheckLicence())
            {
                WriteLogLine("Graber Licence failed");
                Close();
                MessageBox.Show(this.Resources["Main_Note_Grabberlizenz"].ToString(), "Vision7", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            InitGrabber();
            OSDLabel.Visibility = Visibility.Hidden;
            PB_OSDValue.Visibility = Visibility.Hidden;
            MyExpertControl.Visibility = Visibility.Hidden;
            MyExpertControl.TB_Hotkey.Visibility = Visibility.Hidden;
            BT_ExpertControl.Visibility = Visibility.Visible;
            BT_SaveImage.Visibility = Visibility.Visible;
            CheckForOfficeHD();
            if (OfficeHD_available)
            {
                BT_SaveImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                BT_OfficeHD.Visibility = Visibility.Visible;
            }
            // If profile 1 cannot be loaded, profile 0 is tried instead.
            if (!MyMenu.Load_Profile(1))
                MyMenu.Load_Profile(0);
            ControlGrid_Leave_Timer.Start();
            ExpertControl_Leave_Timer.Start();
            if (MyMenu.PowerManagement == true)
                PowerManagement.SetPowerMngr(true, this.Resources);
            // CheckDevices(true) also runs the serial adapter branch; any cctv_usb3 device in
            // Device1 takes precedence over cameras.
            CheckDevices(true);


            foreach (sDevice d in Device1)
                if (d.type == eDeviceType.cctv_usb3)
                {
                    Init_CCTV_USB3();
                    return;
                }
            Init_Cams();
        }

        /// <summary>
        /// Starts the first cctv_usb3 device in Device1 on slot 1, selecting the first subtype
        /// whose description contains the YUY2 1920x1080 50 format and keeping the default when
        /// none does. ControlGrid stays hidden for this device.
        /// </summary>
        private void Init_CCTV_USB3()
        {
            sDevice sCCTV = null;
            foreach (sDevice d in Device1)
                if (d.type == eDeviceType.cctv_usb3)
                {
                    sCCTV = d;
                    break;
                }
            Grabber.setDevice(1, sCCTV);

            List<String> subtypes = Grabber.getSubtypes(1);

            String videoformat = "YUY2 1920x1080 50";
            for (int i = 0; i < subtypes.Count; i++)
            {
                if (subtypes[i].Contains(videoformat) && videoformat != "")
                {
                    Grabber.setSubtype(1, i);
                    break;
                }
            }
            MyMenu.ControlDevice_Init();
            StartGrabber();

            ImageSourceConverter c = new ImageSourceConverter();
            ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_off.png");
            Image image = new Image();
            image.Stretch = Stretch.Fill;
            image.Source = Bild;
            BT_AutoFocus.Content = image;
            ControlGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Assigns up to two devices to slots 1 and 2 in Device1 order. A Kamera type pushes an
        /// earlier pick to Cam2: with a UVC device first and a Kamera second, the Kamera becomes
        /// Cam1 and the UVC device Cam2. A device found after both slots are filled is ignored; UVC
        /// types fill Cam1, then Cam2.
        /// </summary>
        private void Init_Cams()
        {
            sDevice Cam1 = null, Cam2 = null;

            foreach (sDevice d in Device1)
            {//Zwei USB-Kameras
                if (d.type == eDeviceType.Kamera || d.type == eDeviceType.Tellevio_Kamera)
                {
                    if (Cam1 == null)
                        Cam1 = d;
                    else
                        if (Cam2 == null)
                    {
                        Cam2 = Cam1;
                        Cam1 = d;
                    }
                }
                else
                    if (d.type == eDeviceType.Tellevio_USB3 || d.type == eDeviceType.UVC_Interface || d.type == eDeviceType.UVC_Kamera)
                    //UVC Interface
                    if (Cam1 == null)
                        Cam1 = d;
                    else
                        if (Cam2 == null)
                        Cam2 = d;
            }

            if (Cam1 != null)
            {
                Grabber.setDevice(1, Cam1);
                List<String> subtypes = Grabber.getSubtypes(1);

                // Kamera types keep the default subtype and allow 5 stalled seconds; UVC and
                // Tellevio_USB3 devices look for MJPG 1280x720 30. The empty-format guard is
                // needed because every string contains the empty string.
                String videoformat = "";
                switch (Cam1.type)
                {
                    case eDeviceType.Kamera:
                    case eDeviceType.Tellevio_Kamera:
                        videoformat = "";
                        Device_NoImageGrabed_Limit = 5;
                        break;

                    case eDeviceType.UVC_Interface:
                    case eDeviceType.UVC_Kamera:
                    case eDeviceType.Tellevio_USB3:
                        videoformat = "MJPG 1280x720 30";
                        break;
                }
                for (int i = 0; i < subtypes.Count; i++)
                {
                    if (subtypes[i].Contains(videoformat) && videoformat != "")
                    {
                        Grabber.setSubtype(1, i);
                        break;
                    }
                }
            }

            if (Cam2 != null)
            {
                Grabber.setDevice(2, Cam2);
                List<String> subtypes = Grabber.getSubtypes(2);

                String videoformat = "";
                switch (Cam2.type)
                {
                    case eDeviceType.Kamera:
                    case eDeviceType.Tellevio_Kamera:
                        videoformat = "";
                        Device_NoImageGrabed_Limit = 5;
                        break;

                    case eDeviceType.UVC_Interface:
                    case eDeviceType.UVC_Kamera:
                    case eDeviceType.Tellevio_USB3:
                        videoformat = "MJPG 1280x720 30";
                        break;
                }
                for (int i = 0; i < subtypes.Count; i++)
                {
                    if (subtypes[i].Contains(videoformat) && videoformat != "")
                    {
                        Grabber.setSubtype(2, i);
                        break;
                    }
                }
            }

            StartGrabber();
        }

        /// <summary>
        /// Starts capture and, when a surface is returned, wires up rendering, menu state, overlay,
        /// watchdog, messenger and USB keys. A zero surface closes the window with a no-camera
        /// message. An exception during setup is logged and leaves the window open.
        /// </summary>
        private void StartGrabber()
        {
            Grabber.SetFrameRateMaxTo25(false);//So stator funktioniert der Checkin von Vision7 nicht mehr
            IntPtr p_Handle = IntPtr.Zero;
            p_Handle = Grabber.Start_Capture();
            if (p_Handle != IntPtr.Zero)
            {
                WriteLogLine("StartCapture succeded");
                try
                {
                    BeginRenderingScene(p_Handle, false);
                    MyUSBControlSetLED();
                    MyMenu.ControlDevice_Init();
                    MyMenu.Grabber_Init();
                    // A two-preview system reassigns Kamera to itself so its setter runs again,
                    // and the layout button is shown.
                    if (Grabber.is2PreviewSystem())
                    {
                        MyMenu.Kamera = MyMenu.Kamera;
                        BT_KameraTeilung.Visibility = Visibility.Visible;
                    }
                    // The read line sits 200 units above the bottom edge and 10 units in from each
                    // side; the size handlers keep it there.
                    Read_Line.X1 = 10;
                    Read_Line.Y1 = ActualHeight - 200;
                    Read_Line.X2 = ActualWidth - 10;
                    Read_Line.Y2 = ActualHeight - 200;

                    int hr = Grabber.CreateOverlay();
                    WriteLogLine("Create DShow hr=" + hr.ToString());
                    // Only from here may the FPS watchdog close the window; its first tick comes
                    // one second later.
                    Init_Done = true;
                    FPS_Timer.Change(1000, Timeout.Infinite);
                    SaveProfil_Timer.Start();

                    if (!MyMenu.isAutoFocus() && Grabber.getControlType() == eDeviceType.cctv_usb3)
                    {
                        InitAutofocus = true;
                        AutoFocus_Init_Timer.Start();
                    }
                    TellevioMsg = new TellevioMessage(this);
                    TellevioMsg.Connected += new TellevioMessage.OnConnectedEventHandler(OnTellevioMessageConnected);
                    MyUSBControl.KeyPressed += new KeyPressedEventHandler(MyUSBControl_KeyPressed);
                    Grabber.setOverlaySize(Convert.ToInt32(SystemParameters.PrimaryScreenWidth), Convert.ToInt32(SystemParameters.PrimaryScreenHeight));
                }
                catch (Exception ex)
                {
                    WriteLogLine("StartGrabber failed!");
                    WriteLogLine(ex.ToString());
                }
            }
            else
            {
                WriteLogLine("StartCapture failed");
                Close();
                MessageBox.Show(this.Resources["Main_Note_Nocam"].ToString(), "Vision7", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Teardown from the Closing event. IsClosing goes first so timer ticks stop saving; the
        /// static SystemEvents handlers are removed because a static event keeps calling its
        /// subscribers. The peer gets off with a short pause before the messenger stops. The
        /// profile is saved once more, power management handed back, and the Grabber closed and set
        /// to null.
        /// </summary>
        private void Close_Vision7()
        {
            IsClosing = true;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= OnDisplaySettingsChanged;
            Microsoft.Win32.SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;

            Close_ExpertControl();
            StopRenderingScene();
            try
            {
                if (TellevioMsg != null)
                {
                    TellevioMsg.SendMessage("off");
                    System.Threading.Thread.Sleep(50);
                    TellevioMsg.Stop();
                }
                // Change(-1, -1) disables the timer before it is disposed; a tick already running
                // still sees the Grabber until it is set to null below.
                FPS_Timer.Change(-1, -1);
                FPS_Timer.Dispose();
                Hotkey_ZoomStop_Timer.Stop();
                Menu_Plus_Timer.Stop();
                Menu_Minus_Timer.Stop();
                AutoFocus_Init_Timer.Stop();
                AutoFocus_Timer.Stop();
                MyUSBControl.setLEDStatus(eLED.Off);
                MyUSBControl.KeyPressed -= new KeyPressedEventHandler(MyUSBControl_KeyPressed);
                MyUSBControl.Dispose();
                WriteLogLine("Closing Vision7");
                SaveProfil_Timer.Stop();
                DeviceManagement.UnregisterDeviceNotification(deviceNotificationHandle);
                ControlGrid_Leave_Timer.Stop();
                ExpertControl_Leave_Timer.Stop();
                Size_Change_Timer.Stop();
                try
                {
                    WriteLogLine("Save Profile");
                    SaveProfil(AktProfil);
                    WriteLogLine("Allow the OS to control the display");
                    PowerManagement.SetPowerMngr(false, this.Resources);
                }
                catch (Exception ex)
                {
                    WriteLogLine(ex.ToString());
                }
                Grabber.Close();
                Grabber = null;
            }
            catch (System.SystemException ex)
            {
                WriteLogLine("Error while closing Vision6");
                WriteLogLine(ex.ToString());
            }
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Needs the window's native handle; a null source skips all of this. Gives the handle to
        /// the Grabber and to Hotkeys, registers for device-interface notices of one interface
        /// class, registers the ZoomTextMsg message and hooks hwndSourceHook into the window
        /// procedure.
        /// </summary>
        public void InitGrabber()
        {
            HwndSource hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hwndSource != null)
            {
                Grabber.setHWND(hwndSource.Handle);
                MyHotkeys = new Hotkeys(hwndSource.Handle, Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Hotkeys.xml", MyExpertControl.TB_Hotkey, new TellevioLogWriteLine(WriteLogLine), this.Resources);
                DataContext = MyHotkeys;
                DeviceManagement.DEV_BROADCAST_DEVICEINTERFACE broadcastDeviceInterface = new DeviceManagement.DEV_BROADCAST_DEVICEINTERFACE();
                IntPtr pDeviceNotificationFilter = IntPtr.Zero;
                Int32 size = 0;
                try
                {
                    // The filter struct is copied to unmanaged memory for the call, with dbcc_size
                    // set to its marshalled size. The buffer is freed in finally even after an
                    // earlier exception, and freeing a zero pointer does nothing.
                    size = Marshal.SizeOf(broadcastDeviceInterface);
                    broadcastDeviceInterface.dbcc_size = size;
                    broadcastDeviceInterface.dbcc_devicetype = DeviceManagement.DBT_DEVTYP_DEVICEINTERFACE;
                    broadcastDeviceInterface.dbcc_reserved = 0;
                    broadcastDeviceInterface.dbcc_classguid = new Guid("{65E8773D-8F56-11D0-A3B9-00A0C9223196}").ToByteArray();
                    pDeviceNotificationFilter = Marshal.AllocHGlobal(size);
                    Marshal.StructureToPtr(broadcastDeviceInterface, pDeviceNotificationFilter, true);

                    deviceNotificationHandle = DeviceManagement.RegisterDeviceNotification(hwndSource.Handle, pDeviceNotificationFilter, DeviceManagement.DEVICE_NOTIFY_WINDOW_HANDLE);
                    ZoomTextMsg = DeviceManagement.RegisterWindowMessage(DeviceManagement.ZTSTATECHANGEMSG);
                    // A zero id means the registration failed; it is only logged.
                    if (ZoomTextMsg == 0)
                        WriteLogLine("Fail to Register ZoomText message");
                    hwndSource.AddHook(new HwndSourceHook(hwndSourceHook));
                }
                catch (SystemException ex)
                {
                    WriteLogLine(ex.ToString());
                }
                finally
                {
                    Marshal.FreeHGlobal(pDeviceNotificationFilter);
                }
            }
        }

        /// <summary>
        /// Takes the logging callback from App. Errors from InitializeComponent are logged and
        /// swallowed, so a failed layout leaves a partly built window. The expert panel is added to
        /// the background grid and starts hidden.
        /// </summary>
        public MainWindow(TellevioLogWriteLine pWriteLine)
        {
            WriteLine = pWriteLine;
            String welcome = "Welcome to the ShellObjects Sample";
            String licenceText = welcome + "SHELLOBJECTS_LICENSE_KEY_PLACEHOLDER";
            ShellPopup popup = new ShellPopup();
            popup.TextString = licenceText;
            try
            {
                InitializeComponent();
                MyExpertControl = new ExpertControl();
                MyExpertControl.Visibility = Visibility.Hidden;
                BackgroundGrid.Children.Add(MyExpertControl);
            }
            catch (Exception ex)
            {
                WriteLine(ex.ToString());
            }
        }

        private void UpdateAvailsble()
        {
        }

        /// <summary>
        /// Only en selects the English strings; de and every other value, including null, load the
        /// German dictionary. It goes to the expert panel and is merged into this window's
        /// resources, where the Resources[...] message lookups find it.
        /// </summary>
        private void SetLanguageDictionary(String LanguageStr)
        {
            ResourceDictionary dict = new ResourceDictionary();
            switch (LanguageStr)
            {
                case "en":
                    dict.Source = new Uri("..\\Resources\\StringResources.en.xaml", UriKind.Relative);
                    break;

                case "de":
                    dict.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);
                    break;

                default:
                    dict.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);
                    break;
            }
            MyExpertControl.setResourceDictionary(dict);
            this.Resources.MergedDictionaries.Add(dict);
        }

        /// <summary>
        /// Called by App before Show, and sets up what the Loaded handler relies on. The Grabber
        /// must exist before OSDMenu, which receives it, and OSDMenu before SetLanguageDictionary,
        /// which reads its Language.
        /// </summary>
        public void InitVision7Window()
        {
            shlAppBar.HostWindow = this;
            shlAppBar.DockingEdge = DockingEdges.None;
            SplitScreen_Position = e_Splitscreen_Position.Ss_Off;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            d3dSurface = IntPtr.Zero;
            Device1 = new List<sDevice>();
            Device2 = new List<sDevice>();
            LabelFPS.Visibility = Visibility.Collapsed;
            BT_Close.Visibility = Visibility.Collapsed;
            BT_OfficeHD.Visibility = Visibility.Collapsed;
            BT_SaveImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            BT_KameraTeilung.Visibility = Visibility.Hidden;
            // A fixed starting width; ApplyProfilChange later sets it from MyMenu.Size.
            ExpertControlGrid.Width = 153;
            string[] args = Environment.GetCommandLineArgs();
            foreach (string s in args)
            {
                // A \fps argument shows the frame-rate label and moves BT_Close below it.
                if (String.Compare(s.ToLower(), "\\fps") == 0)
                {
                    LabelFPS.Visibility = Visibility.Visible;
                    BT_Close.Margin = new Thickness(0, LabelFPS.Height + 2, 0, 0);
                }
            }

            Microsoft.VisualBasic.ApplicationServices.ApplicationBase appBase = new Microsoft.VisualBasic.ApplicationServices.ApplicationBase();
            MyExpertControl.L_Version_value.Content = appBase.Info.Version.ToString();
            WriteLogLine("Vision6 Version " + appBase.Info.Version.ToString());
            WriteLogLine(DateTime.Now.ToString("d.MMM yyyy HH:mm:ss"));
            // The Grabber receives the key from createLizence at construction. OSDMenu gets
            // ApplyProfilChange as its window-change callback, and its ChangeModusEvent is routed
            // to Tellevio_Message_SendPictureMode, which forwards the mode to the peer.
            Grabber = new Grabber(createLizence());
            MyMenu = new OSDMenu(Grabber, this.Resources, OSDLabel, PB_OSDValue, Read_Line, new OSDMenu.del_WindowChange(ApplyProfilChange), new TellevioLogWriteLine(WriteLogLine));
            MyMenu.ChangeModusEvent += new OSDMenu.OnChangeModusEventHandler(Tellevio_Message_SendPictureMode);
            SetLanguageDictionary(MyMenu.Language);
            MyExpertControl.setMainWindow(this);

            // Created with a one-second due time and disabled at once; StartGrabber arms it once
            // capture runs.
            FPS_Timer = new System.Threading.Timer(new TimerCallback(FPS_Timer_Tick), null, 1000, Timeout.Infinite);
            FPS_Timer.Change(Timeout.Infinite, Timeout.Infinite);

            // A hotkey zoom stops 50 ms after the last hotkey message.
            Hotkey_ZoomStop_Timer = new DispatcherTimer();
            Hotkey_ZoomStop_Timer.Tick += new EventHandler(Hotkey_ZoomStop_Timer_Tick);
            Hotkey_ZoomStop_Timer.Interval = new TimeSpan(0, 0, 0, 0, 50);

            // ControlGrid fades five seconds after the pointer leaves.
            ControlGrid_Leave_Timer = new DispatcherTimer();
            ControlGrid_Leave_Timer.Tick += new EventHandler(ControlGrid_Leave_Timer_Tick);
            ControlGrid_Leave_Timer.Interval = new TimeSpan(0, 0, 5);

            Menu_Plus_Timer = new DispatcherTimer();
            Menu_Plus_Timer.Tick += new EventHandler(Menu_Plus_Timer_Tick);
            Menu_Plus_Timer.Interval = new TimeSpan(0, 0, 0, 0, 250);

            Menu_Minus_Timer = new DispatcherTimer();
            Menu_Minus_Timer.Tick += new EventHandler(Menu_Minus_Timer_Tick);
            Menu_Minus_Timer.Interval = new TimeSpan(0, 0, 0, 0, 250);

            // Both focus timers use 2.5 s.
            AutoFocus_Init_Timer = new DispatcherTimer();
            AutoFocus_Init_Timer.Tick += new EventHandler(AutoFocus_Init_Timer_Tick);
            AutoFocus_Init_Timer.Interval = new TimeSpan(0, 0, 0, 2, 500);

            AutoFocus_Timer = new DispatcherTimer();
            AutoFocus_Timer.Tick += new EventHandler(AutoFocus_Timer_Tick);
            AutoFocus_Timer.Interval = new TimeSpan(0, 0, 0, 2, 500);

            // Window geometry is saved two seconds after the last size, state or position change.
            Size_Change_Timer = new DispatcherTimer();
            Size_Change_Timer.Tick += new EventHandler(Size_Change_Timer_Tick);
            Size_Change_Timer.Interval = new TimeSpan(0, 0, 2);

            // The upper grids fade one second after the pointer leaves.
            ExpertControl_Leave_Timer = new DispatcherTimer();
            ExpertControl_Leave_Timer.Tick += new EventHandler(ExpertControl_Leave_Timer_Tick);
            ExpertControl_Leave_Timer.Interval = new TimeSpan(0, 0, 1);

            // The battery check runs once a minute while active.
            BatteryCharge_Timer = new DispatcherTimer();
            BatteryCharge_Timer.Tick += new EventHandler(BatteryCharge_Tick);
            BatteryCharge_Timer.Interval = new TimeSpan(0, 1, 0);

            // The dirty flag is checked, and the profile saved, every five seconds.
            SaveProfil_Timer = new DispatcherTimer();
            SaveProfil_Timer.Tick += new EventHandler(SaveProfil_Timer_Tick);
            SaveProfil_Timer.Interval = new TimeSpan(0, 0, 5);

            // The USB control starts with its LED on; MyUSBControlSetLED later makes it blink
            // while autofocus is on.
            MyUSBControl = new TellevioUSB(eApp.Vision7, eLED.On);
        }

        /// <summary>
        /// Loaded comes after the window handle exists, which InitGrabber inside Start_Vision7
        /// needs.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Start_Vision7();
        }

        /// <summary>
        /// Closing always runs the teardown and never cancels.
        /// </summary>
        private void Vision_7_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Close_Vision7();
        }

        /// <summary>
        /// Window procedure hook. Device removal closes the app only when the Grabber recognises
        /// the removed device as its own, and DeviceLost stops the FPS watchdog first. When a
        /// ZoomTextMsg or WM_DOL_CCTV state ends during a split, the layout is rebuilt by going to
        /// Off and back, since ShowSplitScreen ignores the current position. handled is never set,
        /// so every message still reaches default processing.
        /// </summary>
        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE)
            {
                if ((int)wParam == DBT_DEVICEREMOVECOMPLETE)
                {
                    if (Grabber.CheckDeviceLost(lParam))
                    {
                        WriteLogLine("MyDeviceRemove();");
                        DeviceLost = true;
                        Grabber.Close();
                        Close();
                        MessageBox.Show(this.Resources["Main_Note_Camlost"].ToString(), "Vision7", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    WriteLogLine("RaiseDeviceRemove();");
                }
            }
            if (msg == Hotkeys.WM_HOTKEY)
                ExcuteHotkeyFunktion((int)wParam);
            if (msg == ZoomTextMsg)
            {
                switch ((int)wParam)
                {
                    case 1:
                        Grabber.ZoomTextStateChange(true);
                        WriteLogLine("ZoomText On");
                        break;

                    case 2:
                        Grabber.ZoomTextStateChange(false);
                        if (SplitScreen_Position != e_Splitscreen_Position.Ss_Off)
                        {
                            e_Splitscreen_Position pos = SplitScreen_Position;
                            ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                            ShowSplitScreen(pos);
                        }
                        WriteLogLine("ZoomText Off");
                        break;
                }
            }
            if (msg == WM_DOL_CCTV)
            {
                switch ((int)lParam)
                {
                    case 0:
                        WriteLogLine("DOL_CCTV_SUPERNOVA_STOPPED");
                        Grabber.SuperNovaStateChange(false);
                        if (SplitScreen_Position != e_Splitscreen_Position.Ss_Off)
                        {
                            e_Splitscreen_Position pos = SplitScreen_Position;
                            ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                            ShowSplitScreen(pos);
                        }
                        break;

                    case 1:
                        WriteLogLine("DOL_CCTV_SUPERNOVA_STARTED");
                        Grabber.SuperNovaStateChange(true);
                        break;

                    case 2:
                        WriteLogLine("DOL_CCTV_OSK_CHANGED");
                        break;

                    case 3:
                        WriteLogLine("DOL_CCTV_DISPLAY_CHANGED");
                        break;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Maps hotkey ids to actions: 0 and 1 zoom, 2 focus, 3 to 7 camera, mode, colour, rotation
        /// and quick save, 8 save with a dialog, 9 and 10 profiles, 11 to 17 fixed split positions,
        /// 18 the split cycle and 19 close. Unknown ids do nothing.
        /// </summary>
        private void ExcuteHotkeyFunktion(int id)
        {
            switch (id)
            {
                case 0:
                    // A held hotkey arrives repeatedly; only the first message sends the zoom
                    // command, and each restarts the 50 ms timer, so zoom stops shortly after the
                    // messages stop.
                    if (!Hotkey_Zoom)
                    {
                        Hotkey_Zoom = true;
                        Grabber.SendCamCommand(eCamCommand.CAMERA_ZOOM, 0);
                    }
                    Hotkey_ZoomStop_Timer.Stop();
                    Hotkey_ZoomStop_Timer.Start();
                    break;

                case 1:
                    if (!Hotkey_Zoom)
                    {
                        Hotkey_Zoom = true;
                        Grabber.SendCamCommand(eCamCommand.CAMERA_UNZOOM, 0);
                    }
                    Hotkey_ZoomStop_Timer.Stop();
                    Hotkey_ZoomStop_Timer.Start();
                    break;

                case 2:
                    AutoFocus_LeftClick();
                    break;

                case 3:
                    MyMenu.ChangeCam();
                    break;

                case 4:
                    MyMenu.ChangeModus();
                    break;

                case 5:
                    MyMenu.ChangeColor();
                    break;

                case 6:
                    MyMenu.Rotate();
                    break;

                case 7:
                    SaveImage_Click();
                    break;

                case 8:
                    // The dialog offers png, bmp and jpg; the chosen name is passed to the Grabber
                    // unchanged.
                    System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    saveFileDialog.CheckFileExists = false;
                    saveFileDialog.AddExtension = true;
                    saveFileDialog.Filter = "*.png|*.png| *.bmp|*.bmp| *.jpg|*.jpg";
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Grabber.SaveImage(saveFileDialog.FileName);
                        MyMenu.ShowText_OSD(this.Resources["Main_OSD_Imagesaved"].ToString());
                    }
                    break;

                case 9:
                    AktProfil = 1;
                    MyMenu.Load_Profile(AktProfil);
                    break;

                case 10:
                    AktProfil = 2;
                    MyMenu.Load_Profile(AktProfil);
                    break;

                case 11:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
                    break;

                case 12:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Top);
                    break;

                case 13:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Bottom);
                    break;

                case 14:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Left);
                    break;

                case 15:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Right);
                    break;

                case 16:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_Full);
                    break;

                case 17:
                    ShowSplitScreen(e_Splitscreen_Position.Ss_SecFull);
                    break;

                case 18:
                    SplitScreen_Click();
                    break;

                case 19:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Ends a hotkey zoom and lets the next hotkey start a new one.
        /// </summary>
        private void Hotkey_ZoomStop_Timer_Tick(object sender, EventArgs e)
        {
            Hotkey_ZoomStop_Timer.Stop();
            Hotkey_Zoom = false;
            Grabber.SendCamCommand(eCamCommand.CAMERA_STOP, 0);
        }

        /// <summary>
        /// After a display change the Grabber rebuilds its Direct3D setup and returns a new
        /// surface, which is swapped into d3dimg; reinit true keeps the Rendering handler from
        /// being added a second time. A zero surface closes the window.
        /// </summary>
        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            IntPtr p_Handle = IntPtr.Zero;
            p_Handle = Grabber.ResetDirectX();
            if (p_Handle != IntPtr.Zero)
            {
                System.Threading.Thread.Sleep(200);
                WriteLogLine("StartCapture succeded");
                BeginRenderingScene(p_Handle, true);
            }
            else
            {
                WriteLogLine("OnDisplaySettingsChanged failed");
                Close();
            }
        }

        /// <summary>
        /// Any exception from setting the label is swallowed.
        /// </summary>
        private void LabelFPS_SetContent(String s)
        {
            try
            {
                LabelFPS.Content = s;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Run on the UI thread by the FPS watchdog when frames stopped; any exception here ends it
        /// silently.
        /// </summary>
        private void AppClose()
        {
            try
            {
                WriteLogLine("fps-Timer failed Close Vision7");
                Close();
                MessageBox.Show(this.Resources["Main_Note_Camlost"].ToString(), "Vision7", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// This function is called by the FPS timer timer.
        /// </summary>
        /// <param name="state"></param>
        private void FPS_Timer_Tick(Object state)
        {
            // Runs on a thread-pool thread once a second. getFPS is a running frame count, so the
            // shown rate is its change since the last tick. The tick re-arms itself as a one-shot,
            // so ticks never overlap, and stops for good once DeviceLost is set or Grabber is
            // null. Every exception is swallowed.
            try
            {
            if (!DeviceLost && Grabber != null)
            {
                int temp = Grabber.getFPS();
                if (LabelFPS.Dispatcher.CheckAccess())
                {
                    LabelFPS_SetContent((temp - Framerate).ToString("fps: ##0"));
                }
                else
                    LabelFPS.Dispatcher.Invoke(new Delegate_ShowFPS(LabelFPS_SetContent), System.Windows.Threading.DispatcherPriority.Normal, (temp - Framerate).ToString("fps: ##0"));
                // Counts seconds without a new frame. With limit 2, the third frozen tick in a row
                // finds the count at 2 and closes the window, but only once Init_Done is set; any
                // new frame resets the count.
                if (Framerate == temp)
                {
                    if (Device_NoImageGrabed >= Device_NoImageGrabed_Limit)//Time Limit
                        if (Init_Done)
                        {
                            Dispatcher.Invoke(new Delegate_AppClose(AppClose), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                    Device_NoImageGrabed++;
                }
                else
                    Device_NoImageGrabed = 0;
                Framerate = temp;
                try
                {
                    FPS_Timer.Change(1000, Timeout.Infinite);
                }
                catch (Exception ex)
                {
                    WriteLine(ex.ToString());
                }
            }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Begins rendering the video within a DrawingVisual.
        /// </summary>
        /// <param name="p_Surface"></param>
        /// <param name="reinit"></param>

        public void BeginRenderingScene(IntPtr p_Surface, Boolean reinit)
        {
            // Hands the Grabber's Direct3D 9 surface to the D3DImage, which only accepts a back
            // buffer while locked; the last argument allows WPF's software fallback. With reinit
            // false the Rendering handler is added once; a display reset only swaps the surface.
            d3dSurface = p_Surface;

            d3dimg.Lock();
            d3dimg.SetBackBuffer(System.Windows.Interop.D3DResourceType.IDirect3DSurface9, d3dSurface, true);
            d3dimg.Unlock();

            if (!reinit)
            {
                CompositionTarget.Rendering += OnRendering;
            }
        }

        /// <summary>
        /// Stops rendering video and releases all resources used to do so.
        /// </summary>
        private void StopRenderingScene()
        {
            //unhooking the event
            CompositionTarget.Rendering -= OnRendering;

            //Releasing the DSHOW Surface.
            //We dont really care about Release here since Dispose is called at the end
            d3dSurface = IntPtr.Zero;
        }

        /// <summary>
        /// Runs once per WPF composition frame on the UI thread. RenderFrame 1 or 2 means a new
        /// frame, so the whole image is marked dirty; 2 also completes a pending hand-over, sending
        /// the peer either a scan request for picture.jpg or ImageSaved depending on which flag is
        /// set. Unlock sits in finally so a throwing render cannot leave the image locked.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            try
            {
                int render = 0;

                if (d3dSurface != IntPtr.Zero && this.Grabber != null)
                {
                    d3dimg.Lock();
                    try
                    {
                        render = Grabber.RenderFrame();
                        if (render == 1 || render == 2)
                        {
                            d3dimg.AddDirtyRect(new System.Windows.Int32Rect(0, 0, d3dimg.PixelWidth, d3dimg.PixelHeight));
                            if (render == 2)//Bild in Tellevio Messenger einfügen
                            {

                                if (OfficeHD_SaveImageForOCR)
                                {
                                    OfficeHD_SaveImageForOCR = false;
                                    String Filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Export\\picture";
                                    if (OfficeHD_on)
                                    {
                                        WriteLine("TellevioMessage out: scan " + Filename + ".jpg");
                                        TellevioMsg.SendMessage("scan " + Filename + ".jpg");
                                    }
                                }
                                else
                                    if (OfficeHD_SaveImage)
                                    {
                                        OfficeHD_SaveImage = false;
                                        TellevioMsg.SendMessage("ImageSaved");
                                    }
                            }
                        }
                    }
                    finally
                    {
                        d3dimg.Unlock();
                    }
                }
                else
                {
                    WriteLine("OnRendering d3dsurface=" + d3dSurface.ToString());
                }
            }
            catch (SystemException ex)
            {
                WriteLogLine("OnRendering failed: " + ex.Message);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// The members below implement the update and messenger interfaces; the update side reports
        /// id 3 and an Update folder under the Documents settings path.
        /// </summary>
        public System.Reflection.Assembly ApplicationAssembly
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly(); }
        }

        public System.Drawing.Icon ApplicationIcon
        {
            get { return System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetEntryAssembly().ManifestModule.Name); }
        }

        public byte ApplicationId
        {
            get { return 3; }
        }

        public String ApplicationName
        {
            get { return "Vision6"; }
        }

        public String ApplicationUpdatePath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Update"; }
        }

        public Tellevio.Update.Delegate_AppClose ApplicationClose
        {
            // Returns the window's Close method as the delegate, so the updater can close the
            // window.
            get { return Close; }
        }

        public Delegate_IsUpdateAvailable IsUpdateAvailable
        {
            get { return UpdateAvailsble; }
        }
        #endregion
        #region Messenger

        /// <summary>
        /// return the callbackimplementation of ITellevioMessage for the Message.cs
        /// </summary>
        public Tellevio.Message.Delegate_MessageCallback ApplicationMessageCallback
        {
            get
            {
                return Tellevio_Message_Callback;
            }
        }

        public System.Windows.Forms.Form ApplicationForm
        {
            get
            {
                // Returns null; the window is exposed through ApplicationWPF.
                return null;
            }
        }

        public System.Windows.Window ApplicationWPF
        {
            get { return (Window)this; }
        }

        public String TargateApplicationName
        {
            get { return "Cooperator"; }
        }

        /// <summary>
        /// Announces this side as active as soon as the messenger connects.
        /// </summary>
        private void OnTellevioMessageConnected()
        {
            WriteLine("TellevioMessage out: on");
            TellevioMsg.SendMessage("on");
        }

        /// <summary>
        /// Sends the current picture mode using the peer's names, where Falschfarbe goes out as
        /// Hochkontrast; does nothing before StartGrabber has created the messenger.
        /// </summary>
        private void Tellevio_Message_SendPictureMode()
        {
            if (TellevioMsg != null)
            {
                switch (MyMenu.GetModus())
                {
                    case OSDMenu.e_Modus.Echtfarbe:
                        TellevioMsg.SendMessage("Echtfarbe");
                        break;

                    case OSDMenu.e_Modus.Falschfarbe:
                        TellevioMsg.SendMessage("Hochkontrast");
                        break;

                    case OSDMenu.e_Modus.Graustufen:
                        TellevioMsg.SendMessage("Graustufen");
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the peer's text commands. on and off set OfficeHD_on, and on also completes a
        /// pending hand-over by saving the picture. GrabImage saves a picture for recognition, OCR
        /// done re-enables the button, SaveImage with a path saves there, and the three mode names
        /// switch the mode, Graustufen after making it available. Every command but off and
        /// GrabImage marks the peer active.
        /// </summary>
        private void Tellevio_Message_Callback(String msg)
        {
            WriteLogLine("TellevioMessage: " + msg);
            if (msg == "on")
            {
                OfficeHD_on = true;
                if (OfficeHD_SaveImageForOCR)
                {
                    String Filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Export\\picture";
                    Grabber.SaveImage(Filename);
                }
                Tellevio_Message_SendPictureMode();
                return;
            }
            if (msg == "off")
            {
                OfficeHD_on = false;
                return;
            }
            if (msg == "GrabImage")
            {
                String Filename = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\Export\\picture";
                OfficeHD_SaveImageForOCR = true;
                OfficeHD_SaveImage = false;
                Grabber.SaveImage(Filename);
                return;
            }
            if (msg == "OCR done")
            {
                OfficeHD_on = true;
                BT_OfficeHD.IsEnabled = true;
                return;
            }
            if (msg.StartsWith("SaveImage"))
            {
                OfficeHD_on = true;
                // Remove(0, 10) drops the nine letters of SaveImage and one separator: SaveImage
                // scan1 gives scan1.
                String Filename = msg.Remove(0, 10);
                OfficeHD_SaveImageForOCR = false;
                OfficeHD_SaveImage = true;
                Grabber.SaveImage(Filename);
                MyMenu.ShowText_OSD(this.Resources["Main_OSD_Imagesaved"].ToString());
                return;
            }
            if (msg == "Echtfarbe")
            {
                OfficeHD_on = true;
                if (MyMenu.GetModus() != OSDMenu.e_Modus.Echtfarbe)
                    MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);
            }
            else if (msg == "Hochkontrast")
            {
                OfficeHD_on = true;
                if (MyMenu.GetModus() != OSDMenu.e_Modus.Falschfarbe)
                    MyMenu.ChangeModus(OSDMenu.e_Modus.Falschfarbe);
            }
            else if (msg == "Graustufen")
            {
                OfficeHD_on = true;
                MyMenu.Graustufen_verfuegbar = true;
                if (MyMenu.GetModus() != OSDMenu.e_Modus.Graustufen)
                    MyMenu.ChangeModus(OSDMenu.e_Modus.Graustufen);
            }
        }
        #endregion
        #region Profil
        /// <summary>
        /// Window-change callback given to OSDMenu. It first returns to Ss_Off so the profile
        /// geometry applies to the normal window, then checks it against the screens and writes
        /// corrections back into the profile. With several screens the top-left corner must lie in
        /// a working area or moves to 0,0; with one, size is clipped: Left 1500 with Width 640 in a
        /// 1920-wide area gives 420.
        /// </summary>
        private void ApplyProfilChange(Tellevio_Vision7Profil profil)
        {
            ShowSplitScreen(e_Splitscreen_Position.Ss_Off);
            ImageSourceConverter c = new ImageSourceConverter();
            ImageSource Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_off.png");
            if (MyMenu.isAutoFocus())
                Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_on.png");
            Image image = new Image();
            image.Stretch = Stretch.Fill;
            image.Source = Bild;
            BT_AutoFocus.Content = image;
            if (System.Windows.Forms.Screen.AllScreens.Length > 1)
            {
                Boolean onScreen = false;
                foreach (System.Windows.Forms.Screen item in System.Windows.Forms.Screen.AllScreens)
                {
                    if (profil.Window.Top >= item.WorkingArea.Top && profil.Window.Top <= item.WorkingArea.Bottom &&
                        profil.Window.Left >= item.WorkingArea.Left && profil.Window.Left <= item.WorkingArea.Right)
                        onScreen = true;
                }
                if (!onScreen)
                {
                    profil.Window.Top = 0;
                    profil.Window.Left = 0;
                }
            }
            else
            {
                if (profil.Window.Top >= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom ||
                    profil.Window.Top <= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top)
                    profil.Window.Top = 0;
                if (profil.Window.Left >= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width ||
                    profil.Window.Left <= System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left)
                    profil.Window.Left = 0;
                if (profil.Window.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - profil.Window.Left)
                    profil.Window.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - profil.Window.Left;
                if (profil.Window.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - profil.Window.Top)
                    profil.Window.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - profil.Window.Top;
            }
            Top = profil.Window.Top;
            Left = profil.Window.Left;
            Width = profil.Window.Width;
            Height = profil.Window.Height;
            WindowState = (WindowState)profil.Window.WindowState;
            ControlGrid.Opacity = 1.0;
            ExpertControlGrid.Opacity = 1.0;
            PictureModeGrid.Opacity = 1.0;
            // Only a fully transparent profile arms Opacity_Null here, unlike the 0.45 threshold
            // of the fade handlers.
            if (MyMenu.Opacity == 0 && MyMenu.TabletModus)
                Opacity_Null = true;
            ControlGrid.Width = 30 * MyMenu.Size;
            ControlGrid.Height = 28.6 * MyMenu.Size;
            BT_AutoFocus.Width = 11 * MyMenu.Size;
            BT_AutoFocus.Height = 11 * MyMenu.Size;
            BT_Camera.Width = 7.4 * MyMenu.Size;
            BT_Camera.Height = 11 * MyMenu.Size;
            BT_Rotate.Width = 11 * MyMenu.Size;
            BT_Rotate.Height = 11 * MyMenu.Size;
            BT_Menu.Width = 30 * MyMenu.Size;
            BT_Menu.Height = 6 * MyMenu.Size;
            BT_Minus.Width = 11 * MyMenu.Size;
            BT_Minus.Height = 11 * MyMenu.Size;
            BT_Modus.Width = 7.4 * MyMenu.Size;
            BT_Modus.Height = 11 * MyMenu.Size;
            BT_Plus.Width = 11 * MyMenu.Size;
            BT_Plus.Height = 11 * MyMenu.Size;
            if (OfficeHD_available)
                ExpertControlGrid.Width = 34.2 * MyMenu.Size;
            else
                ExpertControlGrid.Width = 22.8 * MyMenu.Size;
            ExpertControlGrid.Height = 10.6 * MyMenu.Size;
            BT_ExpertControl.Width = 11.4 * MyMenu.Size;
            BT_ExpertControl.Height = 10.6 * MyMenu.Size;
            BT_SaveImage.Width = 11.4 * MyMenu.Size;
            BT_SaveImage.Height = 10.6 * MyMenu.Size;
            BT_OfficeHD.Width = 11.4 * MyMenu.Size;
            BT_OfficeHD.Height = 10.6 * MyMenu.Size;
            PictureModeGrid.Width = 22.8 * MyMenu.Size;
            PictureModeGrid.Height = 10.6 * MyMenu.Size;
            BT_SplitScreen.Width = 11.4 * MyMenu.Size;
            BT_SplitScreen.Height = 10.6 * MyMenu.Size;
            BT_KameraTeilung.Width = 11.4 * MyMenu.Size;
            BT_KameraTeilung.Height = 10.6 * MyMenu.Size;
            BT_Close.Height = 10.6 * MyMenu.Size;
            BT_Close.Width = 11.4 * MyMenu.Size;
            // Profile 1 always starts unsplit; other profiles reapply their saved split position.
            if (profil.id != 1)
                ShowSplitScreen((e_Splitscreen_Position)profil.Window.SplitScreen_Position);
            MyUSBControlSetLED();
            // A profile with autofocus off gets the two-step focus burst.
            if (!MyMenu.isAutoFocus())
            {
                InitAutofocus = true;
                AutoFocus_Init_Timer.Start();
            }
            ExpertControl_Leave_Timer.Stop();
            ExpertControl_Leave_Timer.Start();
            if (MyMenu.TabletModus)
            {
                ControlGrid_Leave_Timer.Stop();
                ControlGrid_Leave_Timer.Start();
            }
            if (MyMenu.Read_Line_On_Off)
                Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/move_on.png");
            else
                Bild = (ImageSource)c.ConvertFromString("pack://application:,,/Images/move_off.png");
            image = new Image();
            image.Stretch = Stretch.Fill;
            image.Source = Bild;
            BT_Rotate.Content = image;
        }

        /// <summary>
        /// While split, the saved geometry is the normal one captured on leaving Off, together with
        /// the split position, so loading the profile rebuilds the normal window and then reapplies
        /// the split.
        /// </summary>
        public void SaveProfil(byte Profil)
        {
            if (SplitScreen_Position == e_Splitscreen_Position.Ss_Off)
                MyMenu.SaveProfil(Profil, (int)Top, (int)Left, (int)Width, (int)Height, WindowState, e_Splitscreen_Position.Ss_Off);
            else
                MyMenu.SaveProfil(Profil, (int)OldWindowPos.Y, (int)OldWindowPos.X, (int)OldWindowSize.Width, (int)OldWindowSize.Height, OldWindowState, SplitScreen_Position);
        }

        /// <summary>
        /// Saves at most once per tick and only after a change; nothing is saved once closing has
        /// begun.
        /// </summary>
        private void SaveProfil_Timer_Tick(object sender, EventArgs e)
        {
            if (Value_Change && !IsClosing)
            {
                SaveProfil(AktProfil);
                Value_Change = false;
            }
        }
        #endregion
        #region Window Events
        /// <summary>
        /// Hover wake-up near the grids: a 50-unit zone around ControlGrid (bottom left),
        /// ExpertControlGrid (top left) and PictureModeGrid (bottom right) counts as entering.
        /// Outside all zones the leave handlers run only while their timer is idle and the grids
        /// are not yet faded, so constant movement does not keep restarting the timers.
        /// </summary>
        private void Vision_7_MouseMove(object sender, MouseEventArgs e)
        {
            Point pPoint = e.GetPosition(this);
            if (pPoint.X <= ControlGrid.Width + 50 && ActualHeight - pPoint.Y <= ControlGrid.Height + 50)
            {
                ControlGrid_MouseEnter(sender, e);
                return;
            }
            if (pPoint.X <= ExpertControlGrid.Width + 50 && pPoint.Y <= ExpertControlGrid.Height + 50)
            {
                ExpertControlGrid_MouseEnter(sender, e);
                return;
            }
            if (pPoint.X >= ActualWidth - (PictureModeGrid.Width + 50) && ActualHeight - pPoint.Y <= PictureModeGrid.Height + 50)
            {
                PictureModeGrid_MouseEnter(sender, e);
                return;
            }
            if (!ExpertControl_Leave_Timer.IsEnabled)
            {
                if (ExpertControlGrid.Opacity != MyMenu.Opacity || PictureModeGrid.Opacity != MyMenu.Opacity)
                    ExpertControlGrid_MouseLeave(sender, e);
            }
            if (!ControlGrid_Leave_Timer.IsEnabled && ControlGrid.Opacity != MyMenu.Opacity)
                ControlGrid_MouseLeave(sender, e);
        }

        /// <summary>
        /// The read line follows the new size at once; saving waits for the two-second debounce.
        /// </summary>
        private void Vision_7_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Read_Line.X1 = 10;
            Read_Line.Y1 = ActualHeight - 200;
            Read_Line.X2 = ActualWidth - 10;
            Read_Line.Y2 = ActualHeight - 200;
            Size_Change_Timer.Stop();
            Size_Change_Timer.Start();
        }

        /// <summary>
        /// Saves the geometry once the window has stopped changing for two seconds, unless closing.
        /// </summary>
        private void Size_Change_Timer_Tick(object sender, EventArgs e)
        {
            Size_Change_Timer.Stop();
            if (!IsClosing)
            {
                Read_Line.X1 = 10;
                Read_Line.Y1 = ActualHeight - 200;
                Read_Line.X2 = ActualWidth - 10;
                Read_Line.Y2 = ActualHeight - 200;
                SaveProfil(AktProfil);
            }
        }

        private void Vision_7_StateChanged(object sender, EventArgs e)
        {
            Size_Change_Timer.Stop();
            Size_Change_Timer.Start();
        }

        private void Vision_7_LocationChanged(object sender, EventArgs e)
        {
            Size_Change_Timer.Stop();
            Size_Change_Timer.Start();
        }

        private void BT_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            BT_Close.Opacity = 1.0;
            BT_Close.Width = 11.4 * MyMenu.Size;
            BT_Close.Height = 10.6 * MyMenu.Size;
            if (e.StylusDevice == null)
                Opacity_Null_Expert = false;
        }

        private void BT_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            ExpertControl_Leave_Timer.Stop();
            ExpertControl_Leave_Timer.Start();
        }

        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            if (Opacity_Null_Expert)
                Opacity_Null_Expert = false;
            else
                Close();
        }
        #endregion
        #region USB Control
        /// <summary>
        /// Raised by the USB control, possibly off the UI thread; Invoke runs the handler on the UI
        /// thread and waits for it.
        /// </summary>
        private void MyUSBControl_KeyPressed(e_TellevioKey Key)
        {
            Dispatcher.Invoke(new KeyPressedEventHandler(MyUSBControlInvoke_KeyPressed), Key);
        }

        /// <summary>
        /// USB keys map onto the same actions as the left mouse buttons and skip the Opacity_Null
        /// wake-up rule.
        /// </summary>
        private void MyUSBControlInvoke_KeyPressed(e_TellevioKey Key)
        {
            switch (Key)
            {
                case e_TellevioKey.Plus:
                    Plus_Down();
                    break;

                case e_TellevioKey.Minus:
                    Minus_Down();
                    break;

                case e_TellevioKey.Released:
                    Plus_Minus_Up();
                    break;

                case e_TellevioKey.Rotate:
                    Rotate();
                    break;

                case e_TellevioKey.Menu:
                    Menu_LeftClick();
                    break;

                case e_TellevioKey.SaveImage:
                    SaveImage_Click();
                    break;

                case e_TellevioKey.AutoFocus:
                    AutoFocus_LeftClick();
                    break;

                case e_TellevioKey.Modus:
                    Modus();
                    break;

                case e_TellevioKey.Camera:
                    Camera_LeftClick();
                    break;

                case e_TellevioKey.SplitScreen:
                    SplitScreen_Click();
                    break;
            }
        }

        /// <summary>
        /// The LED blinks while autofocus is on and stays lit otherwise.
        /// </summary>
        public void MyUSBControlSetLED()
        {
            if (MyMenu.isAutoFocus())
                MyUSBControl.setLEDStatus(eLED.Blink);
            else
                MyUSBControl.setLEDStatus(eLED.On);
        }
        #endregion
        #region LogHandler
        /// <summary>
        /// Logging must never break the caller; a SystemException from the logger is dropped.
        /// </summary>
        private void WriteLogLine(String s)
        {
            try
            {
                WriteLine(s);
            }
            catch (SystemException)
            {

            }
        }
        #endregion
        #region Types
        /// <summary>
        /// One USB entry from WMI; Vid and Pid stay 0 when the ID cannot be parsed or the entry is
        /// an interface other than the one a supported type expects.
        /// </summary>
        public struct HardwareDetails
        {
            public String Description;
            public String DeviceId;
            public String Caption;
            public UInt32 Vid;
            public UInt32 Pid;

            /// <summary>
            /// Joins the fields with |; X2 prints at least two uppercase hex digits, so 0xA gives
            /// 0A and 0x1234 gives 1234.
            /// </summary>
            public override string ToString()
            {
                String s = Description;
                s += "|";
                s += Caption;
                s += "|";
                s += Vid.ToString("X2");
                s += "|";
                s += Pid.ToString("X2");
                s += "|";
                s += DeviceId;
                return s;
            }
        }

        private delegate void Delegate_AppClose();

        private delegate void Delegate_ShowFPS(String message);

        /// <summary>
        /// Result of GetTaskBarLocation; BOTTOM is also its fallback.
        /// </summary>
        private enum TaskBarLocation
        {
            TOP = 0,
            BOTTOM = 1,
            LEFT = 2,
            RIGHT = 3,
        }

        /// <summary>
        /// These numbers are stored in profiles as SplitScreen_Position and cast back in
        /// ApplyProfilChange, so existing values must keep their numbers.
        /// </summary>
        public enum e_Splitscreen_Position
        {
            Ss_Off = 0,
            Ss_Top = 1,
            Ss_Bottom = 2,
            Ss_Left = 3,
            Ss_Right = 4,
            Ss_Full = 5,
            Ss_SecFull = 6,
        }
        #endregion
    }

}
