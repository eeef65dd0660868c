/*
 * Loads hotkey definitions from an XML file, registers the enabled ones with Windows for one
 * window handle, and exposes them as an ICollectionView of HotkeysItem objects for a settings UI.
 * The deserialized Vision6_Hotkeys object is the stored state: registration reads key and
 * modifiers from it, and edits made to the bound items are copied back into it before it is
 * serialized to the same file. Item edits arrive through PropertyChanged, which unregisters a
 * hotkey or tries to register it and reverts the item's flag when Windows refuses. A four-second
 * DispatcherTimer hides the notice TextBlock that is shown after such a refusal, and the finalizer
 * unregisters entries still flagged active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;


namespace Tellevio.Vision7
{
    public class Hotkeys
    {

        /// <summary>
        /// Message number Windows posts to the registered window when one of these hotkeys is
        /// pressed; public so other code can compare incoming messages with it.
        /// </summary>
        static public int WM_HOTKEY = 0x0312;

        /// <summary>
        /// Win32 fsModifiers bit flags that CalcMod ORs together. Alt, Control, Shift and Win add
        /// up to at most 0x000F, so any combined value of 0x4000 or more must contain MOD_NOREPEAT.
        /// </summary>
        static int MOD_ALT = 0x0001;
        static int MOD_CONTROL = 0x0002;
        static int MOD_SHIFT = 0x0004;
        static int MOD_WIN = 0x0008;
        static int MOD_NOREPEAT = 0x4000; //Code 16384


        /// <summary>
        /// Deserialized file contents. Its Hotkey array is indexed directly by
        /// RegisterHotkeys(byte), and it is the object written back by SaveHotkeys(). It stays null
        /// if loading fails.
        /// </summary>
        Vision6_Hotkeys MyHotkeys;

        /// <summary>
        /// SetLastError lets RegisterHotkeys(byte) read the failure code through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);


        private TellevioLogWriteLine WriteLine;


        /// <summary>
        /// Notice shown after activating a hotkey fails; the timer hides it again.
        /// </summary>
        private TextBlock MyHotkeyTextBlock;
        private DispatcherTimer Hotkey_TextBlock_Timer;

        private ResourceDictionary Dict;
        private String Filename;
        private IntPtr Win_Handle;

        /// <summary>
        /// True while the constructor assigns item properties, so those assignments do not reach
        /// the unregister or save logic in PropertyChanged. If loading fails, the constructor
        /// returns before this is cleared.
        /// </summary>
        private bool Init_HK;

        /// <summary>
        /// IDs 0–19 and 30–33 are shown with the resource string "Hotkey_ID" plus the number. Any
        /// other ID, for example 25, keeps the name stored in the XML file.
        /// </summary>
        private String localizeHKName(UInt32 HKID, String HKName, ResourceDictionary dict)
        {
            switch (HKID)
            {
                case 0:
                    return dict["Hotkey_ID0"].ToString();
                case 1:
                    return dict["Hotkey_ID1"].ToString();
                case 2:
                    return dict["Hotkey_ID2"].ToString();
                case 3:
                    return dict["Hotkey_ID3"].ToString();
                case 4:
                    return dict["Hotkey_ID4"].ToString();
                case 5:
                    return dict["Hotkey_ID5"].ToString();
                case 6:
                    return dict["Hotkey_ID6"].ToString();
                case 7:
                    return dict["Hotkey_ID7"].ToString();
                case 8:
                    return dict["Hotkey_ID8"].ToString();
                case 9:
                    return dict["Hotkey_ID9"].ToString();
                case 10:
                    return dict["Hotkey_ID10"].ToString();
                case 11:
                    return dict["Hotkey_ID11"].ToString();
                case 12:
                    return dict["Hotkey_ID12"].ToString();
                case 13:
                    return dict["Hotkey_ID13"].ToString();
                case 14:
                    return dict["Hotkey_ID14"].ToString();
                case 15:
                    return dict["Hotkey_ID15"].ToString();
                case 16:
                    return dict["Hotkey_ID16"].ToString();
                case 17:
                    return dict["Hotkey_ID17"].ToString();
                case 18:
                    return dict["Hotkey_ID18"].ToString();
                case 19:
                    return dict["Hotkey_ID19"].ToString();
                case 30:
                    return dict["Hotkey_ID30"].ToString();
                case 31:
                    return dict["Hotkey_ID31"].ToString();
                case 32:
                    return dict["Hotkey_ID32"].ToString();
                case 33:
                    return dict["Hotkey_ID33"].ToString();
                default:
                    return HKName;
            }
        }

        /// <summary>
        /// The order matters: the file is loaded, active entries are registered, and only then are
        /// the bindable items built. Items therefore already show any entry that was switched off
        /// because registration failed.
        /// </summary>
        public Hotkeys(IntPtr p_Handle, String p_Filename, TextBlock TB, TellevioLogWriteLine p_WriteLine, ResourceDictionary dict)
        {

            this.WriteLine = p_WriteLine;
            this.Win_Handle = p_Handle;
            this.Filename = p_Filename;
            this.Dict = dict;
            this.Init_HK = true;

            // The first run seeds the per-user file from the Hotkeys.xml that sits next to the
            // executable. The existence check means File.Copy never has to overwrite.
            if (!File.Exists(Filename))
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Hotkeys.xml", Filename);

            WriteLine("Load Hotkeys...");

            MyHotkeyTextBlock = TB;
            Hotkey_TextBlock_Timer = new DispatcherTimer();
            Hotkey_TextBlock_Timer.Tick += Hotkey_TextBlock_Timer_Tick;
            // Configured here but not started; PropertyChanged starts it when a registration
            // fails.
            Hotkey_TextBlock_Timer.Interval = new TimeSpan(0, 0, 4);

            try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(Vision6_Hotkeys));

                using (Stream fs = new FileStream(this.Filename, FileMode.Open))
                    MyHotkeys = (Vision6_Hotkeys)mySerializer.Deserialize(fs);

                WriteLine("Load Hotkeys done");
            }

            catch (Exception ex)
            {
                WriteLine("Load Hotkeys failed");
                WriteLine(ex.ToString());
                // On a load error nothing is registered, and MyHotkeyList and MyHotkeys remain
                // null.
                return;
            }

            RegisterHotkeys();

            var HotkeyList = new List<HotkeysItem>();

            foreach (var item in MyHotkeys.Hotkey)
            {
                var MyHotkey = new HotkeysItem();
                // Subscribed before the properties are set, so Init_HK must still be true here.
                MyHotkey.PropertyChanged += PropertyChanged;
                MyHotkey.Name = localizeHKName(item.id, item.Name, dict);
                MyHotkey.ID = item.id;
                MyHotkey.Key = (Key)item.Key;
                MyHotkey.Activated = item.Aktivated;

                var _mod = CalcMod(item.Modifier);
                // Removes the no-repeat bit so only the primary modifiers remain. Example:
                // Control+Shift with no-repeat gives 0x0002|0x0004|0x4000 = 16390, which becomes 6
                // and is cast to the HK_PrimKeys member with that value.
                if (_mod >= MOD_NOREPEAT) _mod -= MOD_NOREPEAT;
                MyHotkey.Primkeys = (HK_PrimKeys)_mod;


                HotkeyList.Add(MyHotkey);
            }

            // SaveHotkeys() later walks this view's SourceCollection, which is this list.
            MyHotkeyList = System.Windows.Data.CollectionViewSource.GetDefaultView(HotkeyList);

            Init_HK = false;

        }

        /// <summary>
        /// One-shot: the timer stops itself after hiding the notice once.
        /// </summary>
        private void Hotkey_TextBlock_Timer_Tick(object sender, EventArgs e)
        {


            MyHotkeyTextBlock.Visibility = Visibility.Hidden;
            Hotkey_TextBlock_Timer.Stop();
        }

        /// <summary>
        /// Ignores events while Init_HK is set and ignores senders that are not HotkeysItem. Any
        /// change other than Activated, such as a new key or modifier set, unregisters the hotkey
        /// and stores it as inactive, so an edited combination only becomes live after it is
        /// activated again.
        /// </summary>
        public void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (!Init_HK && sender is HotkeysItem)
            {

                var _item = (HotkeysItem)sender;
                if (e.PropertyName != "Activated")
                {
                    WriteLine("Deaktivate Hotkey: " + _item.Name + " ProertyName = " + e.PropertyName);
                    _item.Activated = false;

                    UnregisterHotKey(Win_Handle, (int)_item.ID);
                    SaveHotkeys(_item);

                }
                else
                {
                    WriteLine("Change Hotkey: " + _item.Name + " ProertyName = " + e.PropertyName);

                    // The item's Activated value is compared with the stored Aktivated flag for
                    // the entry with the same id, so only a real on/off transition acts.
                    for (byte i = 0; i < MyHotkeys.Hotkey.Length; i++)
                    {

                        if (MyHotkeys.Hotkey[i].id == _item.ID)
                        {
                            if (_item.Activated && this.MyHotkeys.Hotkey[i].Aktivated == false)
                            {
                                // Saving first puts the new key, modifiers and Aktivated=true into
                                // the stored entry, because RegisterHotkeys(i) reads from that
                                // entry and not from the item.
                                SaveHotkeys(_item);
                                if (!RegisterHotkeys(i))
                                {
                                    // On refusal the item is switched back and saved again, so the
                                    // stored flag matches the item. The notice is then shown for
                                    // four seconds.
                                    _item.Activated = false;
                                    SaveHotkeys(_item);
                                    MyHotkeyTextBlock.Visibility = Visibility.Visible;
                                    Hotkey_TextBlock_Timer.Start();
                                }
                            }

                            // check for disabeling
                            if ((_item.Activated == false) && (this.MyHotkeys.Hotkey[i].Aktivated == true))
                            {
                                // A pending failure notice is dismissed along with the hotkey.
                                MyHotkeyTextBlock.Visibility = Visibility.Hidden;
                                Hotkey_TextBlock_Timer.Stop();
                                UnregisterHotKey(Win_Handle, (int)_item.ID);
                                SaveHotkeys(_item);
                            }
                        }
                    }

                }


            }
        }

        /// <summary>
        /// Runs during garbage collection, not at a fixed point. It unregisters only entries whose
        /// stored flag is Aktivated, using the same id that was registered.
        /// </summary>
        ~Hotkeys()
        {

            if (MyHotkeys != null)
            {
                foreach (var HK in MyHotkeys.Hotkey)
                {
                    if (HK.Aktivated)
                    {
                        UnregisterHotKey(Win_Handle, HK.id);
                    }
                }
            }


        }

        /// <summary>
        /// Builds the fsModifiers mask by ORing flags, so duplicates have no effect and an empty
        /// array gives 0. Example: {MOD_ALT, MOD_NOREPEAT} gives 0x4001. Enum values that no case
        /// matches add nothing.
        /// </summary>
        private int CalcMod(Modifiers[] Modifier)
        {
            int _Modifier = 0;
            foreach (var Mod in Modifier)
            {
                switch (Mod)
                {
                    case Modifiers.MOD_ALT:
                        _Modifier |= Hotkeys.MOD_ALT;
                        break;
                    case Modifiers.MOD_CONTROL:
                        _Modifier |= Hotkeys.MOD_CONTROL;
                        break;
                    case Modifiers.MOD_Shift:
                        _Modifier |= Hotkeys.MOD_SHIFT;
                        break;
                    case Modifiers.MOD_Window:
                        _Modifier |= Hotkeys.MOD_WIN;
                        break;
                    case Modifiers.MOD_NOREPEAT:
                        _Modifier |= Hotkeys.MOD_NOREPEAT;
                        break;
                }
            }

            return _Modifier;
        }

        /// <summary>
        /// Called only from the constructor. Each entry flagged active is registered. Entries that
        /// fail are switched off and collected, and they are then listed by localized name in a
        /// single warning box between two resource text lines.
        /// </summary>
        private void RegisterHotkeys()
        {
            WriteLine("Register Hotkeys ...");

            List<Vision6_HotkeysHotkey> myError = new List<Vision6_HotkeysHotkey>();

            for (byte index = 0; index < MyHotkeys.Hotkey.Length; index++)
            {
                // Short-circuit evaluation means inactive entries are never passed to
                // RegisterHotKey.
                if ((MyHotkeys.Hotkey[index].Aktivated == true) && !(RegisterHotkeys(index)))
                {
                    MyHotkeys.Hotkey[index].Aktivated = false;
                    myError.Add(MyHotkeys.Hotkey[index]);

                }
            }


            if (myError.Count > 0)
            {
                String T = "";

                foreach (var item in myError)
                {
                    T = T + localizeHKName(item.id, item.Name,Dict) + Environment.NewLine;
                }
                MessageBox.Show(Dict["Hotkey_Note_Inactive_l1"].ToString() + Environment.NewLine + T + Environment.NewLine + Dict["Hotkey_Note_Inactive_l2"].ToString(),
                     Dict["Hotkey_Note_Inactive_caption"].ToString(), MessageBoxButton.OK, MessageBoxImage.Warning);
                // Stores the deactivations. MyHotkeyList is still null at this point, so only the
                // model is serialized and no item values are copied.
                this.SaveHotkeys();
            }

            WriteLine("Register Hotkeys done");



        }

        /// <summary>
        /// The entry's id is used as the Win32 hotkey id, and UnregisterHotKey elsewhere depends on
        /// it. The stored Key byte is a WPF Key, so it is converted to a virtual-key code before
        /// the call.
        /// </summary>
        private bool RegisterHotkeys(byte index)
        {
            if (!(RegisterHotKey(Win_Handle, MyHotkeys.Hotkey[index].id, CalcMod(MyHotkeys.Hotkey[index].Modifier), KeyInterop.VirtualKeyFromKey((Key)MyHotkeys.Hotkey[index].Key))))
            {
                int error = Marshal.GetLastWin32Error();
                WriteLine("Failed to Register Hotkey " + MyHotkeys.Hotkey[index].Name + " Fehler: " + error.ToString());
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Copies one bindable item into every stored entry with the same id, rebuilding the
        /// Modifier array from Primkeys. It does not touch the Windows registration; callers handle
        /// that.
        /// </summary>
        private void SaveHotkeys(HotkeysItem HKI)
        {
            foreach (var item in MyHotkeys.Hotkey)
            {
                if (HKI.ID == item.id)
                {
                    item.Name = HKI.Name;
                    // WPF Key is stored as a byte, matching the (Key) cast used when loading.
                    item.Key = (byte)HKI.Key;
                    // Kept when Primkeys matches none of the cases below; the array then holds one
                    // default-valued element.
                    Modifiers[] ModList = new Modifiers[1];
                    // IDs 0 and 1 (zoom in and out) are stored without MOD_NOREPEAT, so Windows
                    // keeps sending WM_HOTKEY while the combination is held. Every other ID gets
                    // MOD_NOREPEAT added.
                    if ((HKI.ID == 0) || (HKI.ID == 1))
                    {
                        switch (HKI.Primkeys)
                        {
                            case HK_PrimKeys.Alt:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT };
                                break;

                            case HK_PrimKeys.Alt_Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT, Modifiers.MOD_Shift };
                                break;

                            case HK_PrimKeys.Alt_Strg:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT, Modifiers.MOD_CONTROL };
                                break;

                            case HK_PrimKeys.Alt_Win:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT, Modifiers.MOD_Window };
                                break;

                            case HK_PrimKeys.Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_Shift };
                                break;

                            case HK_PrimKeys.Strg:
                                ModList = new Modifiers[] { Modifiers.MOD_CONTROL };
                                break;

                            case HK_PrimKeys.Strg_Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_CONTROL, Modifiers.MOD_Shift };
                                break;

                            case HK_PrimKeys.Strg_Win:
                                ModList = new Modifiers[] { Modifiers.MOD_CONTROL, Modifiers.MOD_Window };
                                break;

                            case HK_PrimKeys.Win:
                                ModList = new Modifiers[] { Modifiers.MOD_Window };
                                break;

                            case HK_PrimKeys.Win_Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_Window, Modifiers.MOD_Shift };
                                break;
                        }
                    }
                    else
                    {
                        switch (HKI.Primkeys)
                        {
                            case HK_PrimKeys.Alt:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Alt_Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT, Modifiers.MOD_Shift, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Alt_Strg:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT, Modifiers.MOD_CONTROL, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Alt_Win:
                                ModList = new Modifiers[] { Modifiers.MOD_ALT, Modifiers.MOD_Window, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_Shift, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Strg:
                                ModList = new Modifiers[] { Modifiers.MOD_CONTROL, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Strg_Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_CONTROL, Modifiers.MOD_Shift, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Strg_Win:
                                ModList = new Modifiers[] { Modifiers.MOD_CONTROL, Modifiers.MOD_Window, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Win:
                                ModList = new Modifiers[] { Modifiers.MOD_Window, Modifiers.MOD_NOREPEAT };
                                break;

                            case HK_PrimKeys.Win_Shift:
                                ModList = new Modifiers[] { Modifiers.MOD_Window, Modifiers.MOD_Shift, Modifiers.MOD_NOREPEAT };
                                break;
                        }
                    }
                    // The array replaces the old one, and CalcMod reads it the next time this
                    // entry is registered.
                    item.Modifier = ModList;
                    item.Aktivated = HKI.Activated;
                }
            }
        }

        /// <summary>
        /// Copies every item from the view into the model first, so unsaved edits are included,
        /// then overwrites the file. Failures are only logged, and the in-memory state is left as
        /// it is.
        /// </summary>
        public void SaveHotkeys()
        {
            WriteLine("Save Hotkeys ...");

            if (MyHotkeyList != null)
            {
                HotkeysItem HKI;
                foreach (var item in MyHotkeyList.SourceCollection)
                {
                    HKI = (HotkeysItem)item;
                    this.SaveHotkeys(HKI);
                }
            }

            try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(Vision6_Hotkeys));


                // StreamWriter creates the file or truncates an existing one, so the whole
                // document is rewritten.
                System.IO.TextWriter writer = new System.IO.StreamWriter(Filename);
                mySerializer.Serialize(writer, MyHotkeys);
                writer.Close();

                WriteLine("Save Hotkeys done.");

            }

            catch (Exception ex)
            {
                WriteLine("Save Hotkeys failed");
                WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Bindable view over the HotkeysItem list. It is null when loading failed and while the
        /// constructor is still running.
        /// </summary>
        public System.ComponentModel.ICollectionView MyHotkeyList { get; private set; }
    }
}
