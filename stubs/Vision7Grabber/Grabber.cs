// STAND-IN for the native Vision7 grabber engine (C++/CLI: Media Foundation capture, Direct3D 9
// rendering, camera control). That engine is a device driver and a renderer and is not rebuilt
// here. This stand-in has exactly the members the program calls. It has no camera: the device list
// and the format lists are empty, Start_Capture and ResetDirectX return IntPtr.Zero (the program
// then reports the missing camera itself), and no frame is ever rendered or counted. It keeps the
// values it is sent, per camera. CheckLicence always refuses: the licence check stays in force.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

namespace Tellevio.Vision7Grabber
{
    public enum eDeviceType
    {
        Kamera,
        Tellevio_Kamera,
        UVC_Kamera,
        UVC_Interface,
        Tellevio_USB3,
        cctv_usb3,
        minisystems_MK_I,
        e_PK6,
        e_Dummy
    }

    public enum eCamCommand
    {
        CAMERA_ZOOM,
        CAMERA_UNZOOM,
        CAMERA_STOP,
        Belichtungszeit_Gleitend,
        Belichtungszeit_Fix,
        Belichtungszeit_Auto,
        Saettigung,
        Aufloesung,
        Farbverstaerkung,
        Auto_Fokus,
        Man_Fokus
    }

    public enum eVideoCommand
    {
        Helligkeit,
        Kontrast,
        FK_Helligkeit,
        FK_Kontrast,
        GS_Helligkeit,
        GS_Kontrast,
        Bildkorrektur,
        Schwelle,
        Steilheit,
        DRehung,
        DRotieren,
        VModus,
        IR_Steuerung,
        Stabilisator,
        Abweichung,
        Toleranz,
        CCU_OFFSET_Horizontal,
        CCU_OFFSET_Vertical
    }

    /// <summary>
    /// Stored in the profile as a byte; 0 (Vollbild, one camera full screen) is the default.
    /// </summary>
    public enum eKameraTeilung
    {
        Vollbild,
        Horizontal,
        Vertical,
        PiP
    }

    /// <summary>
    /// Corner of the picture-in-picture, stored in the profile as a byte; 0 is the default.
    /// </summary>
    public enum eKT_PIP
    {
        oben_links,
        unten_links,
        oben_rechts,
        unten_rechts
    }

    public enum eOverlayType
    {
        Live_Capture,
        Multi_Monitor
    }

    public class sDevice
    {
        public string name;
        public eDeviceType type;
        public string SYMBOLIC_LINK;
        public string DeviceID;
        public string DevicePath;
    }

    public class Grabber
    {
        public struct sVision7_Supportet_Devices
        {
            public eDeviceType Type;
            public uint VID;
            public uint PID;
        }

        /// <summary>
        /// The USB devices the engine drives; empty, since the stand-in drives none.
        /// </summary>
        public List<sVision7_Supportet_Devices> Vision7_Supportet_Devices = new List<sVision7_Supportet_Devices>();

        private string Lizenz;
        private IntPtr Hwnd;
        private byte AktKamera = 1;
        private sDevice[] Geraete = new sDevice[3];
        private int[] Subtyp = new int[3];
        private Dictionary<eCamCommand, int>[] KameraWerte = { null, new Dictionary<eCamCommand, int>(), new Dictionary<eCamCommand, int>() };
        private Dictionary<eVideoCommand, int>[] VideoWerte = { null, new Dictionary<eVideoCommand, int>(), new Dictionary<eVideoCommand, int>() };
        private Color[] Vordergrund = new Color[3];
        private Color[] Hintergrund = new Color[3];
        private eKameraTeilung KameraTeilung;
        private eKT_PIP PIP_Position;
        private byte PIP_Groesse;
        private bool FrameRateMax25;
        private bool ZoomText;
        private bool SuperNova;
        private int[] OverlayPosition = new int[5];
        private int OverlayBreite;
        private int OverlayHoehe;
        private bool OverlayAn;

        public Grabber(string licence)
        {
            Lizenz = licence;
        }

        public bool CheckLicence()
        {
            return false;
        }

        public void setHWND(IntPtr hwnd)
        {
            Hwnd = hwnd;
        }

        public List<sDevice> getDeviceList()
        {
            return new List<sDevice>();
        }

        public void setDevice(int cam, sDevice dev)
        {
            Geraete[cam] = dev;
        }

        public List<string> getSubtypes(int cam)
        {
            return new List<string>();
        }

        public void setSubtype(int cam, int index)
        {
            Subtyp[cam] = index;
        }

        public void SetFrameRateMaxTo25(bool on)
        {
            FrameRateMax25 = on;
        }

        public IntPtr Start_Capture()
        {
            return IntPtr.Zero;
        }

        public IntPtr ResetDirectX()
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// 0: no new frame.
        /// </summary>
        public int RenderFrame()
        {
            return 0;
        }

        /// <summary>
        /// Frames rendered so far.
        /// </summary>
        public int getFPS()
        {
            return 0;
        }

        /// <summary>
        /// E_FAIL: there is no renderer to show an overlay.
        /// </summary>
        public int CreateOverlay()
        {
            return unchecked((int)0x80004005);
        }

        public void Close()
        {
            Geraete = new sDevice[3];
            OverlayAn = false;
        }

        public bool CheckDeviceLost(IntPtr lParam)
        {
            return false;
        }

        public void ZoomTextStateChange(bool on)
        {
            ZoomText = on;
        }

        public void SuperNovaStateChange(bool on)
        {
            SuperNova = on;
        }

        /// <summary>
        /// Nothing is written: there is no frame.
        /// </summary>
        public void SaveImage(string fileName)
        {
        }

        public bool isOverlayavailable()
        {
            return false;
        }

        public bool isOverlayInUse()
        {
            return false;
        }

        public bool IsMultiMonitorOverlaySupported()
        {
            return false;
        }

        public eOverlayType OverlayType()
        {
            return eOverlayType.Live_Capture;
        }

        public int getScreenWidth()
        {
            return (int)SystemParameters.PrimaryScreenWidth;
        }

        public int getScreenHeight()
        {
            return (int)SystemParameters.PrimaryScreenHeight;
        }

        public void setOverlayPosition(int left, int top, int bottom, int right, int monitor)
        {
            OverlayPosition = new int[] { left, top, bottom, right, monitor };
        }

        public void setOverlaySize(int width, int height)
        {
            OverlayBreite = width;
            OverlayHoehe = height;
        }

        public void EnableOverlay(bool on)
        {
            OverlayAn = on;
        }

        /// <summary>
        /// Type of the first camera; Kamera while none is set.
        /// </summary>
        public eDeviceType getControlType()
        {
            return Geraete[1] != null ? Geraete[1].type : eDeviceType.Kamera;
        }

        public int getCamAnz()
        {
            return (Geraete[1] != null ? 1 : 0) + (Geraete[2] != null ? 1 : 0);
        }

        /// <summary>
        /// Two cameras are set and previewed at once.
        /// </summary>
        public bool is2PreviewSystem()
        {
            return getCamAnz() == 2;
        }

        /// <summary>
        /// The only camera is an MK I.
        /// </summary>
        public bool isMKIOnly()
        {
            return getCamAnz() == 1 && getControlType() == eDeviceType.minisystems_MK_I;
        }

        public void ChangeCam(byte cam)
        {
            AktKamera = cam;
        }

        public void SendCamCommand(eCamCommand cmd, int value)
        {
            SendCamCommand(AktKamera, cmd, value);
        }

        public void SendCamCommand(byte cam, eCamCommand cmd, int value)
        {
            KameraWerte[cam][cmd] = value;
        }

        public void SendVideoCommand(eVideoCommand cmd, int value)
        {
            SendVideoCommand(AktKamera, cmd, value);
        }

        public void SendVideoCommand(byte cam, eVideoCommand cmd, int value)
        {
            VideoWerte[cam][cmd] = value;
        }

        /// <summary>
        /// The engine recomputes its colour tables from the values sent; there are none here.
        /// </summary>
        public void CalcTable()
        {
        }

        public void setColor(Color fore, Color back)
        {
            setColor(AktKamera, fore, back);
        }

        public void setColor(byte cam, Color fore, Color back)
        {
            Vordergrund[cam] = fore;
            Hintergrund[cam] = back;
        }

        public void setKameraTeilung(eKameraTeilung kt)
        {
            KameraTeilung = kt;
        }

        public void setPIPPostion(eKT_PIP pos)
        {
            PIP_Position = pos;
        }

        public void setPIPSize(byte size)
        {
            PIP_Groesse = size;
        }
    }
}
