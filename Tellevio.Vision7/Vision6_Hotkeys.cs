using System.Xml.Serialization;

namespace Tellevio.Vision7
{
    /// <summary>
    /// The hotkey file Documents\Tellevio\Vision7\Hotkeys.xml, read and written with XmlSerializer
    /// by Hotkeys; Hotkeys.xml next to the exe is its template. The id is the RegisterHotKey id and
    /// the WM_HOTKEY wParam that MainWindow.ExcuteHotkeyFunktion handles.
    /// </summary>
    public class Vision6_Hotkeys
    {
        [XmlElement("Hotkey")]
        public Vision6_HotkeysHotkey[] Hotkey;
    }

    public class Vision6_HotkeysHotkey
    {
        [XmlAttribute]
        public byte id;
        public string Name;
        /// <summary>
        /// System.Windows.Input.Key as a number.
        /// </summary>
        public byte Key;
        [XmlElement("Modifier")]
        public Modifiers[] Modifier;
        public bool Aktivated;
    }

    public enum Modifiers
    {
        MOD_ALT,
        MOD_CONTROL,
        MOD_Shift,
        MOD_Window,
        MOD_NOREPEAT
    }

    /// <summary>
    /// The modifier keys of a hotkey, valued as the RegisterHotKey mask: Alt 1, Strg 2, Shift 4,
    /// Win 8.
    /// </summary>
    public enum HK_PrimKeys
    {
        Alt = 1,
        Strg = 2,
        Alt_Strg = 3,
        Shift = 4,
        Alt_Shift = 5,
        Strg_Shift = 6,
        Win = 8,
        Alt_Win = 9,
        Strg_Win = 10,
        Win_Shift = 12
    }
}
