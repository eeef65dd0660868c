/*
 * Holds picture settings for one or two camera channels, sends them to a frame grabber as
 * commands, and drives a WPF menu made of a label, a progress bar and a reading line. The
 * constructor reads an XML settings file into MyOptions and fills gaps with CheckMyOptions and
 * CheckProfilData. Load_Profile applies one stored profile, and SaveProfil writes values back only
 * when they differ. Input arrives through next, Plus, Minus and ChangeValue, which change the
 * field set picked by the device id, send it at once and refresh the bar through GetValue. One
 * DispatcherTimer, restarted on input, hides the menu two seconds later.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Windows;
using System.Xml.Serialization;

namespace Tellevio.Vision7
{
    /// <summary>
    /// Holds the picture settings for up to two cameras, sends them to the grabber and drives the
    /// on-screen menu and the reading line. Every per-camera setting exists twice: the plain fields
    /// belong to camera 1 and the Cam2_ fields to camera 2. Methods without a camera id pick the
    /// set with (p_DeviceID &gt; 1 &amp;&amp; is2PreviewSystem()) || isMKIOnly(), so an MK I-only
    /// system always works on the Cam2_ set. Methods that take a camera id store by that id. On an
    /// MK I-only system they store in the Cam2_ set and address channel 1. Brightness and contrast
    /// are kept separately for each colour mode, so switching the mode restores that mode's last
    /// values. Schaerfe, Saettigung and Farbverstaerkung have a single copy that both cameras
    /// share.
    /// </summary>
    public class OSDMenu
    {
        #region Enum
        /// <summary>
        /// Stored as a byte in Picture.Stabilisator and shown as 0..3 in the OSD, so the members
        /// must keep their order.
        /// </summary>
        public enum e_Bildstabilisator
        {
            Aus,
            Gering,
            Mittel,
            Hoch
        }

        /// <summary>
        /// Stored as a byte in Picture.Rotation, so reordering the members changes the meaning of
        /// saved profiles.
        /// </summary>
        public enum e_Rotate
        {
            None,
            Spiegeln,
            Kopfstellen,
            Spiegeln_Kopfstellen
        }

        /// <summary>
        /// Stored as a byte in Picture.Modus, so reordering the members changes the meaning of
        /// saved profiles.
        /// </summary>
        public enum e_Modus
        {
            Echtfarbe,
            Graustufen,
            Falschfarbe
        }

        /// <summary>
        /// None means the OSD is closed. ShowTimer_Tick and CloseMenu reset the position to it.
        /// </summary>
        public enum e_Menupos
        {
            None,
            Kontrast,
            Helligkeit,
            Saettigung,
            Farbverstaerkung,
            Farbe,
            Schwelle,
            Steilheit,
            Belichtungszeit,
            Schaerfe,
            Bildstabilisator,
            Transparenz,
            Groesse,
            Powermanagement
        }

        /// <summary>
        /// What the buttons of the main window act on: Main while the OSD is closed, Screen while
        /// an entry is open (see getMenuPos). Image70 and Video50 are not reported.
        /// </summary>
        public enum e_Menu_Pos
        {
            Main,
            Screen,
            Image70,
            Video50
        }

        public enum e_AutoFocusFkt
        {
            Automatisch,
            OnePush,
            On_Off
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Carries no arguments, so a handler that needs the new mode has to read it back
        /// afterwards, for example through GetModus, which answers for the camera chosen by the
        /// device-id rule.
        /// </summary>
        public delegate void OnChangeModusEventHandler();
        /// <summary>
        /// Receives the profile just loaded, so the window can apply its Window block.
        /// </summary>
        public delegate void del_WindowChange(Tellevio_Vision7Profil profil);
        #endregion

        #region Events
        /// <summary>
        /// Raised at the end of every ChangeModus call, after the mode commands have been sent.
        /// </summary>
        public event OnChangeModusEventHandler ChangeModusEvent;
        #endregion

        #region Konstanten
        /// <summary>
        /// Brightness runs from -250 to 250 in steps of 10 and contrast from -125 to 125 in steps
        /// of 5, so both have 51 positions. The OSD bar and the profile file use the shifted scale
        /// 0..50, computed as (value + |min|) / step. On that scale, 0 shows and is stored as 25,
        /// the minimum as 0 and the maximum as 50. Load_Profile, SetHelligkeit and SetKontrast
        /// apply the inverse, (stored - 25) * step.
        /// </summary>
        private const int Helligkeit_min = -250;
        private const int Helligkeit_step = 10;
        private const int Helligkeit_max = 250;
        private const int Kontrast_min = -125;
        private const int Kontrast_step = 5;
        private const int Kontrast_max = 125;
        /// <summary>
        /// Bounds of the raw threshold. Minus and ChangeValue use Schwelle_min as the floor. At the
        /// top, Plus relies on the cap inside ConvertSliderToSchwelle, and ChangeValue sets
        /// Schwelle_max directly once the slider result reaches Schwelle_OSD_max.
        /// </summary>
        private const int Schwelle_min = 0;
        private const int Schwelle_max = 255;
        /// <summary>
        /// Slider position of threshold 255 under ConvertSchwelleToSlider. The stored threshold
        /// runs 0..255, while the OSD shows and steps it on 0..117.
        /// </summary>
        private const int Schwelle_OSD_max = 117;
        /// <summary>
        /// Steepness moves in steps of 1 within 0..35. Plus and Minus stop at these bounds,
        /// ChangeValue clamps to them, and GetValue uses Steilheit_max as the bar maximum.
        /// SetSteilheit itself stores any byte it is given.
        /// </summary>
        private const int Steilheit_min = 0;
        private const int Steilheit_max = 35;
        /// <summary>
        /// Sharpness bounds, also used as the bar range in GetValue. ChangeValue reuses
        /// Schaerfe_max, which is 15, as the upper bound for the OSD size, so this constant limits
        /// two separate settings.
        /// </summary>
        private const int Schaerfe_min = 0;
        private const int Schaerfe_max = 15;
        /// <summary>
        /// Exposure 0 means automatic exposure; 1..21 are fixed values sent with
        /// Belichtungszeit_Fix.
        /// </summary>
        private const int Belichtungszeit_min = 0;
        private const int Belichtungszeit_max = 21;
        /// <summary>
        /// Saturation and colour gain are stepped by 1 within 0..14.
        /// </summary>
        private const int Saettigung_min = 0;
        private const int Saettigung_max = 14;
        private const int Farbverstaerkung_min = 0;
        private const int Farbverstaerkung_max = 14;
        private const int Transparenz_min = 0;
        private const int Transparenz_max = 50;
        private const int Groesse_min = 0;
        private const int Groesse_max = 10;
        #endregion

        #region Public Variable
        /// <summary>
        /// Bounds of the sizes for which the Size setter has layout entries.
        /// </summary>
        public int Size_Max = 15;
        /// <summary>
        /// ChangeValue bounds the OSD size with the literal 5 and with Schaerfe_max, and both equal
        /// these fields. Changing Size_Min or Size_Max alone therefore does not change the range
        /// that ChangeValue allows.
        /// </summary>
        public int Size_Min = 5;
        #endregion

        #region Private Variable
        /// <summary>
        /// Receives every video, camera and colour command. The constructor already calls setColor
        /// and the CCU setters through it, so it must be a working instance before the constructor
        /// runs.
        /// </summary>
        private Tellevio.Vision7Grabber.Grabber Grabber = null;
        /// <summary>
        /// Holds the captions and value labels shown in the OSD. ToString, GetValue_ToString,
        /// ChangeValue and Load_Profile read it by key and turn each entry into text with ToString.
        /// </summary>
        private ResourceDictionary Dict = null;
        /// <summary>
        /// One timer shared by next, Plus, Minus, ChangeColor and ShowText_OSD. Each of them
        /// restarts it with Stop followed by Start, and its Tick handler closes the menu and resets
        /// the position.
        /// </summary>
        private DispatcherTimer ShowTimer = null;
        /// <summary>
        /// Shows the caption of the open entry or free text from ShowText_OSD. next reads its
        /// Visibility to decide whether the menu is being opened or advanced, so code that hides it
        /// also changes how the next call behaves.
        /// </summary>
        private Label OSDLabel = null;
        /// <summary>
        /// Shows the value of the open entry. GetValue rewrites its Minimum, Maximum, Visibility
        /// and Margin on every call, and Tag carries the text produced by GetValue_ToString.
        /// </summary>
        private ProgressBar PB_OSD = null;
        /// <summary>
        /// Line drawn over the picture. Size sets its thickness, Read_Line_On_Off its visibility,
        /// and ChangeModus and ChangeColor its stroke colour.
        /// </summary>
        private Line Read_Line = null;
        /// <summary>
        /// Deserialised settings file with the profile array and the global Einstellungen block.
        /// The constructor ends with CheckProfilData, so after construction the first four
        /// profiles, their blocks and Einstellungen are not null.
        /// </summary>
        private Tellevio_Vision7 MyOptions = null;
        /// <summary>
        /// Called by Load_Profile with the profile that has just been applied. It is invoked
        /// without a null check, so the constructor must receive a delegate whenever profiles are
        /// loaded.
        /// </summary>
        private del_WindowChange WindowChange = null;
        /// <summary>
        /// Log output for progress and error text. The constructor calls it before any other work
        /// that could fail, so it must be set from the start.
        /// </summary>
        private TellevioLogWriteLine WriteLine = null;

        /// <summary>
        /// Single settings file used by the constructor, LoadProfilData, FactoryReset and
        /// SaveProfil. The constructor fills it in; before that it is empty.
        /// </summary>
        private String MyOptionsPath = "";

        /// <summary>
        /// Picture folder. The constructor sets it below the Documents folder and creates it; a new
        /// Einstellungen block takes it as its SaveImageFolder, and Load_Profile later replaces it
        /// with the file's value.
        /// </summary>
        private String p_Save_Image_Folder = "";
        /// <summary>
        /// Stays null until Load_Profile copies the settings language or the Language setter runs.
        /// While it is null or empty, the Language getter reads the value from MyOptions instead.
        /// </summary>
        private String p_Language = null;

        #region Kamera
        /// <summary>
        /// Camera number last assigned through the Kamera property. SaveProfil stores it as
        /// Camera.Camera, and ChangeCam toggles it between 1 and 2.
        /// </summary>
        private Byte p_Kamera = 1;
        /// <summary>
        /// 1 or 2. The Kamera setter sets it to 2 only for camera numbers above 1 on a two-preview
        /// system.
        /// </summary>
        private Byte p_DeviceID = 1;
        /// <summary>
        /// Backing values for split mode and picture-in-picture. The properties send each
        /// assignment to the grabber, Grabber_Init re-assigns them, and SaveProfil stores them as
        /// bytes of the grabber enums.
        /// </summary>
        private Tellevio.Vision7Grabber.eKameraTeilung p_Kamerateilung = Tellevio.Vision7Grabber.eKameraTeilung.Vollbild;
        private Tellevio.Vision7Grabber.eKT_PIP p_PiP_Position = Tellevio.Vision7Grabber.eKT_PIP.oben_rechts;
        /// <summary>
        /// PiP size byte sent through setPIPSize. It is passed on and saved as is, without any
        /// conversion.
        /// </summary>
        private Byte p_PiP_Size = 0;
        /// <summary>
        /// OSD opacity on a 0..1 scale. ChangeValue steps it in hundredths and keeps it within
        /// 0..1, and SaveProfil stores it as Einstellungen.Transparenz.
        /// </summary>
        private Double p_Opacity = 0.25;
        /// <summary>
        /// The constructor sets this field directly, so the label, bar and line keep their initial
        /// layout until the Size property is assigned, which Load_Profile and ChangeValue do.
        /// </summary>
        private Byte p_Size = 10;
        /// <summary>
        /// Copied from and saved to Einstellungen.TabletModus. The constructor sets it to false,
        /// while a newly created Einstellungen block holds true.
        /// </summary>
        private Boolean p_TabletModus = false;
        /// <summary>
        /// Backing field of OneTwo_Prim_Funktion, saved as Einstellungen.OneTwo_PrimFkt. The
        /// constructor assigns true through the property, so the initial false above does not last.
        /// </summary>
        private Boolean p_12_Prim_Funktion = false;
        /// <summary>
        /// The setters send the top offset with CCU_OFFSET_Horizontal and the left offset with
        /// CCU_OFFSET_Vertical, each converted from UInt32 to Int32.
        /// </summary>
        private UInt32 p_CCU_Offset_Top = 0;
        private UInt32 p_CCU_Offset_Left = 0;
        #endregion

        /* Allgemein */
        private Boolean p_PowerManagement = false;

        /// <summary>
        /// True while Load_Profile runs; a second call during that time returns false.
        /// </summary>
        private Boolean Loading_Profile = false;

        /// <summary>
        /// Current OSD position; it is None while the OSD is closed.
        /// </summary>
        private e_Menupos Menupos = e_Menupos.None;
        /// <summary>
        /// Copied from and saved to Einstellungen.Profile3 through the Profile3 property.
        /// </summary>
        private Boolean p_Profiel3 = false;

        #region Kamerabild 1
        /// <summary>
        /// Index 0..11 into the colour pair table of ChangeColor.
        /// </summary>
        private Byte Farbpos = 0;
        /// <summary>
        /// Mode of camera 1. It selects which of the three brightness and contrast pairs Plus,
        /// Minus, GetValue, SetHelligkeit and SetKontrast act on, and which Abweichung and Toleranz
        /// pair SetBilstabilisator sends.
        /// </summary>
        private e_Modus Modus = e_Modus.Echtfarbe;
        /// <summary>
        /// When false, ChangeModus turns a requested grey scale into pseudo colour and the mode
        /// cycle skips grey scale. Load_Profile copies it from Einstellungen.Grayscale_available.
        /// </summary>
        private Boolean p_Graustufen_verfuegbar = false;
        /// <summary>
        /// Focus flag of camera 1. true is sent as Auto_Fokus and false as Man_Fokus, and
        /// SaveProfil stores it as Camera.AutoFocus.
        /// </summary>
        private Boolean AutoFocus = false;
        /// <summary>
        /// Rotation of camera 1, sent as the two flags DRehung and DRotieren and stored as a byte
        /// in Picture.Rotation.
        /// </summary>
        private e_Rotate RotateType = e_Rotate.None;

        /// <summary>
        /// Brightness and contrast of camera 1 in true colour, on the device scale: brightness
        /// -250..250 in steps of 10 and contrast -125..125 in steps of 5. They are sent with the
        /// plain Helligkeit and Kontrast commands.
        /// </summary>
        private int Helligkeit = 0;
        private int Kontrast = 0;
        private int Pseudo_Helligkeit = 0;
        /// <summary>
        /// Pair for pseudo colour, sent with the FK_ commands. It is kept apart from the
        /// true-colour pair, so switching the mode restores each mode's own values.
        /// </summary>
        private int Pseudo_Kontrast = 0;
        /// <summary>
        /// Pair for grey scale, sent with the GS_ commands, on the same scale as the true-colour
        /// pair.
        /// </summary>
        private int Graustufen_Helligkeit = 0;
        private int Graustufen_Kontrast = 0;
        /// <summary>
        /// One copy shared by both cameras. It is sent with the Aufloesung command, and
        /// Load_Profile and SaveProfil take it from and store it in Einstellungen.Adture, not in a
        /// profile.
        /// </summary>
        private Byte Schaerfe = 10;
        /// <summary>
        /// Raw threshold 0..255; the OSD shows it on the 0..117 slider scale.
        /// </summary>
        private Byte Schwelle = 120;
        /// <summary>
        /// Steepness for pseudo colour, 0..35, sent with the Steilheit command and stored as
        /// PseudoColor_Options.Steepness.
        /// </summary>
        private Byte Steilheit = 20;
        /// <summary>
        /// 0 means automatic exposure; 1..21 are fixed values.
        /// </summary>
        private Byte Belichtungszeit = 8;
        /// <summary>
        /// Saturation and colour gain are shared by both cameras like Schaerfe. Load_Profile reads
        /// them from Einstellungen.ColorHue and ColorGain, and SaveProfil writes them back there.
        /// </summary>
        private Byte Saettigung = 8;
        private Byte Farbverstaerkung = 8;
        /// <summary>
        /// Stabiliser level of camera 1. SetBilstabilisator stores it and sends the Abweichung and
        /// Toleranz values that belong to the level and the mode.
        /// </summary>
        private e_Bildstabilisator p_Bilstabilisator = e_Bildstabilisator.Aus;

        /// <summary>
        /// Reading-line state. SaveProfil stores it in the profile's Window block, and the
        /// Read_Line_On_Off property shows or collapses the line.
        /// </summary>
        private Boolean p_Read_Line_On_Off = false;
        /// <summary>
        /// Reading-line position, stored and saved with the profile. Assigning it through
        /// Read_Line_Pos does not move Read_Line.
        /// </summary>
        private int p_Read_Line_Pos = 5;

        /// <summary>
        /// Current colour pair of camera 1, set by ChangeColor. In pseudo colour the foreground
        /// also becomes the reading-line colour.
        /// </summary>
        private System.Drawing.Color ForeGroundColor = System.Drawing.Color.Black;
        private System.Drawing.Color BackGroundColor = System.Drawing.Color.Yellow;

        /// <summary>
        /// Image-correction flag of camera 1. The Korrektur setter and ChangeModus send it as 4 for
        /// on and 0 for off.
        /// </summary>
        private Boolean p_Korrektur = false;

        #endregion
        #region Kamerabild 2
        /// <summary>
        /// The Cam2_ set has the same meaning and ranges as the camera 1 fields. It is used for
        /// camera 2 on a two-preview system and for the single camera whenever isMKIOnly() is true.
        /// </summary>
        private Byte Cam2_Farbpos = 0;
        private e_Modus Cam2_Modus = e_Modus.Echtfarbe;
        private Boolean Cam2_AutoFocus = false;
        private e_Rotate Cam2_RotateType = e_Rotate.None;

        /// <summary>
        /// Camera 2 brightness and contrast per mode, on the same device scale as camera 1 and sent
        /// with the same plain, FK_ and GS_ commands.
        /// </summary>
        private int Cam2_Helligkeit = 0;
        private int Cam2_Kontrast = 0;
        private int Cam2_Pseudo_Helligkeit = 0;
        private int Cam2_Pseudo_Kontrast = 0;
        private int Cam2_Graustufen_Helligkeit = 0;
        private int Cam2_Graustufen_Kontrast = 0;
        /// <summary>
        /// Camera 2 threshold, steepness and exposure. They have the same defaults as the camera 1
        /// fields and are saved in the Cam2_ blocks of the profile.
        /// </summary>
        private Byte Cam2_Schwelle = 120;
        private Byte Cam2_Steilheit = 20;
        private Byte Cam2_Belichtungszeit = 8;
        /// <summary>
        /// Stabiliser level of camera 2. SetBilstabilisator sends it to channel 2, or to channel 1
        /// when isMKIOnly() is true.
        /// </summary>
        private e_Bildstabilisator Cam2_Bilstabilisator = e_Bildstabilisator.Aus;

        /// <summary>
        /// Colour pair of camera 2. In pseudo colour its foreground colours the reading line
        /// whenever the Cam2_ set is the active one.
        /// </summary>
        private System.Drawing.Color Cam2_ForeGroundColor = System.Drawing.Color.Black;
        private System.Drawing.Color Cam2_BackGroundColor = System.Drawing.Color.Yellow;

        /// <summary>
        /// Image-correction flag of camera 2, saved as Cam2_PseudoColor_Options.Correction.
        /// </summary>
        private Boolean p_Cam2_Korrektur = false;
        #endregion
        #endregion

        /// <summary>
        /// Resets all settings to built-in defaults, creates the picture folder, loads the settings
        /// file and fills any missing parts with defaults. The grabber receives the colour pairs
        /// and the CCU offsets during construction, so it must be ready when this runs. ShowTimer
        /// is created last, and next, Plus, Minus and ShowText_OSD all use it.
        /// </summary>
        public OSDMenu(Tellevio.Vision7Grabber.Grabber p_Grabber, ResourceDictionary p_dict, Label p_OSDLabel, ProgressBar p_PB_OSD, Line p_Read_Line, del_WindowChange p_Delegate,TellevioLogWriteLine pWriteLine)
        {
            this.Dict = p_dict;
            this.WriteLine = pWriteLine;
            // Has to be set before the setColor calls and the CCU property assignments further
            // down, because they send to the grabber immediately.
            this.Grabber = p_Grabber;
            this.OSDLabel = p_OSDLabel;
            this.PB_OSD = p_PB_OSD;
            this.Read_Line = p_Read_Line;
            this.WindowChange = p_Delegate;
            // The menu starts closed, so the first call to next opens it at its entry point rather
            // than advancing a chain.
            this.Menupos = e_Menupos.None;
            this.p_Profiel3 = false;
            this.Farbpos = 0;
            this.p_Graustufen_verfuegbar = false;
            this.Modus = e_Modus.Echtfarbe;

            // These fields are written directly, not through the Kamera property, so no device
            // initialisation runs during construction.
            this.p_Kamera = 1;
            this.p_DeviceID = 1;
            this.AutoFocus = false;

            this.p_Korrektur = false;

            #region Bild 1 Variable initialisieren
            // The per-camera defaults set here only partly match what CheckProfilData writes for a
            // missing block. Both use exposure 8 and steepness 20, but a new profile block uses
            // threshold 127 where this uses 120.
            this.RotateType = e_Rotate.None;
            
            this.Helligkeit = 0;
            this.Kontrast = 0;
            this.Pseudo_Helligkeit = 0;
            this.Pseudo_Kontrast = 0;
            this.Graustufen_Helligkeit = 0;
            this.Graustufen_Kontrast = 0;
            this.Schaerfe = 10;
            this.Schwelle = 120;
            this.Steilheit = 20;
            this.Belichtungszeit = 8;
            this.Saettigung = 8;
            this.Farbverstaerkung = 8;
            // The stabiliser starts off, so no Abweichung or Toleranz values are sent until a
            // profile or the OSD selects a level.
            this.p_Bilstabilisator = e_Bildstabilisator.Aus;

            // Black on yellow is entry 0 of the colour table in ChangeColor, so these defaults
            // agree with Farbpos 0.
            this.ForeGroundColor = System.Drawing.Color.Black;
            this.BackGroundColor = System.Drawing.Color.Yellow;
            // The default colour pair is sent before any profile is loaded.
            this.Grabber.setColor(1, ForeGroundColor, BackGroundColor);
            #endregion
            #region Bild 2 Variable initialisieren

            // Only the fields are set, so Read_Line keeps the visibility it already had until
            // Read_Line_On_Off is assigned, as Load_Profile does.
            this.p_Read_Line_On_Off = false;
            this.p_Read_Line_Pos = 5;

            // Opacity 0.25 holds only until a profile load, which replaces it with
            // Einstellungen.Transparenz. A newly created Einstellungen block uses 0.75 there.
            this.p_Opacity = 0.25;
            this.p_Size = 10;
            this.p_TabletModus = false;
            // Set through the property to true, while the field initialiser holds false.
            this.OneTwo_Prim_Funktion = true;

            // Split mode and PiP are set through the fields, so nothing is sent yet. Grabber_Init
            // or Load_Profile sends them later through the properties.
            this.p_Kamerateilung = Tellevio.Vision7Grabber.eKameraTeilung.Vollbild;
            this.p_PiP_Position = Tellevio.Vision7Grabber.eKT_PIP.oben_rechts;
            this.p_PiP_Size = 0;

            // Assigned through the properties, so the offsets are sent to the grabber at once.
            this.CCU_Offset_Left = 5;
            this.CCU_Offset_Top = 10;

            // Camera 2 receives the same defaults as camera 1, so before a profile load both
            // cameras behave alike.
            this.Cam2_Farbpos = 0;
            this.Cam2_Modus = e_Modus.Echtfarbe;
            this.Cam2_AutoFocus = false;
            this.Cam2_RotateType = e_Rotate.None;

            this.Cam2_Helligkeit = 0;
            this.Cam2_Kontrast = 0;
            this.Cam2_Pseudo_Helligkeit = 0;
            this.Cam2_Pseudo_Kontrast = 0;
            this.Cam2_Graustufen_Helligkeit = 0;
            this.Cam2_Graustufen_Kontrast = 0;
            this.Cam2_Schwelle = 120;
            this.Cam2_Steilheit = 20;
            this.Cam2_Belichtungszeit = 8;
            this.Cam2_Bilstabilisator = e_Bildstabilisator.Aus;

            this.Cam2_ForeGroundColor = System.Drawing.Color.Black;
            this.Cam2_BackGroundColor = System.Drawing.Color.Yellow;
            // At this point both colour sets hold black on yellow, so channel 2 receives the same
            // default pair as channel 1.
            this.Grabber.setColor(2, ForeGroundColor, BackGroundColor);

            this.p_Cam2_Korrektur = false;

            #endregion

            // Cleared here so that the first Load_Profile call, whether from FactoryReset or from
            // outside, is accepted.
            this.Loading_Profile = false;

            #region Ordner anlegen
            try
            {
                // The folder lies under the user's Documents folder. Errors are logged only, and
                // construction goes on.
                this.p_Save_Image_Folder = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tellevio\Vision7\Bilder";                
                // Directory.CreateDirectory also succeeds for an existing folder; the check only
                // avoids the call when the folder is already there.
                if (!Directory.Exists(this.p_Save_Image_Folder))
                {
                    Directory.CreateDirectory(this.p_Save_Image_Folder);
                }
            }
            catch (SystemException ex)
            {
                WriteLine(ex.ToString());
            }
            #endregion

            #region Optionen laden
            // Lies under the same Documents-based root as the picture folder, so both paths depend
            // on GetFolderPath(Personal).
            this.MyOptionsPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Tellevio\Vision7\einstellungen.xml";
            // A missing settings file is created from default.xml next to the executable.
            // File.Copy is outside the try, so a missing default.xml makes the constructor throw.
            if (!File.Exists(this.MyOptionsPath))
            {
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.xml", this.MyOptionsPath);
            }
            WriteLine("Load settings...");
            // If reading or parsing fails, the error is logged and MyOptions stays null.
            // CheckProfilData below then builds a full default set in memory.
            try
            {
                // The serializer maps the XML onto the settings class. A malformed file makes
                // Deserialize throw InvalidOperationException, which the catch below logs, leaving
                // MyOptions null.
                XmlSerializer SerializerObj = new XmlSerializer(typeof(Tellevio_Vision7));
                // The using block closes the stream even when Deserialize throws, so the file is
                // not left open for the later writes in SaveProfil or FactoryReset.
                using (System.IO.Stream FileStream = new FileStream(this.MyOptionsPath, FileMode.Open))
                    this.MyOptions = (Tellevio_Vision7)SerializerObj.Deserialize(FileStream);
                // Runs only after a successful read. It repairs blocks of the profiles present in
                // the file before CheckProfilData adds defaults for whatever is still missing.
                this.CheckMyOptions();
                WriteLine("Load settings done");
            }
            catch (Exception ex)
            {
                // Failure is only logged. Construction goes on with MyOptions null, which
                // CheckProfilData replaces with a complete default set.
                WriteLine("Load settings failed");
                WriteLine(ex.ToString());
            }
            #endregion
            #region Default Profildaten einfügen
            // Runs even after a failed load, so afterwards MyOptions, its four profiles and
            // Einstellungen are never null. Language and Load_Profile rely on that.
            CheckProfilData();
            #endregion

            // A DispatcherTimer raises Tick on the dispatcher thread that created it, so
            // ShowTimer_Tick can change the WPF controls directly, without marshalling.
            ShowTimer = new DispatcherTimer();
            ShowTimer.Tick += new EventHandler(ShowTimer_Tick);
            // The OSD hides itself 2 s after the last input.
            ShowTimer.Interval = new TimeSpan(0, 0, 2);
        }

        #region Load / Save Functions
        /// <summary>
        /// Re-reads the settings file into MyOptions without sending anything to the devices. If
        /// reading fails, the error is logged and the previous MyOptions stays, since the
        /// assignment only happens after Deserialize returns.
        /// </summary>
        public void LoadProfilData()
        {
            // Reads the same file as the constructor but leaves the devices and the OSD untouched;
            // only a later Load_Profile applies the re-read values.
            WriteLine("Load settings...");
            try
            {
                XmlSerializer SerializerObj = new XmlSerializer(typeof(Tellevio_Vision7));
                using (System.IO.Stream FileStream = new FileStream(this.MyOptionsPath, FileMode.Open))
                    this.MyOptions = (Tellevio_Vision7)SerializerObj.Deserialize(FileStream);
                // Unlike the constructor and FactoryReset, this path does not call CheckProfilData
                // afterwards.
                this.CheckMyOptions();
                WriteLine("Load settings done");
            }
            catch (Exception ex)
            {
                WriteLine("Load settings failed");
                WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Fills every part of MyOptions that is still null: the object itself, four profiles and
        /// each of their blocks, and Einstellungen. Existing values are never overwritten. A loaded
        /// Profil array must have at least four slots, because slots 0..3 are indexed directly.
        /// Neutral brightness and contrast are stored as 25, the middle of the 0..50 scale.
        /// </summary>
        public void CheckProfilData()
        {
            #region Profildaten anlegen
            // A new settings object starts with no profiles and no Einstellungen; the steps below
            // fill both.
            if (this.MyOptions == null)
            {
                this.MyOptions = new Tellevio_Vision7();
            }
            if (this.MyOptions.Profil == null)
            {
                // A new array has four null slots, which the loop below fills with default
                // profiles with ids 0..3.
                this.MyOptions.Profil = new Tellevio_Vision7Profil[4];
            }
            // The loop touches only slots 0..3; any further slots of a loaded array are left as
            // they are.
            for (Byte i = 0; i < 4; i++)
            {
                if (this.MyOptions.Profil[i] == null)
                {
                    this.MyOptions.Profil[i] = new Tellevio_Vision7Profil();
                    // id equals the slot index. Load_Profile and SaveProfil find profiles by id,
                    // not by slot.
                    this.MyOptions.Profil[i].id = i;
                }
                // Each block is checked on its own, so a profile from the file that lacks only
                // some blocks keeps the blocks it has.
                if (this.MyOptions.Profil[i].Window == null)
                {
                    this.MyOptions.Profil[i].Window = new Tellevio_Vision7ProfilWindow();
                    this.MyOptions.Profil[i].Window.Top = 0;
                    this.MyOptions.Profil[i].Window.Left = 0;
                    this.MyOptions.Profil[i].Window.Width = 640;
                    this.MyOptions.Profil[i].Window.Height = 480;
                    this.MyOptions.Profil[i].Window.WindowState = 0;
                    this.MyOptions.Profil[i].Window.SplitScreen_Position = 0;
                    this.MyOptions.Profil[i].Window.Read_Line = false;
                    this.MyOptions.Profil[i].Window.Read_Line_Pos = 5;
                }
                if (this.MyOptions.Profil[i].Camera == null)
                {
                    this.MyOptions.Profil[i].Camera = new Tellevio_Vision7ProfilCamera();
                    // Camera 1 is what Load_Profile assigns to Kamera, so a profile with a newly
                    // created camera block selects the first camera, with autofocus on and fixed
                    // exposure 8.
                    this.MyOptions.Profil[i].Camera.AutoFocus = true;
                    this.MyOptions.Profil[i].Camera.Camera = 1;
                    this.MyOptions.Profil[i].Camera.Shutter = 8;
                }
                if (this.MyOptions.Profil[i].Picture == null)
                {
                    this.MyOptions.Profil[i].Picture = new Tellevio_Vision7ProfilPicture();
                    this.MyOptions.Profil[i].Picture.Rotation = (Byte)e_Rotate.None;
                    this.MyOptions.Profil[i].Picture.Modus = (Byte)e_Modus.Echtfarbe;
                    this.MyOptions.Profil[i].Picture.Stabilisator = (Byte)e_Bildstabilisator.Aus;
                }
                // These three checks run even when Picture came from the file, so they also cover
                // sub-blocks that CheckMyOptions leaves null inside an existing Picture.
                if (this.MyOptions.Profil[i].Picture.RealColor == null)
                {
                    this.MyOptions.Profil[i].Picture.RealColor = new Tellevio_Vision7ProfilPictureRealColor();
                    this.MyOptions.Profil[i].Picture.RealColor.Brightnes = 25;
                    this.MyOptions.Profil[i].Picture.RealColor.Contrast = 25;
                }
                if (this.MyOptions.Profil[i].Picture.Grayscale == null)
                {
                    this.MyOptions.Profil[i].Picture.Grayscale = new Tellevio_Vision7ProfilPictureGrayscale();
                    this.MyOptions.Profil[i].Picture.Grayscale.Brightnes = 25;
                    this.MyOptions.Profil[i].Picture.Grayscale.Contrast = 25;
                }
                if (this.MyOptions.Profil[i].Picture.PseudoColor == null)
                {
                    this.MyOptions.Profil[i].Picture.PseudoColor = new Tellevio_Vision7ProfilPicturePseudoColor();
                    this.MyOptions.Profil[i].Picture.PseudoColor.Brightnes = 25;
                    this.MyOptions.Profil[i].Picture.PseudoColor.Contrast = 25;
                }
                if (this.MyOptions.Profil[i].PseudoColor_Options == null)
                {
                    this.MyOptions.Profil[i].PseudoColor_Options = new Tellevio_Vision7ProfilPseudoColor_Options();
                    this.MyOptions.Profil[i].PseudoColor_Options.ColorCombination = 0;
                    // Threshold 127 shows as slider (127 - 105) + 36 = 58 on the OSD scale.
                    this.MyOptions.Profil[i].PseudoColor_Options.Threshold = 127;
                    this.MyOptions.Profil[i].PseudoColor_Options.Steepness = 20;
                    this.MyOptions.Profil[i].PseudoColor_Options.Correction = false;
                }
                if (this.MyOptions.Profil[i].KameraTeilung == null)
                {
                    this.MyOptions.Profil[i].KameraTeilung = new Tellevio_Vision7ProfilKameraTeilung();
                    // Split mode and PiP are stored as bytes; Load_Profile casts them back to
                    // eKameraTeilung and eKT_PIP when it applies the profile.
                    this.MyOptions.Profil[i].KameraTeilung.KameraTeilung = (Byte)Tellevio.Vision7Grabber.eKameraTeilung.Vollbild;
                    this.MyOptions.Profil[i].KameraTeilung.PIP_Pos = 0;
                    this.MyOptions.Profil[i].KameraTeilung.PIP_Size = 0;
                }
                // The second camera block has no camera number of its own, because Load_Profile
                // chooses the camera only from Camera.Camera.
                if (this.MyOptions.Profil[i].Cam2_Camera == null)
                {
                    this.MyOptions.Profil[i].Cam2_Camera = new Tellevio_Vision7ProfilCam2_Camera();
                    this.MyOptions.Profil[i].Cam2_Camera.AutoFocus = true;
                    this.MyOptions.Profil[i].Cam2_Camera.Shutter = 8;
                }
                if (this.MyOptions.Profil[i].Cam2_Picture == null)
                {
                    this.MyOptions.Profil[i].Cam2_Picture = new Tellevio_Vision7ProfilCam2_Picture();
                    this.MyOptions.Profil[i].Cam2_Picture.Rotation = (Byte)e_Rotate.None;
                    this.MyOptions.Profil[i].Cam2_Picture.Modus = (Byte)e_Modus.Echtfarbe;
                    this.MyOptions.Profil[i].Cam2_Picture.Stabilisator = (Byte)e_Bildstabilisator.Aus;
                }
                if (this.MyOptions.Profil[i].Cam2_Picture.RealColor == null)
                {
                    this.MyOptions.Profil[i].Cam2_Picture.RealColor = new Tellevio_Vision7ProfilCam2_PictureRealColor();
                    this.MyOptions.Profil[i].Cam2_Picture.RealColor.Brightnes = 25;
                    this.MyOptions.Profil[i].Cam2_Picture.RealColor.Contrast = 25;
                }
                if (this.MyOptions.Profil[i].Cam2_Picture.Grayscale == null)
                {
                    this.MyOptions.Profil[i].Cam2_Picture.Grayscale = new Tellevio_Vision7ProfilCam2_PictureGrayscale();
                    this.MyOptions.Profil[i].Cam2_Picture.Grayscale.Brightnes = 25;
                    this.MyOptions.Profil[i].Cam2_Picture.Grayscale.Contrast = 25;
                }
                if (this.MyOptions.Profil[i].Cam2_Picture.PseudoColor == null)
                {
                    this.MyOptions.Profil[i].Cam2_Picture.PseudoColor = new Tellevio_Vision7ProfilCam2_PicturePseudoColor();
                    this.MyOptions.Profil[i].Cam2_Picture.PseudoColor.Brightnes = 25;
                    this.MyOptions.Profil[i].Cam2_Picture.PseudoColor.Contrast = 25;
                }
                if (this.MyOptions.Profil[i].Cam2_PseudoColor_Options == null)
                {
                    this.MyOptions.Profil[i].Cam2_PseudoColor_Options = new Tellevio_Vision7ProfilCam2_PseudoColor_Options();
                    this.MyOptions.Profil[i].Cam2_PseudoColor_Options.ColorCombination = 0;
                    this.MyOptions.Profil[i].Cam2_PseudoColor_Options.Threshold = 127;
                    this.MyOptions.Profil[i].Cam2_PseudoColor_Options.Steepness = 20;
                    this.MyOptions.Profil[i].Cam2_PseudoColor_Options.Correction = false;
                }
            }
            // A new global block takes the picture folder built earlier in the constructor, so
            // that folder path must be set before this method runs.
            if (this.MyOptions.Einstellungen == null)
            {
                this.MyOptions.Einstellungen = new Tellevio_Vision7Einstellungen();
                this.MyOptions.Einstellungen.Grayscale_available = false;
                this.MyOptions.Einstellungen.PowerManagement = true;
                this.MyOptions.Einstellungen.Profile3 = false;
                this.MyOptions.Einstellungen.SaveImageFolder = this.p_Save_Image_Folder;
                this.MyOptions.Einstellungen.Size = 10;
                this.MyOptions.Einstellungen.TabletModus = true;
                this.MyOptions.Einstellungen.Transparenz = 0.75;
                this.MyOptions.Einstellungen.Display_Dark_Time = 0;
                this.MyOptions.Einstellungen.Display_Power_Time = 0;
                this.MyOptions.Einstellungen.Power_Off_Time = 0;
                // Offsets 10 and 5 equal the values the constructor sends through CCU_Offset_Top
                // and CCU_Offset_Left, so a new block agrees with the grabber state.
                this.MyOptions.Einstellungen.CCU_Offset_Top = 10;
                this.MyOptions.Einstellungen.CCU_Offset_Left = 5;
                this.MyOptions.Einstellungen.OneTwo_PrimFkt = true;
                // Adture, ColorGain and ColorHue hold the shared sharpness, colour gain and
                // saturation. 10, 8 and 8 equal the constructor's field defaults.
                this.MyOptions.Einstellungen.Adture = 10;
                this.MyOptions.Einstellungen.ColorGain = 8;
                this.MyOptions.Einstellungen.ColorHue = 8;

            }
            // Checked outside the block above, so a file that has Einstellungen but no Language
            // still receives "de".
            if (this.MyOptions.Einstellungen.Language == null)
            {
                this.MyOptions.Einstellungen.Language = "de";
            }
            #endregion
        }

        /// <summary>
        /// Overwrites the settings file with default.xml, reloads it, fills missing parts, applies
        /// profile 1 and writes the result back. The copy and the final write are outside any try,
        /// so file errors there reach the caller. The file is written even when Load_Profile
        /// returns false.
        /// </summary>
        public void FactoryReset()
        {
            // The third argument true lets File.Copy overwrite the existing settings file instead
            // of throwing IOException.
            File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.xml", this.MyOptionsPath, true);
            WriteLine("Load settings...");
            try
            {
                XmlSerializer SerializerObj = new XmlSerializer(typeof(Tellevio_Vision7));
                using (System.IO.Stream FileStream = new FileStream(this.MyOptionsPath, FileMode.Open))
                    this.MyOptions = (Tellevio_Vision7)SerializerObj.Deserialize(FileStream);
                this.CheckMyOptions();
                WriteLine("Load settings done");
            }
            catch (Exception ex)
            {
                WriteLine("Load settings failed");
                WriteLine(ex.ToString());
            }
            #region Default Profildaten einfügen
            // Runs whatever the load outcome, so the profile blocks that Load_Profile reads below
            // are filled in.
            CheckProfilData();
            #endregion
            #region Profil1 laden
            // Applies the profile with id 1 to the devices, the OSD and the window through the
            // same path as a user's profile change.
            Load_Profile(1);
            #endregion
            #region Optionen speichern
            XmlSerializer SerializerObj_Save = new XmlSerializer(typeof(Tellevio_Vision7));
            // A StreamWriter on a path replaces the file's content, so the whole settings object
            // is written out fresh.
            TextWriter WriteFileStream = new StreamWriter(this.MyOptionsPath);
            SerializerObj_Save.Serialize(WriteFileStream, this.MyOptions);
            // Close flushes the writer's buffer; the file holds the full XML only after this call.
            WriteFileStream.Close();
            #endregion
        }
        #endregion

        #region Helligkeit / Kontrast Convert
        /// <summary>
        /// Maps a raw threshold 0..255 onto the 0..117 OSD slider scale in five linear pieces. The
        /// steps are 5 raw units per slider unit in 0..55, 2 in 55..105, 1 in 105..150, 2 in
        /// 150..200 and 5 in 200..255, so the middle of the range gets the finest control. The
        /// breakpoints map 55 to 11, 105 to 36, 150 to 81, 200 to 106 and 255 to 117. For example,
        /// 120 gives (120 - 105) + 36 = 51 and 127 gives 58. Schwelle_OSD_max and the progress bar
        /// maximum of 117 are both the image of 255.
        /// </summary>
        public Double ConvertSchwelleToSlider(int m_Schwelle)
        {
            Double Schwelle = 0;
            if (m_Schwelle <= 55)
            {
                // m_Schwelle / 5 is integer division and happens before the result is widened to
                // Double, so slider values are always whole numbers: 54 gives 10, not 10.8. The
                // same holds in the /2 pieces, where 55 and 56 both give 11 and 57 gives 12.
                Schwelle = m_Schwelle / 5;
            }
            else if (m_Schwelle <= 105)
            {
                // Example: 80 gives (25 / 2) + 11 = 12 + 11 = 23.
                Schwelle = ((m_Schwelle - 55) / 2) + 11;
            }
            else if (m_Schwelle <= 150)
            {
                // Unit slope in this zone: 150 gives (150 - 105) + 36 = 81, the start of the next
                // piece.
                Schwelle = (m_Schwelle - 105) + 36;
            }
            else if (m_Schwelle <= 200)
            {
                // Example: 175 gives (25 / 2) + 81 = 12 + 81 = 93.
                Schwelle = ((m_Schwelle - 150) / 2) + 81;
            }
            else
            {
                // Example: 255 gives (55 / 5) + 106 = 11 + 106 = 117, the slider maximum.
                Schwelle = ((m_Schwelle - 200) / 5) + 106;
            }
            // Only int arguments of 950 or more reach this cap, because (m_Schwelle - 200) / 5 +
            // 106 must exceed 255. Every byte threshold ends at 117 or below.
            if (Schwelle > 255d)
            {
                Schwelle = 255d;
            }
            return Schwelle;
        }

        /// <summary>
        /// Inverse of ConvertSchwelleToSlider on the same breakpoints: 11 gives 55, 36 gives 105,
        /// 81 gives 150, 106 gives 200 and 117 gives 255. For example, slider 52 gives 52 - 36 +
        /// 105 = 121. The forward map truncates, so a round trip is not always exact: threshold 56
        /// becomes slider 11 and comes back as 55. Plus, Minus and ChangeValue step the threshold
        /// by converting to the slider, adding or subtracting, and converting back. One slider unit
        /// therefore moves the raw value by 5, 2 or 1 depending on the zone.
        /// </summary>
        public Byte ConvertSliderToSchwelle(Double Slider)
        {
            Double Schwelle = 0;
            if (Slider <= 11)
            {
                // Example: slider 10 gives 50.
                Schwelle = Slider * 5;
            }
            else if (Slider <= 36)
            {
                // Example: slider 23 gives (12 * 2) + 55 = 79, while threshold 80 maps forward to
                // 23. In the zones with step 2, odd raw values are lost on a round trip.
                Schwelle = ((Slider - 11) * 2) + 55;
            }
            else if (Slider <= 81)
            {
                // Example: slider 51 gives 51 - 36 + 105 = 120, the default threshold.
                Schwelle = Slider - 36 + 105;
            }
            else if (Slider <= 106)
            {
                // Example: slider 93 gives (12 * 2) + 150 = 174.
                Schwelle = ((Slider - 81) * 2) + 150;
            }
            else
            {
                // Example: slider 117 gives (11 * 5) + 200 = 255.
                Schwelle = ((Slider - 106)*5)+200;
            }
            // Slider values above 117 land above 255; for example, 118 gives (118 - 106) * 5 + 200
            // = 260. The cap keeps the result a valid byte, and it is what holds the threshold at
            // 255 when a step goes past the top.
            if (Schwelle > 255d)
            {
                Schwelle = 255d;
            }
            // Convert.ToByte rounds a fractional Double to the nearest whole number and throws
            // OverflowException for a negative result, so the slider argument must be 0 or more.
            return Convert.ToByte(Schwelle);
        }
        #endregion

        #region Device Functions
        /// <summary>
        /// Re-sends every camera-side setting: exposure, saturation, sharpness, colour gain and
        /// focus. Commands are paced with 20 ms Thread.Sleep calls on the calling thread. One
        /// camera takes 5 sleeps with automatic exposure or 6 with a fixed one, so a two-preview
        /// system blocks for 200 to 240 ms here. A fixed exposure sends Belichtungszeit_Gleitend
        /// before the value; 0 sends Belichtungszeit_Auto.
        /// </summary>
        public void ControlDevice_Init()
        {
            // The Kamera setter stores p_Kamera before it calls this method, so the grabber
            // receives the newly assigned camera number before any setting is sent.
            Grabber.ChangeCam(p_Kamera);

            #region Device 1
            // On a two-preview system both channels get their full camera settings on every call,
            // whichever camera is currently selected.
            if (Grabber.is2PreviewSystem())
            {
                #region Device 1
                if (Belichtungszeit != 0)
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                    Thread.Sleep(20);
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Belichtungszeit);
                }
                else
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                }
                Thread.Sleep(20);
                Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
                Thread.Sleep(20);
                Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
                Thread.Sleep(20);
                Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
                Thread.Sleep(20);
                // Focus is sent last for each camera, after exposure, saturation, sharpness and
                // colour gain.
                if (AutoFocus)
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
                }
                else
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
                }
                // This pause also separates camera 1's last command from camera 2's first one.
                Thread.Sleep(20);
                #endregion
                #region Device 2
                if (Cam2_Belichtungszeit != 0)
                {
                    Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                    Thread.Sleep(20);
                    Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Cam2_Belichtungszeit);
                }
                else
                {
                    Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                }
                Thread.Sleep(20);
                // Saturation, sharpness and colour gain have one copy, so the second camera gets
                // the same values as the first.
                Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
                Thread.Sleep(20);
                Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
                Thread.Sleep(20);
                Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
                Thread.Sleep(20);
                if (Cam2_AutoFocus)
                {
                    Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
                }
                else
                {
                    Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
                }
                Thread.Sleep(20);
                #endregion
            }
            #endregion
            #region MKIOnly
            else if (Grabber.isMKIOnly())
            {
                #region Device 2
                // With isMKIOnly() true, exposure and focus come from the Cam2_ set and go out
                // through the overloads without a channel. No pause follows the focus command in
                // this branch.
                if (Cam2_Belichtungszeit != 0)
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                    Thread.Sleep(20);
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Cam2_Belichtungszeit);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                }
                // This pause follows both the automatic and the fixed exposure path before
                // saturation is sent.
                Thread.Sleep(20);
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
                Thread.Sleep(20);
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
                Thread.Sleep(20);
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
                Thread.Sleep(20);
                if (Cam2_AutoFocus)
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
                }
                #endregion
            }
            #endregion

            #region 1Kamerasystem
            else
            {
                // Single-camera system: the camera 1 fields are sent through the overloads without
                // a channel number.
                if (Belichtungszeit != 0)
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                    Thread.Sleep(20);
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Belichtungszeit);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                }
                Thread.Sleep(20);
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
                Thread.Sleep(20);
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
                Thread.Sleep(20);
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
                Thread.Sleep(20);
                if (AutoFocus)
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
                }
            }
            #endregion

        }

        /// <summary>
        /// Sends every video-side setting held here to the grabber. First come brightness and
        /// contrast for all three modes, then rotation, stabiliser, mode, colour pair, threshold
        /// and steepness. Image correction is sent as 0 at this point. At the end the split, PiP
        /// and CCU properties are assigned their own backing values, which makes their setters send
        /// them again.
        /// </summary>
        public void Grabber_Init()
        {
            #region 2Kamerasystem
            if (Grabber.is2PreviewSystem())
            {
                // Each value carries its channel here, so both cameras receive their own values in
                // one pass whichever camera is selected.
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                // Correction goes out as 0 here. For pseudo colour, ChangeModus a few lines below
                // sends it again from the stored flag.
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                // The id overloads store into the camera 1 fields and send to channel 1,
                // independent of the current device id.
                Rotate(1, RotateType);
                SetBilstabilisator(1, p_Bilstabilisator);
                // ChangeModus comes after all three brightness and contrast pairs, so the pair of
                // the selected mode is the last one sent.
                ChangeModus(1, Modus);
                // SetColor runs after ChangeModus, so the reading-line update inside the colour
                // step already sees the new mode.
                SetColor(1, Farbpos);
                SetSchwelle(1, Schwelle);
                SetSteilheit(1, Steilheit);

                // Camera 2 is set up after camera 1, so its mode and colour pair decide the
                // reading-line colour left at the end.
                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                Rotate(2, Cam2_RotateType);
                SetBilstabilisator(2, Cam2_Bilstabilisator);
                ChangeModus(2, Cam2_Modus);
                SetColor(2, Cam2_Farbpos);
                SetSchwelle(2, Cam2_Schwelle);
                SetSteilheit(2, Cam2_Steilheit);

                // Only the two-preview branch and the isMKIOnly() branch call CalcTable; the
                // single-camera branch does not.
                Grabber.CalcTable();
            }
            #endregion
            #region MK Only
            else if (Grabber.isMKIOnly())
            {
                // Values come from the Cam2_ set and go out without a channel.
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                Rotate(Cam2_RotateType);
                // SetBilstabilisator with id 2 chooses channel 1 itself when isMKIOnly() is true.
                SetBilstabilisator(2, Cam2_Bilstabilisator);
                // ChangeModus without an id also uses the Cam2_ set here, because its condition
                // includes isMKIOnly().
                ChangeModus(Cam2_Modus);
                SetColor(Cam2_Farbpos);
                SetSchwelle(Cam2_Schwelle);
                SetSteilheit(Cam2_Steilheit);

                Grabber.CalcTable();
            }
            #endregion

            #region 1Kamerasystem
            else
            {
                // Single-camera system: the camera 1 set goes out without a channel, through the
                // same methods the OSD uses.
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                Rotate(RotateType);
                // The stabiliser is the one call here that uses an id; id 1 addresses channel 1
                // explicitly.
                SetBilstabilisator(1, p_Bilstabilisator);
                ChangeModus(Modus);
                SetColor(Farbpos);
                SetSchwelle(Schwelle);
                SetSteilheit(Steilheit);
            }
            #endregion
            KameraTeilung = p_Kamerateilung;
            PiP_Position = p_PiP_Position;
            PiP_Size = p_PiP_Size;
            CCU_Offset_Left = p_CCU_Offset_Left;
            CCU_Offset_Top = p_CCU_Offset_Top;
        }
        #endregion

        /// <summary>
        /// Any open entry is reported as Screen, whatever its position.
        /// </summary>
        public e_Menu_Pos getMenuPos()
        {
            return Menupos == e_Menupos.None ? e_Menu_Pos.Main : e_Menu_Pos.Screen;
        }

        /// <summary>
        /// Refreshes the bar and its text for the current position without moving to another
        /// position.
        /// </summary>
        public void UpdateOSD()
        {
            if (Menupos == e_Menupos.Schwelle)
            {
                // GetValue runs before the assignment, so Maximum is already 117 when the slider
                // value is set.
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = GetValue();
            }
            // GetValue_ToString calls GetValue again, which re-applies the bar range, visibility
            // and margin.
            PB_OSD.Tag = GetValue_ToString();
        }

        #region Sonstige Funktionen
        public void next(Boolean Expertmenu)
        {
            // Stop followed by Start restarts the interval, so the OSD hides 2 s after the last
            // key press, not after the first.
            ShowTimer.Stop();
            ShowTimer.Start();
            // Starts with the camera 1 mode; the condition below swaps in Cam2_Modus when the
            // Cam2_ set is active.
            e_Modus Kameramodus = Modus;
            // The chain depends on the mode of the camera being adjusted. That is the second
            // camera on a two-preview system, and always the Cam2_ set on an MK I-only system.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Kameramodus = Cam2_Modus;
            }
            // The control type decides which entries exist. With minisystems_MK_I some entries are
            // skipped or the chain ends early.
            Tellevio.Vision7Grabber.eDeviceType eDevice = Grabber.getControlType();
            // Expertmenu only chooses the entry point. Once the label is visible, the chain
            // continues from Menupos whatever the argument.
            if (OSDLabel.Visibility != Visibility.Visible)
            {
                // Only the label is made visible here; the bar becomes visible through GetValue
                // below, or stays hidden for entries without a scale.
                OSDLabel.Visibility = Visibility.Visible;
                if (Expertmenu)
                {
                    if (eDevice == Tellevio.Vision7Grabber.eDeviceType.minisystems_MK_I)
                    {
                        // An expert menu on minisystems_MK_I opens at the stabiliser, which skips
                        // exposure.
                        Menupos = e_Menupos.Bildstabilisator;
                    }
                    else
                    {
                        Menupos = e_Menupos.Belichtungszeit;
                    }
                }
                else
                {
                    Menupos = e_Menupos.Helligkeit;
                }
            }
            else
            {
                if (Kameramodus == e_Modus.Falschfarbe)
                {
                    switch (Menupos)
                    {
                        // None is reached in this branch when the label is visible but no entry is
                        // open, as after ShowText_OSD from Load_Profile; the chain then starts at
                        // Helligkeit instead of opening as a fresh menu.
                        case e_Menupos.None:
                            Menupos = e_Menupos.Helligkeit;
                            break;
                        case e_Menupos.Helligkeit:
                            Menupos = e_Menupos.Kontrast;
                            break;
                        case e_Menupos.Kontrast:
                            Menupos = e_Menupos.Farbe;
                            break;
                        case e_Menupos.Farbe:
                            Menupos = e_Menupos.None;
                            break;
                        case e_Menupos.Belichtungszeit:
                            Menupos = e_Menupos.Bildstabilisator;
                            break;
                        case e_Menupos.Bildstabilisator:
                            Menupos = e_Menupos.Schaerfe;
                            // On minisystems_MK_I, sharpness is skipped and the chain goes on to
                            // the threshold.
                            if (eDevice == Tellevio.Vision7Grabber.eDeviceType.minisystems_MK_I)
                            {
                                Menupos = e_Menupos.Schwelle;
                            }
                            break;
                        case e_Menupos.Schaerfe:
                            Menupos = e_Menupos.Schwelle;
                            break;
                        case e_Menupos.Schwelle:
                            Menupos = e_Menupos.Steilheit;
                            break;
                        // A position outside the pseudo-colour chain, such as Saettigung left over
                        // from before a mode change, closes the menu here.
                        default:
                            Menupos = e_Menupos.None;
                            break;
                    }
                }
                else
                {
                    switch (Menupos)
                    {
                        case e_Menupos.None:
                            Menupos = e_Menupos.Helligkeit;
                            break;
                        case e_Menupos.Helligkeit:
                            Menupos = e_Menupos.Kontrast;
                            break;
                        case e_Menupos.Kontrast:
                            Menupos = e_Menupos.Saettigung;
                            // On minisystems_MK_I the basic chain ends after contrast, so
                            // saturation is not offered.
                            if (eDevice == Tellevio.Vision7Grabber.eDeviceType.minisystems_MK_I)
                            {
                                Menupos = e_Menupos.None;
                            }
                            break;
                        case e_Menupos.Saettigung:
                            Menupos = e_Menupos.None;
                            break;
                        case e_Menupos.Belichtungszeit:
                            Menupos = e_Menupos.Bildstabilisator;
                            break;
                        case e_Menupos.Bildstabilisator:
                            Menupos = e_Menupos.Schaerfe;
                            if (eDevice == Tellevio.Vision7Grabber.eDeviceType.minisystems_MK_I)
                            {
                                Menupos = e_Menupos.None;
                            }
                            break;
                        case e_Menupos.Schaerfe:
                            Menupos = e_Menupos.Farbverstaerkung;
                            break;
                        case e_Menupos.Farbverstaerkung:
                            Menupos = e_Menupos.None;
                            break;
                        // Positions that belong only to the pseudo-colour chain, such as Farbe,
                        // Schwelle or Steilheit, close the menu here once the mode is no longer
                        // pseudo colour.
                        default:
                            Menupos = e_Menupos.None;
                            break;
                    }
                }
            }
            if (Menupos != e_Menupos.None)
            {
                // The caption comes from ToString, which looks up the text for the new Menupos.
                OSDLabel.Content = this.ToString();
                // GetValue returns the raw threshold 0..255 while the bar runs 0..117, so only
                // this position is converted before display.
                if (Menupos == e_Menupos.Schwelle)
                {
                    PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
                }
                else
                {
                    PB_OSD.Value = GetValue();
                }
                // The text goes into Tag, next to the numeric Value set above.
                PB_OSD.Tag = GetValue_ToString();
            }
            else
            {
                // The timer is stopped so that no tick fires after the OSD has already been hidden
                // here.
                ShowTimer.Stop();
                // Hidden keeps the layout space of both controls, unlike the Collapsed state used
                // for the reading line.
                OSDLabel.Visibility = Visibility.Hidden;
                PB_OSD.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Raises the value at the current menu position by one step for the current camera and
        /// mode, sends it and refreshes the bar. Brightness moves by 10, contrast by 5, the
        /// threshold by one slider unit, Farbe by one colour pair and everything else by 1. The 2 s
        /// hide timer restarts.
        /// </summary>
        public void Plus()
        {
            ShowTimer.Stop();
            ShowTimer.Start();
            // Each case changes the field set chosen by the device-id rule and sends without a
            // channel number. A position with no case here, such as None, changes nothing but
            // still refreshes the bar.
            switch (Menupos)
            {
                case e_Menupos.Kontrast:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                // Example: contrast 120 is below 125 and steps to 125; from 125
                                // the check fails and the value stays. Steps of 5 from a multiple
                                // of 5 land exactly on the limit.
                                if (Cam2_Kontrast < Kontrast_max)
                                {
                                    Cam2_Kontrast += Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                                break;
                            case e_Modus.Graustufen:
                                if (Cam2_Graustufen_Kontrast < Kontrast_max)
                                {
                                    Cam2_Graustufen_Kontrast += Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Cam2_Pseudo_Kontrast < Kontrast_max)
                                {
                                    Cam2_Pseudo_Kontrast += Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Kontrast < Kontrast_max)
                                {
                                    Kontrast += Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                                break;
                            case e_Modus.Graustufen:
                                if (Graustufen_Kontrast < Kontrast_max)
                                {
                                    Graustufen_Kontrast += Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Pseudo_Kontrast < Kontrast_max)
                                {
                                    Pseudo_Kontrast += Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                                break;
                        }
                    }
                    break;
                case e_Menupos.Helligkeit:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                // Example: brightness 240 steps to 250, which is Helligkeit_max
                                // and shows as (250 + 250) / 10 = 50 on the bar.
                                if (Cam2_Helligkeit < Helligkeit_max)
                                {
                                    Cam2_Helligkeit += Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Cam2_Graustufen_Helligkeit < Helligkeit_max)
                                {
                                    Cam2_Graustufen_Helligkeit += Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Cam2_Pseudo_Helligkeit < Helligkeit_max)
                                {
                                    Cam2_Pseudo_Helligkeit += Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Helligkeit < Helligkeit_max)
                                {
                                    Helligkeit += Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Graustufen_Helligkeit < Helligkeit_max)
                                {
                                    Graustufen_Helligkeit += Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Pseudo_Helligkeit < Helligkeit_max)
                                {
                                    Pseudo_Helligkeit += Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                                break;
                        }
                    }
                    break;
                case e_Menupos.Saettigung:
                    // Saturation, colour gain and sharpness are sent only when they change.
                    // Brightness, contrast, threshold, steepness and exposure are re-sent even
                    // when already at their limit.
                    if (Saettigung < Saettigung_max)
                    {
                        // Saturation has one copy, so a step made while camera 2 is selected also
                        // changes what camera 1 receives on its next initialisation.
                        Saettigung++;
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
                    }
                    break;
                case e_Menupos.Farbverstaerkung:
                    if (Farbverstaerkung < Farbverstaerkung_max)
                    {
                        Farbverstaerkung++;
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
                    }
                    break;
                case e_Menupos.Farbe:
                    // ChangeColor(true) steps the colour index forward with wrap-around, sends the
                    // pair and, in pseudo colour, recolours the reading line.
                    ChangeColor(true);
                    break;
                case e_Menupos.Schwelle:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // A byte is never above Schwelle_max, so the step always runs. The top is
                        // held by the cap in ConvertSliderToSchwelle: 255 is slider 117, slider
                        // 118 maps back to 260, and the cap turns that into 255.
                        if (Cam2_Schwelle <= Schwelle_max)
                        {
                            // Example of one step: threshold 120 is slider 51, plus one is slider
                            // 52, and slider 52 converts back to threshold 121. In the 55..105
                            // zone the same step moves by 2, so 61 becomes 63.
                            Cam2_Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Cam2_Schwelle) + 1);
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Cam2_Schwelle);
                    }
                    else
                    {
                        if (Schwelle <= Schwelle_max)
                        {
                            Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Schwelle) + 1);
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Schwelle);
                    }
                    break;
                case e_Menupos.Steilheit:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: steepness 34 steps to 35; at 35 the check fails and the value
                        // stays.
                        if (Cam2_Steilheit < Steilheit_max)
                        {
                            Cam2_Steilheit += 1;
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Cam2_Steilheit);
                    }
                    else
                    {
                        if (Steilheit < Steilheit_max)
                        {
                            Steilheit += 1;
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Steilheit);
                    }
                    break;
                case e_Menupos.Belichtungszeit:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: exposure 20 steps to 21, the top; from 21 the value stays at
                        // 21.
                        if (Cam2_Belichtungszeit < Belichtungszeit_max)
                        {
                            Cam2_Belichtungszeit += 1;
                        }
                        // Exposure 1 can only be reached from 0 (automatic), so this is the switch
                        // from automatic to fixed exposure. Belichtungszeit_Gleitend has to go
                        // before the fixed value here.
                        if (Cam2_Belichtungszeit == 1)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                        }
                        // A plain fixed-to-fixed step sends only Belichtungszeit_Fix with the new
                        // value.
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Cam2_Belichtungszeit);
                    }
                    else
                    {
                        if (Belichtungszeit < Belichtungszeit_max)
                        {
                            Belichtungszeit += 1;
                        }
                        if (Belichtungszeit == 1)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                        }
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Belichtungszeit);
                    }
                    break;
                case e_Menupos.Schaerfe:
                    // Example: sharpness 15 is the top, so from 15 nothing is changed or sent.
                    if (Schaerfe < Schaerfe_max)
                    {
                        Schaerfe += 1;
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
                    }
                    break;
                case e_Menupos.Bildstabilisator:
                    // SetBilstabilisator also sends the Abweichung and Toleranz pair for the new
                    // level and the camera's mode.
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Plus stops at Hoch: Hoch has no case, so the level stays where it is.
                        switch (Cam2_Bilstabilisator)
                        {
                            case e_Bildstabilisator.Aus:
                                SetBilstabilisator(2, e_Bildstabilisator.Gering);
                                break;
                            case e_Bildstabilisator.Gering:
                                SetBilstabilisator(2, e_Bildstabilisator.Mittel);
                                break;
                            case e_Bildstabilisator.Mittel:
                                SetBilstabilisator(2, e_Bildstabilisator.Hoch);
                                break;
                        }
                    }
                    else
                    {
                        switch (p_Bilstabilisator)
                        {
                            case e_Bildstabilisator.Aus:
                                SetBilstabilisator(1, e_Bildstabilisator.Gering);
                                break;
                            case e_Bildstabilisator.Gering:
                                SetBilstabilisator(1, e_Bildstabilisator.Mittel);
                                break;
                            case e_Bildstabilisator.Mittel:
                                SetBilstabilisator(1, e_Bildstabilisator.Hoch);
                                break;
                        }
                    }
                    break;
            }

            // The bar refresh runs for every position, including None and Farbe, where GetValue
            // hides the bar.
            if (Menupos == e_Menupos.Schwelle)
            {
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = GetValue();
            }
            PB_OSD.Tag = GetValue_ToString();
        }

        /// <summary>
        /// Lowers the value at the current menu position with the same steps and limits as Plus,
        /// and refreshes the bar.
        /// </summary>
        public void Minus()
        {
            ShowTimer.Stop();
            ShowTimer.Start();
            // Same dispatch as Plus, with the checks reversed against the minimum bounds.
            switch (Menupos)
            {
                case e_Menupos.Kontrast:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                // Example: contrast -120 steps to -125, Kontrast_min, which shows
                                // as (-125 + 125) / 5 = 0 on the bar.
                                if (Cam2_Kontrast > Kontrast_min)
                                {
                                    Cam2_Kontrast -= Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                                break;
                            case e_Modus.Graustufen:
                                if (Cam2_Graustufen_Kontrast > Kontrast_min)
                                {
                                    Cam2_Graustufen_Kontrast -= Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Cam2_Pseudo_Kontrast > Kontrast_min)
                                {
                                    Cam2_Pseudo_Kontrast -= Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Kontrast > Kontrast_min)
                                {
                                    Kontrast -= Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                                break;
                            case e_Modus.Graustufen:
                                if (Graustufen_Kontrast > Kontrast_min)
                                {
                                    Graustufen_Kontrast -= Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Pseudo_Kontrast > Kontrast_min)
                                {
                                    Pseudo_Kontrast -= Kontrast_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                                break;
                        }
                    }
                    break;
                case e_Menupos.Helligkeit:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                // Example: brightness -240 steps to -250, which the bar shows as
                                // 0.
                                if (Cam2_Helligkeit > Helligkeit_min)
                                {
                                    Cam2_Helligkeit -= Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Cam2_Graustufen_Helligkeit > Helligkeit_min)
                                {
                                    Cam2_Graustufen_Helligkeit -= Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Cam2_Pseudo_Helligkeit > Helligkeit_min)
                                {
                                    Cam2_Pseudo_Helligkeit -= Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                if (Helligkeit > Helligkeit_min)
                                {
                                    Helligkeit -= Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);
                                break;
                            case e_Modus.Graustufen:
                                if (Graustufen_Helligkeit > Helligkeit_min)
                                {
                                    Graustufen_Helligkeit -= Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);
                                break;
                            case e_Modus.Falschfarbe:
                                if (Pseudo_Helligkeit > Helligkeit_min)
                                {
                                    Pseudo_Helligkeit -= Helligkeit_step;
                                }
                                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                                break;
                        }
                    }
                    break;
                case e_Menupos.Saettigung:
                    // Example: saturation 1 steps to 0; from 0 nothing is changed or sent.
                    if (Saettigung > Saettigung_min)
                    {
                        Saettigung -= 1;
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
                    }
                    break;
                case e_Menupos.Farbverstaerkung:
                    if (Farbverstaerkung > Farbverstaerkung_min)
                    {
                        Farbverstaerkung -= 1;
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
                    }
                    break;
                case e_Menupos.Farbe:
                    // Farbe steps backward through the twelve pairs and wraps from 0 to 11.
                    ChangeColor(false);
                    break;
                case e_Menupos.Schwelle:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: threshold 121 is slider 52, minus one is slider 51, which
                        // converts back to 120. In the lowest zone, threshold 10 is slider 2, and
                        // slider 1 gives 5.
                        if (Cam2_Schwelle > Schwelle_min)
                        {
                            Cam2_Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Cam2_Schwelle) - 1);
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Cam2_Schwelle);
                    }
                    else
                    {
                        if (Schwelle > Schwelle_min)
                        {
                            Schwelle = ConvertSliderToSchwelle(ConvertSchwelleToSlider(Schwelle) - 1);
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Schwelle);
                    }
                    break;
                case e_Menupos.Steilheit:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: steepness 1 steps to 0, Steilheit_min; at 0 the value stays.
                        if (Cam2_Steilheit > Steilheit_min)
                        {
                            Cam2_Steilheit -= 1;
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Cam2_Steilheit);
                    }
                    else
                    {
                        if (Steilheit > Steilheit_min)
                        {
                            Steilheit -= 1;
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Steilheit);
                    }
                    break;
                case e_Menupos.Belichtungszeit:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: exposure 1 steps to 0, which sends Belichtungszeit_Auto. At 0
                        // the value stays and Belichtungszeit_Auto is sent once more.
                        if (Cam2_Belichtungszeit > Belichtungszeit_min)
                        {
                            Cam2_Belichtungszeit -= 1;
                        }
                        // Reaching 0 switches the camera back to automatic exposure instead of
                        // sending a fixed 0.
                        if (Cam2_Belichtungszeit == 0)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                        }
                        else
                        {
                            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Cam2_Belichtungszeit);
                        }
                    }
                    else
                    {
                        if (Belichtungszeit > Belichtungszeit_min)
                        {

                            Belichtungszeit -= 1;
                        }
                        if (Belichtungszeit == 0)
                        {
                            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                        }
                        else
                        {
                            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Belichtungszeit);
                        }
                    }
                    break;
                case e_Menupos.Schaerfe:
                    // Example: sharpness 0 is the bottom, so from 0 nothing is changed or sent.
                    if (Schaerfe > Schaerfe_min)
                    {
                        Schaerfe -= 1;
                        Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
                    }
                    break;
                case e_Menupos.Bildstabilisator:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Minus stops at Aus: Aus has no case, so the level stays where it is.
                        switch (Cam2_Bilstabilisator)
                        {
                            // Each case moves one level down; the new level's Abweichung and
                            // Toleranz pair is sent with it.
                            case e_Bildstabilisator.Gering:
                                SetBilstabilisator(2, e_Bildstabilisator.Aus);
                                break;
                            case e_Bildstabilisator.Mittel:
                                SetBilstabilisator(2, e_Bildstabilisator.Gering);
                                break;
                            case e_Bildstabilisator.Hoch:
                                SetBilstabilisator(2, e_Bildstabilisator.Mittel);
                                break;
                        }
                    }
                    else
                    {
                        switch (p_Bilstabilisator)
                        {
                            case e_Bildstabilisator.Gering:
                                SetBilstabilisator(1, e_Bildstabilisator.Aus);
                                break;
                            case e_Bildstabilisator.Mittel:
                                SetBilstabilisator(1, e_Bildstabilisator.Gering);
                                break;
                            case e_Bildstabilisator.Hoch:
                                SetBilstabilisator(1, e_Bildstabilisator.Mittel);
                                break;
                        }
                    }
                    break;
            }

            if (Menupos == e_Menupos.Schwelle)
            {
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = GetValue();
            }
            PB_OSD.Tag = GetValue_ToString();
        }
        #endregion

        #region Kamera
        /// <summary>
        /// Camera number as last assigned. ChangeCam toggles it between 1 and 2, and Load_Profile
        /// takes it from Camera.Camera.
        /// </summary>
        public Byte Kamera
        {
            get
            {
                return p_Kamera;
            }
            // Assigning a camera re-sends all settings through ControlDevice_Init and
            // Grabber_Init, with their 20 ms pauses, even when the number is unchanged. Device id
            // 2 is used only for camera numbers above 1 on a two-preview system; in every other
            // case the device id is 1.
            set
            {
                p_Kamera = value;
                // Example: assigning 2 on a single-camera system keeps device id 1, so the
                // accessors keep using the camera 1 fields unless isMKIOnly() is true.
                if (p_Kamera > 1 && Grabber.is2PreviewSystem())
                {
                    p_DeviceID = 2;
                }
                else
                {
                    p_DeviceID = 1;
                }
                // Logs the device id that decides which field set the accessors use from now on.
                WriteLine("DeviceID = " + p_DeviceID.ToString());

                ControlDevice_Init();
                Grabber_Init();
            }
        }

        /// <summary>
        /// Toggles between camera 1 and camera 2 when the grabber reports more than one camera.
        /// With one camera, or with a camera number other than 1 or 2, nothing changes.
        /// </summary>
        public void ChangeCam()
        {
            // getCamAnz reports how many cameras the grabber has; a count of 0 or 1 leaves the
            // selection as it is.
            int CAM_ANZ = Grabber.getCamAnz();
            if (CAM_ANZ > 1)
            {
                // Both the read and the write go through the Kamera property, so the toggle
                // re-sends all settings for the new camera.
                if (Kamera == 1)
                {
                    Kamera = 2;
                }
                else if (Kamera == 2)
                {
                    Kamera = 1;
                }
            }
        }
        #endregion

        /* Allgemein */
        #region Profile3

        public Boolean Profile3
        {
            get { return p_Profiel3; }
            set { p_Profiel3 = value; }
        }
        #endregion

        #region PowerManagement

        public Boolean PowerManagement
        {
            get { return p_PowerManagement; }
            set { p_PowerManagement = value; }
        }
        #endregion

        #region Konfigurationsdatei für das Vision 7 System

        #region Graustufen verfuegbar

        /// <summary>
        /// Changing this flag does not change a mode already set; a camera in grey scale stays
        /// there until the next ChangeModus call.
        /// </summary>
        public Boolean Graustufen_verfuegbar
        {
            get { return p_Graustufen_verfuegbar; }
            set { p_Graustufen_verfuegbar = value; }
        }
        #endregion

        #region Speicherort für Bilder

        /// <summary>
        /// Setting the path stores it only; no folder is created here, unlike in the constructor.
        /// </summary>
        public string Save_Image_Folder
        {
            get { return p_Save_Image_Folder; }
            set { p_Save_Image_Folder = value; }
        }
        #endregion
        #endregion

        #region Kamera
        #region Kameratilung
        public Tellevio.Vision7Grabber.eKameraTeilung KameraTeilung
        {
            get { return p_Kamerateilung; }
            set
            {
                // Load_Profile assigns this from a byte in the profile through a plain cast to
                // eKameraTeilung.
                p_Kamerateilung = value;
                Grabber.setKameraTeilung(p_Kamerateilung);
            }
        }
        #endregion

        #region PIP


        #region PIP_Position

        public Tellevio.Vision7Grabber.eKT_PIP PiP_Position
        {
            get { return p_PiP_Position; }
            set
            {
                // Every assignment is sent to the grabber, also when the value is unchanged;
                // Grabber_Init relies on that to re-send it.
                p_PiP_Position = value;
                // Load_Profile casts the stored PIP_Pos byte to eKT_PIP before it assigns the
                // position here.
                Grabber.setPIPPostion(p_PiP_Position);
            }
        }
        #endregion

        #region PIP_Size

        /// <summary>
        /// Byte size passed to setPIPSize as is. SaveProfil stores it without conversion, and a new
        /// profile block uses 0.
        /// </summary>
        public byte PiP_Size
        {
            get { return p_PiP_Size; }
            set
            {
                p_PiP_Size = value;
                // Sent on every assignment, so Grabber_Init can re-send the size by assigning the
                // property its own value.
                Grabber.setPIPSize(p_PiP_Size);
            }
        }
        #endregion
        #endregion        
        #endregion

        #region OSD
        #region Transparenz

        /// <summary>
        /// ChangeValue keeps the value within 0..1. Other assignments, such as Load_Profile copying
        /// Einstellungen.Transparenz, store it without a check.
        /// </summary>
        public Double Opacity
        {
            get { return p_Opacity; }
            set { p_Opacity = value; }
        }
        #endregion
        #region Größe

        /// <summary>
        /// Scales the OSD and the reading line with p_Size. The line thickness is 5 + (size - 5) *
        /// 2, so 5 gives 5, 10 gives 15 and 15 gives 25. Only sizes 5..15 have layout entries. Each
        /// step adds 4 to the label font, 25 to both widths, 4 to the bar height and 4 to the bar
        /// font, starting from 28, 225, 30 and 20 at size 5. Any other size changes only the line
        /// thickness.
        /// </summary>
        public Byte Size
        {
            get { return p_Size; }
            set
            {
                p_Size = value;
                // Example: size 12 gives 5 + (7 * 2) = 19. The subtraction is done in int, so a
                // size below 5 gives a thickness below 5 rather than a wrapped byte value.
                Read_Line.StrokeThickness = 5 + ((p_Size - 5) * 2);
                switch (p_Size)
                {
                    case 5:
                        OSDLabel.FontSize = 28;
                        OSDLabel.Width = 225;
                        PB_OSD.Width = 225;
                        PB_OSD.Height = 30;
                        PB_OSD.FontSize = 20;
                        break;
                    case 6:
                        OSDLabel.FontSize = 32;
                        OSDLabel.Width = 250;
                        PB_OSD.Width = 250;
                        PB_OSD.Height = 34;
                        PB_OSD.FontSize = 24;
                        break;
                    case 7:
                        OSDLabel.FontSize = 36;
                        OSDLabel.Width = 275;
                        PB_OSD.Width = 275;
                        PB_OSD.Height = 38;
                        PB_OSD.FontSize = 28;
                        break;
                    case 8:
                        OSDLabel.FontSize = 40;
                        OSDLabel.Width = 300;
                        PB_OSD.Width = 300;
                        PB_OSD.Height = 42;
                        PB_OSD.FontSize = 32;
                        break;
                    case 9:
                        OSDLabel.FontSize = 44;
                        OSDLabel.Width = 325;
                        PB_OSD.Width = 325;
                        PB_OSD.Height = 46;
                        PB_OSD.FontSize = 36;
                        break;
                    case 10:
                        OSDLabel.FontSize = 48;
                        OSDLabel.Width = 350;
                        PB_OSD.Width = 350;
                        PB_OSD.Height = 50;
                        PB_OSD.FontSize = 40;
                        break;
                    case 11:
                        OSDLabel.FontSize = 52;
                        OSDLabel.Width = 375;
                        PB_OSD.Width = 375;
                        PB_OSD.Height = 54;
                        PB_OSD.FontSize = 44;
                        break;
                    case 12:
                        OSDLabel.FontSize = 56;
                        OSDLabel.Width = 400;
                        PB_OSD.Width = 400;
                        PB_OSD.Height = 58;
                        PB_OSD.FontSize = 48;
                        break;
                    case 13:
                        OSDLabel.FontSize = 60;
                        OSDLabel.Width = 425;
                        PB_OSD.Width = 425;
                        PB_OSD.Height = 62;
                        PB_OSD.FontSize = 52;
                        break;
                    case 14:
                        OSDLabel.FontSize = 64;
                        OSDLabel.Width = 450;
                        PB_OSD.Width = 450;
                        PB_OSD.Height = 66;
                        PB_OSD.FontSize = 56;
                        break;
                    case 15:
                        OSDLabel.FontSize = 68;
                        OSDLabel.Width = 475;
                        PB_OSD.Width = 475;
                        PB_OSD.Height = 70;
                        PB_OSD.FontSize = 60;
                        break;
                }
            }
        }
        #endregion
        #region Tabletmodus
        /// <summary>
        /// Stored and saved as Einstellungen.TabletModus through SaveProfil; Load_Profile assigns
        /// it from the file.
        /// </summary>
        public Boolean TabletModus
        {
            get
            {
                return p_TabletModus;
            }
            set
            {
                p_TabletModus = value;
            }
        }
        #endregion

        #region 1und2 Prim Funktion

        /// <summary>
        /// Backing store for Einstellungen.OneTwo_PrimFkt; the constructor sets it to true and
        /// Load_Profile replaces it from the file.
        /// </summary>
        public bool OneTwo_Prim_Funktion
        {
            get { return p_12_Prim_Funktion; }
            set { p_12_Prim_Funktion = value; }
        }
        #endregion
        #endregion

        #region Bildkorrektur

        /// <summary>
        /// Image-correction flag of the camera chosen by the device-id rule.
        /// </summary>
        public Boolean Korrektur
        {
            get
            {
                if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                {
                    return p_Cam2_Korrektur;
                }
                else
                {
                    return p_Korrektur;
                }
            }
            // Stores the flag for the current camera and sends it at once, with 4 for on and 0 for
            // off.
            set
            {
                if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                {
                    p_Cam2_Korrektur = value;
                }
                else
                {
                    p_Korrektur = value;
                }
                if (value)
                {
                    // Correction on is sent as 4, and the same value is used by ChangeModus for
                    // pseudo colour.
                    Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 4);
                }
                else
                {
                    Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                }
            }
        }
        #endregion

        #region Leseline
        #region Leseline_On_Off

        public Boolean Read_Line_On_Off
        {
            get { return p_Read_Line_On_Off; }
            set
            {
                // The field is set first, so the getter already reports the new state while the
                // visibility changes.
                p_Read_Line_On_Off = value;
                if (p_Read_Line_On_Off)
                {
                    Read_Line.Visibility = Visibility.Visible;
                }
                else
                {
                    // Collapsed takes the line out of layout; its thickness and colour are kept
                    // and come back when it is shown again.
                    Read_Line.Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region Leseline_Pos
        /// <summary>
        /// Only the stored number changes here; Load_Profile copies it from the Window block, and
        /// SaveProfil writes it back.
        /// </summary>
        public int Read_Line_Pos
        {
            get { return p_Read_Line_Pos; }
            set { p_Read_Line_Pos = value; }
        }
        #endregion
        #endregion

        #region CCU Offset
        #region Offset_Top

        public UInt32 CCU_Offset_Top
        {
            get { return p_CCU_Offset_Top; }
            // Sends the offset at once. Convert.ToInt32 throws OverflowException for values above
            // Int32.MaxValue.
            set 
            { 
                p_CCU_Offset_Top = value;
                // The top offset is sent with CCU_OFFSET_Horizontal.
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.CCU_OFFSET_Horizontal, Convert.ToInt32(CCU_Offset_Top));
            }
        }
        #endregion
        #region Offset_Left

        public UInt32 CCU_Offset_Left
        {
            get { return p_CCU_Offset_Left; }
            set 
            { 
                p_CCU_Offset_Left = value;
                // The left offset is sent with CCU_OFFSET_Vertical. Load_Profile writes
                // p_CCU_Offset_Left directly, so the grabber receives it only when this setter
                // next runs.
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.CCU_OFFSET_Vertical, Convert.ToInt32(CCU_Offset_Left));
            }
        }
        #endregion
        #endregion
        #region Autofokus

        /// <summary>
        /// Toggles the focus mode of the current camera, sends Auto_Fokus or Man_Fokus and returns
        /// the new state.
        /// </summary>
        public Boolean ChangeAutoFocus()
        {
            // The toggle flips the flag of the camera chosen by the device-id rule and sends
            // without a channel.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Cam2_AutoFocus = !Cam2_AutoFocus;
                if (Cam2_AutoFocus)
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
                }
                // The return value is the state just sent to the camera, after the toggle.
                return Cam2_AutoFocus;
            }
            else
            {
                AutoFocus = !AutoFocus;
                if (AutoFocus)
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
                }
                else
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
                }
                return AutoFocus;
            }
        }

        /// <summary>
        /// Sets rather than toggles; the command is sent even when the state does not change.
        /// </summary>
        public void ChangeAutoFocus(Boolean value)
        {
            // Stores by the device-id rule and then sends the state once, without a channel.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Cam2_AutoFocus = value;
            }
            else
            {
                AutoFocus = value;
            }
            if (value)
            {
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
            }
            else
            {
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
            }
        }

        /// <summary>
        /// Stores by camera id, or in the Cam2_ set on an MK I-only system, and sends to channel
        /// Camid.
        /// </summary>
        public void ChangeAutoFocus(byte Camid, Boolean value)
        {
            // Example: Camid 1 with isMKIOnly() true stores into Cam2_AutoFocus and sends to
            // channel 1, because Camid is passed on unchanged.
            if (Camid == 2 || Grabber.isMKIOnly())
            {
                Cam2_AutoFocus = value;
            }
            else
            {
                AutoFocus = value;
            }
            if (value)
            {
                Grabber.SendCamCommand(Camid, Tellevio.Vision7Grabber.eCamCommand.Auto_Fokus, 0);
            }
            else
            {
                Grabber.SendCamCommand(Camid, Tellevio.Vision7Grabber.eCamCommand.Man_Fokus, 0);
            }
        }

        /// <summary>
        /// Reads the flag of the camera chosen by the device-id rule, the same one that
        /// ChangeAutoFocus() toggles.
        /// </summary>
        public Boolean isAutoFocus()
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                return Cam2_AutoFocus;
            }
            else
            {
                return AutoFocus;
            }
        }
        #endregion
        #region Rotate

        /// <summary>
        /// Steps the current camera through None, Spiegeln, Kopfstellen, Spiegeln_Kopfstellen and
        /// back to None, then sends the new value.
        /// </summary>
        public void Rotate()
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                switch (Cam2_RotateType)
                {
                    case e_Rotate.None:
                        Cam2_RotateType = e_Rotate.Spiegeln;
                        break;
                    case e_Rotate.Spiegeln:
                        Cam2_RotateType = e_Rotate.Kopfstellen;
                        break;
                    case e_Rotate.Kopfstellen:
                        Cam2_RotateType = e_Rotate.Spiegeln_Kopfstellen;
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        Cam2_RotateType = e_Rotate.None;
                        break;
                }
                // Rotate(e_Rotate) checks the same condition again, so it stores into the Cam2_
                // field a second time and then sends both flags.
                Rotate(Cam2_RotateType);
            }
            else
            {
                switch (RotateType)
                {
                    case e_Rotate.None:
                        RotateType = e_Rotate.Spiegeln;
                        break;
                    case e_Rotate.Spiegeln:
                        RotateType = e_Rotate.Kopfstellen;
                        break;
                    case e_Rotate.Kopfstellen:
                        RotateType = e_Rotate.Spiegeln_Kopfstellen;
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        RotateType = e_Rotate.None;
                        break;
                }
                Rotate(RotateType);
            }
        }

        /// <summary>
        /// The four rotation values are two independent flags. Spiegeln sets DRehung, Kopfstellen
        /// sets DRotieren, Spiegeln_Kopfstellen sets both and None clears both. Both commands are
        /// always sent, so the previous state never carries over.
        /// </summary>
        public void Rotate(e_Rotate value)
        {
            // Commands go without a channel here, unlike in Rotate(byte, e_Rotate), which
            // addresses the channel explicitly.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Cam2_RotateType = value;
                switch (Cam2_RotateType)
                {
                    case e_Rotate.None:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 0);
                        break;
                    case e_Rotate.Spiegeln:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 0);
                        break;
                    case e_Rotate.Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 1);
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 1);
                        break;
                }
            }
            else
            {
                RotateType = value;
                switch (RotateType)
                {
                    case e_Rotate.None:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 0);
                        break;
                    case e_Rotate.Spiegeln:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 0);
                        break;
                    case e_Rotate.Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 1);
                        break;
                    case e_Rotate.Spiegeln_Kopfstellen:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRehung, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 1);
                        break;
                }
            }
        }

        /// <summary>
        /// On an MK I-only system the value is stored in the Cam2_ set and Camid is replaced by 1,
        /// so the commands go to channel 1 whatever id was passed.
        /// </summary>
        public void Rotate(byte Camid, e_Rotate value)
        {
            if (Grabber.isMKIOnly())
            {
                Cam2_RotateType = value;
                Camid = 1;
            }
            else
            {
                if (Camid == 2)
                {
                    Cam2_RotateType = value;
                }
                else
                {
                    RotateType = value;
                }
            }
            // The switch reads value, not the stored field, so the same commands go out whichever
            // field was written.
            switch (value)
            {
                case e_Rotate.None:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRehung, 0);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 0);
                    break;
                case e_Rotate.Spiegeln:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRehung, 1);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 0);
                    break;
                case e_Rotate.Kopfstellen:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRehung, 0);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 1);
                 
                    break;
                case e_Rotate.Spiegeln_Kopfstellen:
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRehung, 1);
                    Grabber.SendVideoCommand(Camid, Tellevio.Vision7Grabber.eVideoCommand.DRotieren, 1);
                    break;
            }
        }

        /// <summary>
        /// Reads the rotation of the camera chosen by the device-id rule; SaveProfil stores both
        /// fields as bytes.
        /// </summary>
        public e_Rotate GetRotation()
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                return Cam2_RotateType;
            }
            else
            {
                return RotateType;
            }
        }
        #endregion
        #region Modus
        /// <summary>
        /// Cycles the current camera's mode through true colour, grey scale, pseudo colour and back
        /// to true colour. Grey scale is skipped when Graustufen_verfuegbar is false.
        /// </summary>
        public void ChangeModus()
        {
            // Example: from true colour with grey scale unavailable the next mode is pseudo
            // colour, and from pseudo colour it returns to true colour.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        if (Graustufen_verfuegbar)
                        {
                            ChangeModus(e_Modus.Graustufen);
                        }
                        else
                        {
                            ChangeModus(e_Modus.Falschfarbe);
                        }

                        break;
                    case e_Modus.Graustufen:
                        ChangeModus(e_Modus.Falschfarbe);
                        break;
                    case e_Modus.Falschfarbe:
                        ChangeModus(e_Modus.Echtfarbe);
                        break;
                }
            }
            else
            {
                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        if (Graustufen_verfuegbar)
                        {
                            ChangeModus(e_Modus.Graustufen);
                        }
                        else
                        {
                            ChangeModus(e_Modus.Falschfarbe);
                        }
                        break;
                    case e_Modus.Graustufen:
                        ChangeModus(e_Modus.Falschfarbe);
                        break;
                    case e_Modus.Falschfarbe:
                        ChangeModus(e_Modus.Echtfarbe);
                        break;
                }
            }
        }

        /// <summary>
        /// Switches the current camera to value and sends that mode's own brightness and contrast,
        /// so each mode keeps its last values. Grey scale is replaced by pseudo colour when
        /// Graustufen_verfuegbar is false. The reading line is black in every mode except pseudo
        /// colour, where it takes the foreground colour of the camera's current colour pair.
        /// ChangeModusEvent fires after the commands on every call, also when the mode did not
        /// change.
        /// </summary>
        public void ChangeModus(e_Modus value)
        {
            if ((value == e_Modus.Graustufen) && (!Graustufen_verfuegbar))
            {
                value = e_Modus.Falschfarbe;
            }
            // Black is set before the branch, so every mode except pseudo colour ends with a black
            // line; pseudo colour sets its own colour further down.
            if (value != e_Modus.Falschfarbe)
            {
                Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            // The value is stored in the field set chosen by the device-id rule and sent without a
            // channel number.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Cam2_Modus = value;
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                        // VModus is 1 only for grey scale, and IR_Steuerung is 0 only for true
                        // colour.
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                        // Example: true colour sends VModus 0 and IR_Steuerung 0, grey scale 1 and
                        // 1, and pseudo colour 0 and 1.
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 0);
                        break;
                    case e_Modus.Graustufen:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.VModus, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                        break;
                    case e_Modus.Falschfarbe:
                        // Pseudo colour sends the FK_ pair, grey scale the GS_ pair and true
                        // colour the plain pair, so each mode receives its own brightness and
                        // contrast.
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                        // Only pseudo colour re-sends the image-correction flag; the other modes
                        // leave the grabber's correction as it was.
                        if (p_Cam2_Korrektur)
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 4);
                        }
                        else
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                        }
                        // System.Drawing and WPF colours are separate types, so the four channels
                        // are copied one by one into a WPF Color.
                        Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                        break;
                }
            }
            else
            {
                Modus = value;
                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 0);
                        break;
                    case e_Modus.Graustufen:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.VModus, 1);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                        break;
                    case e_Modus.Falschfarbe:
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                        if (p_Korrektur)
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 4);
                        }
                        else
                        {
                            Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                        }
                        Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                        break;
                }
            }
            // Raised on the caller's thread after the commands have been sent and the reading-line
            // stroke has been updated.
            if (ChangeModusEvent != null)
            {
                ChangeModusEvent();
            }
        }

        /// <summary>
        /// Same as ChangeModus(e_Modus), but addressed by camera id. On an MK I-only system the
        /// Cam2_ set is used and every command goes to channel 1.
        /// </summary>
        public void ChangeModus(byte Camid, e_Modus value)
        {
            if ((value == e_Modus.Graustufen) && (!Graustufen_verfuegbar))
            {
                value = e_Modus.Falschfarbe;
            }
            if (value != e_Modus.Falschfarbe)
            {
                Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Colors.Black);
            }
            // Every command in this branch names channel 1, so a system where isMKIOnly() is true
            // always receives on channel 1, whatever Camid holds.
            if (Grabber.isMKIOnly())
            {
                Cam2_Modus = value;
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 0);
                        break;
                    case e_Modus.Graustufen:
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.VModus, 1);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                        break;
                    case e_Modus.Falschfarbe:
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                        if (p_Cam2_Korrektur)
                        {
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 4);
                        }
                        else
                        {
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                        }
                        Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                        break;
                }
            }
            else
            {
                // Any Camid other than 2, including 0, selects the camera 1 fields and channel 1.
                if (Camid == 2)
                {
                    Cam2_Modus = value;
                    switch (Cam2_Modus)
                    {
                        case e_Modus.Echtfarbe:
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 0);
                            break;
                        case e_Modus.Graustufen:
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.VModus, 1);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                            break;
                        case e_Modus.Falschfarbe:
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                            if (p_Cam2_Korrektur)
                            {
                                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 4);
                            }
                            else
                            {
                                Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                            }
                            Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                            break;
                    }
                }
                else
                {
                    Modus = value;
                    switch (Modus)
                    {
                        case e_Modus.Echtfarbe:
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 0);
                            break;
                        case e_Modus.Graustufen:
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.VModus, 1);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                            break;
                        case e_Modus.Falschfarbe:
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.VModus, 0);
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.IR_Steuerung, 1);
                            if (p_Korrektur)
                            {
                                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 4);
                            }
                            else
                            {
                                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                            }
                            Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                            break;
                    }
                }
            }
            if (ChangeModusEvent != null)
            {
                ChangeModusEvent();
            }
        }
        #endregion
        #region Color

        /// <summary>
        /// Stores the colour index for the current camera and sends its pair without a channel. The
        /// index is not range-checked; a value above 11 is kept as stored while ChangeColor(byte)
        /// falls back to black on yellow.
        /// </summary>
        public void SetColor(byte value)
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Cam2_Farbpos = value;
                ChangeColor(Cam2_Farbpos);
            }
            else
            {
                Farbpos = value;
                ChangeColor(Farbpos);
            }
        }

        /// <summary>
        /// Load_Profile and Grabber_Init use this overload with explicit ids, so both cameras get
        /// their own colour pair.
        /// </summary>
        public void SetColor(byte Camid, byte value)
        {
            if (Grabber.isMKIOnly())
            {
                Cam2_Farbpos = value;
                ChangeColor(1, Cam2_Farbpos);
            }
            else
            {
                if (Camid == 2)
                {
                    Cam2_Farbpos = value;
                    ChangeColor(2, Cam2_Farbpos);
                }
                else
                {
                    Farbpos = value;
                    ChangeColor(1, Farbpos);
                }
            }
        }
        #endregion

        /// <summary>
        /// Takes the raw threshold 0..255, not the slider value.
        /// </summary>
        public void SetSchwelle(byte value)
        {
            // The value is stored without a range check, but as a byte it cannot exceed
            // Schwelle_max.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Cam2_Schwelle = value;
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Cam2_Schwelle);
            }
            else
            {
                Schwelle = value;
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Schwelle);
            }
        }

        /// <summary>
        /// Stores the raw threshold by camera id and sends it to that channel, or to channel 1 when
        /// isMKIOnly() is true.
        /// </summary>
        public void SetSchwelle(byte Camid, byte value)
        {
            if (Grabber.isMKIOnly())
            {
                Cam2_Schwelle = value;
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Cam2_Schwelle);
            }
            else
            {
                if (Camid == 2)
                {
                    Cam2_Schwelle = value;
                    Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Cam2_Schwelle);
                }
                else
                {
                    Schwelle = value;
                    Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Schwelle, Schwelle);
                }
            }
        }

        /// <summary>
        /// A value above Steilheit_max is stored and sent as given; only Plus, Minus and
        /// ChangeValue keep steepness within 0..35.
        /// </summary>
        public void SetSteilheit(byte value)
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Cam2_Steilheit = value;
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Cam2_Steilheit);
            }
            else
            {
                Steilheit = value;
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Steilheit);
            }
        }

        /// <summary>
        /// Same channel choice as SetSchwelle(byte, byte): channel 1 when isMKIOnly() is true,
        /// otherwise the channel given by Camid.
        /// </summary>
        public void SetSteilheit(byte Camid, byte value)
        {
            if (Grabber.isMKIOnly())
            {
                Cam2_Steilheit = value;
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Cam2_Steilheit);
            }
            else
            {
                if (Camid == 2)
                {
                    Cam2_Steilheit = value;
                    Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Cam2_Steilheit);
                }
                else
                {
                    Steilheit = value;
                    Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Steilheit, Steilheit);
                }
            }
        }

        /// <summary>
        /// Mode of the camera chosen by the device-id rule; next uses the same rule to pick its
        /// menu chain.
        /// </summary>
        public e_Modus GetModus()
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                return Cam2_Modus;
            }
            else
            {
                return Modus;
            }
        }

        /// <summary>
        /// Colour index 0..11 of the camera chosen by the device-id rule, as stepped by
        /// ChangeColor.
        /// </summary>
        public byte getPseudoColor()
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                return Cam2_Farbpos;
            }
            else
            {
                return Farbpos;
            }
        }

        /// <summary>
        /// Takes the 0..50 OSD scale and stores (value - 25) * 10 for the current camera's mode: 25
        /// gives 0 and 0 gives -250. The value is not clamped.
        /// </summary>
        public void SetHelligkeit(int value)
        {
            // Example: value 40 gives (40 - 25) * 10 = 150. The local Helligkeit hides the field
            // of the same name, which is why the true-colour branch writes this.Helligkeit.
            int Helligkeit = (value - 25);
            Helligkeit *= Helligkeit_step;
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        Cam2_Helligkeit = Helligkeit;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                        break;
                    case e_Modus.Graustufen:
                        Cam2_Graustufen_Helligkeit = Helligkeit;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);
                        break;
                    case e_Modus.Falschfarbe:
                        Cam2_Pseudo_Helligkeit = Helligkeit;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                        break;
                }
            }
            else
            {
                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        // this. is needed here because the local variable declared above shares
                        // the field's name.
                        this.Helligkeit = Helligkeit;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, this.Helligkeit);
                        break;
                    case e_Modus.Graustufen:
                        Graustufen_Helligkeit = Helligkeit;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);
                        break;
                    case e_Modus.Falschfarbe:
                        Pseudo_Helligkeit = Helligkeit;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                        break;
                }
            }
        }

        /// <summary>
        /// Takes the 0..50 OSD scale and stores (value - 25) * 5 for the current camera's mode: 25
        /// gives 0 and 50 gives 125. The value is not clamped.
        /// </summary>
        public void SetKontrast(int value)
        {
            // Example: value 10 gives (10 - 25) * 5 = -75. The local Kontrast hides the field,
            // which is why the true-colour branch writes this.Kontrast.
            int Kontrast = (value - 25);
            Kontrast *= Kontrast_step;
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                switch (Cam2_Modus)
                {
                    case e_Modus.Echtfarbe:
                        Cam2_Kontrast = Kontrast;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                        break;
                    case e_Modus.Graustufen:
                        Cam2_Graustufen_Kontrast = Kontrast;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                        break;
                    case e_Modus.Falschfarbe:
                        Cam2_Pseudo_Kontrast = Kontrast;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                        break;
                }
            }
            else
            {
                switch (Modus)
                {
                    case e_Modus.Echtfarbe:
                        this.Kontrast = Kontrast;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, this.Kontrast);
                        break;
                    case e_Modus.Graustufen:
                        Graustufen_Kontrast = Kontrast;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                        break;
                    case e_Modus.Falschfarbe:
                        Pseudo_Kontrast = Kontrast;
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                        break;
                }
            }
        }

        /// <summary>
        /// Exposure 0 selects automatic exposure; any other value is a fixed exposure. Going from 0
        /// to a fixed value first sends Belichtungszeit_Gleitend and waits 20 ms before sending
        /// Belichtungszeit_Fix. Going from a fixed value to 0 sends only Belichtungszeit_Auto and
        /// returns. Going from one fixed value to another sends only Belichtungszeit_Fix. The
        /// transition is judged against the stored field, so setting 0 while the field already
        /// holds 0 sends Belichtungszeit_Fix with 0, not Belichtungszeit_Auto.
        /// </summary>
        public void SetBelichtungszeit(byte value)
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                if ((value != 0) && (Cam2_Belichtungszeit == 0))
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                    // The pause separates the switch to fixed exposure from the value command that
                    // follows.
                    Thread.Sleep(20);
                }
                else if ((value == 0) && (Cam2_Belichtungszeit != 0))
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                    Thread.Sleep(20);
                    Cam2_Belichtungszeit = value;
                    return;
                }
                // Stored before the value is sent, so the next call judges its transition against
                // this value.
                Cam2_Belichtungszeit = value;
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Cam2_Belichtungszeit);
            }
            else
            {
                if ((value != 0) && (Belichtungszeit == 0))
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                    Thread.Sleep(20);
                }
                else if ((value == 0) && (Belichtungszeit != 0))
                {
                    Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                    Thread.Sleep(20);
                    Belichtungszeit = value;
                    return;
                }
                Belichtungszeit = value;
                Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Belichtungszeit);
            }
        }

        /// <summary>
        /// Same transitions as SetBelichtungszeit(byte), addressed by camera id. On an MK I-only
        /// system the value goes to the Cam2_ field and to channel 1.
        /// </summary>
        public void SetBelichtungszeit(byte Camid, byte value)
        {
            if (Grabber.isMKIOnly())
            {
                if ((value != 0) && (Cam2_Belichtungszeit == 0))
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                    Thread.Sleep(20);
                }
                else if ((value == 0) && (Cam2_Belichtungszeit != 0))
                {
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                    Thread.Sleep(20);
                    Cam2_Belichtungszeit = value;
                    return;
                }
                Cam2_Belichtungszeit = value;
                Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Cam2_Belichtungszeit);
            }
            else
            {
                // Example: Camid 2 with value 5 while Cam2_Belichtungszeit is 0 sends Gleitend to
                // channel 2, waits 20 ms and then sends Fix 5 to channel 2.
                if (Camid == 2)
                {
                    if ((value != 0) && (Cam2_Belichtungszeit == 0))
                    {
                        Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                        Thread.Sleep(20);
                    }
                    else if ((value == 0) && (Cam2_Belichtungszeit != 0))
                    {
                        Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                        Thread.Sleep(20);
                        Cam2_Belichtungszeit = value;
                        return;
                    }
                    Cam2_Belichtungszeit = value;
                    Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Cam2_Belichtungszeit);
                }
                else
                {
                    if ((value != 0) && (Belichtungszeit == 0))
                    {
                        Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Gleitend, 0);
                        Thread.Sleep(20);
                    }
                    else if ((value == 0) && (Belichtungszeit != 0))
                    {
                        Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                        Thread.Sleep(20);
                        Belichtungszeit = value;
                        return;
                    }
                    Belichtungszeit = value;
                    Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Fix, Belichtungszeit);
                }
            }
        }

        /// <summary>
        /// Sharpness has one copy shared by both cameras; this overload sends without a channel.
        /// </summary>
        public void SetSchaerfe(byte value)
        {
            Schaerfe = value;
            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
        }

        /// <summary>
        /// Writes the shared field and sends to the given channel. Load_Profile calls it once per
        /// channel with the same Einstellungen value.
        /// </summary>
        public void SetSchaerfe(byte Camid, byte value)
        {
            Schaerfe = value;
            Grabber.SendCamCommand(Camid, Tellevio.Vision7Grabber.eCamCommand.Aufloesung, Schaerfe);
        }

        public void SetSaettigung(byte value)
        {
            // Shared saturation, stored without a range check and sent without a channel.
            Saettigung = value;
            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
        }

        public void SetSaettigung(byte Camid, byte value)
        {
            // Stores the shared value and sends it to the given channel; the other channel keeps
            // its last value until it is sent there too.
            Saettigung = value;
            Grabber.SendCamCommand(Camid, Tellevio.Vision7Grabber.eCamCommand.Saettigung, Saettigung);
        }

        public void SetFarbverstaerkung(byte value)
        {
            // Shared colour gain, stored without a range check and sent without a channel.
            Farbverstaerkung = value;
            Grabber.SendCamCommand(Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
        }

        public void SetFarbverstaerkung(byte Camid, byte value)
        {
            // Same pattern as SetSaettigung(byte, byte): one shared field, sent to the given
            // channel only.
            Farbverstaerkung = value;
            Grabber.SendCamCommand(Camid, Tellevio.Vision7Grabber.eCamCommand.Farbverstaerkung, Farbverstaerkung);
        }

        #region Bildstabilisator
        /// <summary>
        /// True for every level except Aus.
        /// </summary>
        public Boolean isBildstabilistaor()
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                if (Cam2_Bilstabilisator != e_Bildstabilisator.Aus)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (p_Bilstabilisator != e_Bildstabilisator.Aus)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Stabiliser level of the camera chosen by the device-id rule.
        /// </summary>
        public e_Bildstabilisator Bildstabilisator
        {
            get
            {
                if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                {
                    return Cam2_Bilstabilisator;
                }
                else
                {
                    return p_Bilstabilisator;
                }
            }
            // Routes to SetBilstabilisator with id 2 for the Cam2_ set and with id 1 otherwise.
            set
            {
                // With isMKIOnly() true this passes id 2, and SetBilstabilisator then sends to
                // channel 1.
                if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                {
                    SetBilstabilisator(2, value);
                }
                else
                {
                    SetBilstabilisator(1, value);
                }
            }
        }

        /// <summary>
        /// Stabiliser levels map to Abweichung and Toleranz values. Aus sends Stabilisator 0 and 0
        /// for both values. Gering uses 15 and 7 when the camera's mode (Cam2_Modus or Modus) is true
        /// colour, otherwise 20 and 10. Mittel uses 20 and 13 in true colour, otherwise 20 and 15.
        /// Hoch uses 25 and 20 in every mode. Every level except Aus sends Stabilisator 1. The level
        /// is stored before any command is sent. All commands go to the camera's own channel
        /// (channel 1 on an MK I-only system).
        /// </summary>
        public void SetBilstabilisator(byte CamID, e_Bildstabilisator bst)
        {
            if (CamID == 2 || Grabber.isMKIOnly())
            {
                // Kanal is used only for the Stabilisator command; the Abweichung and Toleranz
                // helpers receive id 2 and choose channel 1 themselves when isMKIOnly() is true.
                byte Kanal = (byte)(Grabber.isMKIOnly() ? 1 : 2);
                Cam2_Bilstabilisator = bst;
                switch (Cam2_Bilstabilisator)
                {
                    case e_Bildstabilisator.Aus:
                        Grabber.SendVideoCommand(Kanal, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 0);
                        SetAbweichung(2, 0);
                        SetToleranz(2, 0);
                        break;
                    case e_Bildstabilisator.Gering:
                        Grabber.SendVideoCommand(Kanal, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 1);
                        // Cam2_Modus is read at call time. A later mode change does not re-send
                        // Abweichung and Toleranz, so the pair stays the one chosen here until the
                        // level is set again.
                        if (Cam2_Modus == e_Modus.Echtfarbe)
                        {
                            SetAbweichung(2, 15);
                            SetToleranz(2, 7);
                        }
                        else
                        {
                            SetAbweichung(2, 20);
                            SetToleranz(2, 10);
                        }
                        break;
                    case e_Bildstabilisator.Mittel:
                        Grabber.SendVideoCommand(Kanal, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 1);
                        if (Cam2_Modus == e_Modus.Echtfarbe)
                        {
                            SetAbweichung(2, 20);
                            SetToleranz(2, 13);
                        }
                        else
                        {
                            SetAbweichung(2, 20);
                            SetToleranz(2, 15);
                        }
                        break;
                    case e_Bildstabilisator.Hoch:
                        Grabber.SendVideoCommand(Kanal, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 1);
                        // Hoch uses the same pair in every mode, so the mode is not checked here.
                        SetAbweichung(2, 25);
                        SetToleranz(2, 20);
                        break;
                }
            }
            else
            {
                p_Bilstabilisator = bst;
                switch (p_Bilstabilisator)
                {
                    case e_Bildstabilisator.Aus:
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 0);
                        SetAbweichung(1, 0);
                        SetToleranz(1, 0);
                        break;
                    case e_Bildstabilisator.Gering:
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 1);
                        // Modus is read from the field at call time. Grabber_Init calls this
                        // before ChangeModus, but the field already holds the mode being restored.
                        if (Modus == e_Modus.Echtfarbe)
                        {
                            SetAbweichung(1, 15);
                            SetToleranz(1, 7);
                        }
                        else
                        {
                            SetAbweichung(1, 20);
                            SetToleranz(1, 10);
                        }
                        break;
                    case e_Bildstabilisator.Mittel:
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 1);
                        if (Modus == e_Modus.Echtfarbe)
                        {
                            SetAbweichung(1, 20);
                            SetToleranz(1, 13);
                        }
                        else
                        {
                            SetAbweichung(1, 20);
                            SetToleranz(1, 15);
                        }
                        break;
                    case e_Bildstabilisator.Hoch:
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Stabilisator, 1);
                        SetAbweichung(1, 25);
                        SetToleranz(1, 20);
                        break;
                }
            }
        }

        private void SetAbweichung(byte value)
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Abweichung, value);
            }
            else
            {
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Abweichung, value);
            }
        }

        /// <summary>
        /// Channel choice: 1 when isMKIOnly() is true, otherwise 2 for Camid 2 and 1 for any other
        /// id.
        /// </summary>
        private void SetAbweichung(byte Camid, byte value)
        {
            if (Grabber.isMKIOnly())
            {
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Abweichung, value);
            }
            else
            {
                if (Camid == 2)
                {
                    Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Abweichung, value);
                }
                else
                {
                    Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Abweichung, value);
                }
            }
        }

        public void SetToleranz(byte value)
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Toleranz, value);
            }
            else
            {
                Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Toleranz, value);
            }
        }

        /// <summary>
        /// Same channel choice as SetAbweichung(byte, byte).
        /// </summary>
        public void SetToleranz(byte Camid, byte value)
        {
            if (Grabber.isMKIOnly())
            {
                Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Toleranz, value);
            }
            else
            {
                if (Camid == 2)
                {
                    Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Toleranz, value);
                }
                else
                {
                    Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Toleranz, value);
                }
            }
        }
        #endregion
        public string Language
        {
            // A non-empty p_Language wins. Otherwise the value comes from the settings file, which
            // CheckProfilData sets to "de" when it is missing.
            get
            {
                if ((p_Language != null) && (p_Language != ""))
                {
                    return p_Language;
                }
                else
                {
                    return this.MyOptions.Einstellungen.Language;
                }
            }
            // Setting an empty string or null here makes the getter read the settings file again.
            set { p_Language = value; }
        }

        /// <summary>
        /// Schließt das OSD-Menü
        /// </summary>
        public void CloseMenu()
        {
            // Stopping the timer first means no tick follows the close; the resulting state
            // matches what ShowTimer_Tick leaves.
            this.ShowTimer.Stop();
            this.Menupos = e_Menupos.None;
            OSDLabel.Visibility = Visibility.Hidden;
            PB_OSD.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Menu caption for the current position, looked up in Dict. Positions without a caption,
        /// None included, give an empty string. Steilheit uses the OSD_Width key and Saettigung
        /// uses OSD_Colorhue.
        /// </summary>
        public override string ToString()
        {
            // Starts empty, so any position without a case, such as Groesse or Transparenz,
            // returns an empty caption.
            String Text = "";
            switch (Menupos)
            {
                case e_Menupos.Kontrast:
                    Text = Dict["OSD_Contrast"].ToString();
                    break;
                case e_Menupos.Helligkeit:
                    Text = Dict["OSD_Brightness"].ToString();
                    break;
                case e_Menupos.Saettigung:
                    Text = Dict["OSD_Colorhue"].ToString();
                    break;
                case e_Menupos.Farbverstaerkung:
                    Text = Dict["OSD_Colorgain"].ToString();
                    break;
                case e_Menupos.Farbe:
                    Text = Dict["OSD_Color"].ToString();
                    break;
                case e_Menupos.Schwelle:
                    Text = Dict["OSD_Threshold"].ToString();
                    break;
                case e_Menupos.Steilheit:
                    Text = Dict["OSD_Width"].ToString();
                    break;
                case e_Menupos.Belichtungszeit:
                    Text = Dict["OSD_Shutter"].ToString();
                    break;
                case e_Menupos.Schaerfe:
                    Text = Dict["OSD_Sharpness"].ToString();
                    break;
                case e_Menupos.Bildstabilisator:
                    Text = Dict["OSD_Imagestabilizer"].ToString();
                    break;
            }
            return Text;
        }

        /// <summary>
        /// Applies the profile whose id equals index to both cameras, the OSD settings and the main
        /// window, and returns true. It returns false without loading anything when no profile has
        /// that id or when a load is already running. Loading_Profile is set before the first
        /// device command and cleared only after the WindowChange callback and the OSD message. Any
        /// call made from within that work therefore sees a load in progress and returns false.
        /// </summary>
        public Boolean Load_Profile(byte index)
        {            
            // The flag is checked once at entry. The matching branch returns, so at most one
            // profile is applied per call; with duplicate ids the first one in array order wins.
            if (!this.Loading_Profile)
            {
                foreach (Tellevio_Vision7Profil MyProfil in this.MyOptions.Profil)
                {
                    // Profiles are matched by their id field, not by their slot in the array.
                    if (MyProfil.id == index)
                    {
                        // Funktion
                        this.Loading_Profile = true;
                        // The flag is set before the first command, so a second call made
                        // meanwhile returns false.
                        WriteLine("Load Profile " + index.ToString() + "...");
                        // Kamera laden
                        this.Kamera = MyProfil.Camera.Camera;

                        // Kamerabild 1
                        #region Bildkorrektur (Anpassung)
                        int Wert = MyProfil.Picture.RealColor.Brightnes;
                        // Stored brightness 0..50 maps to -250..250 in steps of 10: 25 gives (25 -
                        // 25) * 10 = 0 and 40 gives 150. The stored value is not range-checked
                        // here.
                        Wert -= 25;
                        Wert *= Helligkeit_step;
                        this.Helligkeit = Wert;
                        // The camera 1 values always go to channel 1 here; the Cam2_ values go to
                        // channel 2 further down.
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);

                        Wert = MyProfil.Picture.RealColor.Contrast;
                        // Stored contrast 0..50 maps to -125..125 in steps of 5: 30 gives (30 -
                        // 25) * 5 = 25.
                        Wert -= 25;
                        Wert *= Kontrast_step;
                        this.Kontrast = Wert;
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                        #endregion
                        #region Grayscale
                        // Example: a stored 20 gives (20 - 25) * 10 = -50.
                        Wert = MyProfil.Picture.Grayscale.Brightnes;
                        Wert -= 25;
                        Wert *= Helligkeit_step;
                        this.Graustufen_Helligkeit = Wert;
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Graustufen_Helligkeit);


                        Wert = MyProfil.Picture.Grayscale.Contrast;
                        Wert -= 25;
                        Wert *= Kontrast_step;
                        this.Graustufen_Kontrast = Wert;
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Graustufen_Kontrast);
                        #endregion
                        #region PseudoColor
                        Wert = MyProfil.Picture.PseudoColor.Brightnes;
                        Wert -= 25;
                        Wert *= Helligkeit_step;
                        this.Pseudo_Helligkeit = Wert;
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);

                        // Example: a stored 0 gives (0 - 25) * 5 = -125, the contrast minimum.
                        Wert = MyProfil.Picture.PseudoColor.Contrast;
                        Wert -= 25;
                        Wert *= Kontrast_step;
                        this.Pseudo_Kontrast = Wert;
                        Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                        #endregion
                        #region Rotate
                        // The stored byte is cast to e_Rotate without a range check; 0..3 are the
                        // four defined members.
                        this.Rotate(1, (e_Rotate)MyProfil.Picture.Rotation);
                        #endregion
                        #region Mode
                        // ChangeModus with id 1 also sends this mode's brightness and contrast
                        // pair once more and raises ChangeModusEvent.
                        this.ChangeModus(1, (e_Modus)MyProfil.Picture.Modus);
                        #endregion
                        #region Stabilisator
                        // Runs after ChangeModus, so the mode that selects the Abweichung and
                        // Toleranz pair is the one just loaded.
                        this.SetBilstabilisator(1, (e_Bildstabilisator)MyProfil.Picture.Stabilisator);
                        #endregion
                        #region PseudoColor-Options
                        // ColorCombination is the 0..11 index into the colour table of
                        // ChangeColor.
                        this.SetColor(1, MyProfil.PseudoColor_Options.ColorCombination);
                        this.SetSchwelle(1, MyProfil.PseudoColor_Options.Threshold);
                        this.SetSteilheit(1, MyProfil.PseudoColor_Options.Steepness);
                        // Set through the field, not through the Korrektur property, so the
                        // property's own command is not sent; the command below names channel 1.
                        this.p_Korrektur = MyProfil.PseudoColor_Options.Correction;
                        if (p_Korrektur)
                        {
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 1);
                        }
                        else
                        {
                            Grabber.SendVideoCommand(1, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                        }
                        #endregion
                        #region AutoFocus
                        // Uses the id overload, so focus goes to channel 1 even while camera 2 is
                        // selected.
                        this.ChangeAutoFocus(1, MyProfil.Camera.AutoFocus);
                        #endregion
                        #region Belichtungszeit
                        // The pause separates the focus command from the exposure commands.
                        Thread.Sleep(20);
                        // SetBelichtungszeit sends Belichtungszeit_Auto only on a change from a
                        // fixed value to 0. When the field already holds 0 it would send
                        // Belichtungszeit_Fix with 0 instead, so for a stored 0 the automatic
                        // command is sent here first.
                        if (MyProfil.Camera.Shutter == 0)
                        {
                            Grabber.SendCamCommand(1, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                            Thread.Sleep(20);
                        }
                        // Example: a stored 8 while the field already holds 8 sends only
                        // Belichtungszeit_Fix 8, without the Gleitend step.
                        this.SetBelichtungszeit(1, MyProfil.Camera.Shutter);
                        #endregion
                        Thread.Sleep(20);

                        // Kamerabild 2
                        #region Bildkorrektur (Anpassung)
                        Wert = MyProfil.Cam2_Picture.RealColor.Brightnes;
                        Wert -= 25;
                        Wert *= Helligkeit_step;
                        this.Cam2_Helligkeit = Wert;
                        // Example: a stored 25 gives (25 - 25) * 10 = 0 for camera 2 as well.
                        Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);

                        Wert = MyProfil.Cam2_Picture.RealColor.Contrast;
                        Wert -= 25;
                        Wert *= Kontrast_step;
                        this.Cam2_Kontrast = Wert;
                        Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                        #endregion
                        #region Grayscale
                        Wert = MyProfil.Cam2_Picture.Grayscale.Brightnes;
                        Wert -= 25;
                        Wert *= Helligkeit_step;
                        this.Cam2_Graustufen_Helligkeit = Wert;
                        Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.GS_Helligkeit, Cam2_Graustufen_Helligkeit);


                        Wert = MyProfil.Cam2_Picture.Grayscale.Contrast;
                        Wert -= 25;
                        Wert *= Kontrast_step;
                        this.Cam2_Graustufen_Kontrast = Wert;
                        Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.GS_Kontrast, Cam2_Graustufen_Kontrast);
                        #endregion
                        #region PseudoColor
                        Wert = MyProfil.Cam2_Picture.PseudoColor.Brightnes;
                        Wert -= 25;
                        Wert *= Helligkeit_step;
                        this.Cam2_Pseudo_Helligkeit = Wert;
                        Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);

                        Wert = MyProfil.Cam2_Picture.PseudoColor.Contrast;
                        Wert -= 25;
                        Wert *= Kontrast_step;
                        this.Cam2_Pseudo_Kontrast = Wert;
                        Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                        #endregion
                        #region Rotate
                        // Stores into Cam2_RotateType and sends to channel 2, or to channel 1 when
                        // isMKIOnly() is true.
                        this.Rotate(2, (e_Rotate)MyProfil.Cam2_Picture.Rotation);
                        #endregion
                        #region Mode
                        // Cam2_Modus is set here, before the stabiliser on the next line, because
                        // SetBilstabilisator chooses its Abweichung and Toleranz pair by
                        // Cam2_Modus.
                        this.ChangeModus(2, (e_Modus)MyProfil.Cam2_Picture.Modus);
                        #endregion
                        #region Stabilisator
                        this.SetBilstabilisator(2, (e_Bildstabilisator)MyProfil.Cam2_Picture.Stabilisator);
                        #endregion
                        #region PseudoColor-Options
                        // Camera 2 gets its own colour index, threshold and steepness from the
                        // Cam2_PseudoColor_Options block.
                        this.SetColor(2, MyProfil.Cam2_PseudoColor_Options.ColorCombination);
                        this.SetSchwelle(2, MyProfil.Cam2_PseudoColor_Options.Threshold);
                        this.SetSteilheit(2, MyProfil.Cam2_PseudoColor_Options.Steepness);
                        // Set through the field, as for camera 1, and sent by the explicit command
                        // below.
                        this.p_Cam2_Korrektur = MyProfil.Cam2_PseudoColor_Options.Correction;
                        if (p_Cam2_Korrektur)
                        {
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 1);
                        }
                        else
                        {
                            Grabber.SendVideoCommand(2, Tellevio.Vision7Grabber.eVideoCommand.Bildkorrektur, 0);
                        }
                        #endregion
                        #region AutoFocus
                        // Camera 2 focus comes from Cam2_Camera, the block without a camera
                        // number.
                        this.ChangeAutoFocus(2, MyProfil.Cam2_Camera.AutoFocus);
                        #endregion
                        #region Belichtungszeit
                        Thread.Sleep(20);
                        // Same reason as for the first camera: a stored 0 must reach the camera as
                        // Belichtungszeit_Auto even when Cam2_Belichtungszeit is already 0.
                        if (MyProfil.Cam2_Camera.Shutter == 0)
                        {
                            Grabber.SendCamCommand(2, Tellevio.Vision7Grabber.eCamCommand.Belichtungszeit_Auto, 0);
                            Thread.Sleep(20);
                        }
                        this.SetBelichtungszeit(2, MyProfil.Cam2_Camera.Shutter);
                        #endregion

                        // CalcTable runs once, after the picture values of both cameras have been
                        // sent.
                        this.Grabber.CalcTable();
                        // The property updates the line's visibility at once.
                        this.Read_Line_On_Off = MyProfil.Window.Read_Line;
                        this.Read_Line_Pos = MyProfil.Window.Read_Line_Pos;
                        // These three property assignments send split mode and PiP to the grabber
                        // immediately.
                        this.KameraTeilung = (Tellevio.Vision7Grabber.eKameraTeilung)MyProfil.KameraTeilung.KameraTeilung;
                        this.PiP_Position = (Tellevio.Vision7Grabber.eKT_PIP)MyProfil.KameraTeilung.PIP_Pos;
                        this.PiP_Size = MyProfil.KameraTeilung.PIP_Size;

                        // The Einstellungen values are global and the same for every profile; each
                        // load re-applies them.
                        this.Opacity = this.MyOptions.Einstellungen.Transparenz;
                        // Size goes through the property, so the label, bar and line are resized
                        // on every load.
                        this.Size = this.MyOptions.Einstellungen.Size;
                        // TabletModus, Profile3 and Save_Image_Folder are plain setters, so these
                        // lines only update the stored values.
                        this.TabletModus = this.MyOptions.Einstellungen.TabletModus;
                        this.Profile3 = this.MyOptions.Einstellungen.Profile3;
                        // The folder comes from the file; unlike in the constructor, no directory
                        // is created here.
                        this.Save_Image_Folder = this.MyOptions.Einstellungen.SaveImageFolder;
                        // PowerManagement is set to true on every load, whatever the settings file
                        // holds.
                        this.PowerManagement = true;
                        // Set after the mode calls above, so ChangeModus used the previous value
                        // of this flag for this load.
                        this.Graustufen_verfuegbar = this.MyOptions.Einstellungen.Grayscale_available;
                        // Only the backing fields are set, so no command is sent here. The offsets
                        // reach the grabber the next time Grabber_Init assigns the CCU properties.
                        this.p_CCU_Offset_Top = this.MyOptions.Einstellungen.CCU_Offset_Top;
                        this.p_CCU_Offset_Left = this.MyOptions.Einstellungen.CCU_Offset_Left;
                        // Through the property; it only stores the flag.
                        this.OneTwo_Prim_Funktion = this.MyOptions.Einstellungen.OneTwo_PrimFkt;
                        // Set directly, so the Language getter returns the file value from now on,
                        // even if the Language setter ran before.
                        this.p_Language = this.MyOptions.Einstellungen.Language;

                        #region Adture, Saettigung, Farbverstaerkung
                        // Sharpness, saturation and colour gain come from Einstellungen, not from
                        // the profile, and each goes to both cameras with a 20 ms pause after
                        // every command.
                        this.SetSchaerfe(1, this.MyOptions.Einstellungen.Adture);
                        Thread.Sleep(20);
                        this.SetSaettigung(1, this.MyOptions.Einstellungen.ColorHue);
                        Thread.Sleep(20);
                        this.SetFarbverstaerkung(1, this.MyOptions.Einstellungen.ColorGain);
                        Thread.Sleep(20);

                        this.SetSchaerfe(2, this.MyOptions.Einstellungen.Adture);
                        Thread.Sleep(20);
                        this.SetSaettigung(2, this.MyOptions.Einstellungen.ColorHue);
                        Thread.Sleep(20);
                        this.SetFarbverstaerkung(2, this.MyOptions.Einstellungen.ColorGain);
                        Thread.Sleep(20);
                        #endregion

                        // WindowChange receives the whole profile; its Window block holds the
                        // position, size, window state, split position and reading line.
                        this.WindowChange(MyProfil);

                        // Dict must contain OSD_Profile. The label shows that text followed by the
                        // index, and the restarted timer hides it after 2 s.
                        this.ShowText_OSD(Dict["OSD_Profile"].ToString() + index.ToString());
                        // The log line is written after the callback and the OSD message, so it
                        // marks the end of all work of the load.
                        WriteLine("Load Profile done.");
                        // Reached only on the success path; the flag is cleared just before
                        // returning true.
                        this.Loading_Profile = false;
                        return true;
                    }
                }
            }
            // Reached when a load is already running or when no profile has this id.
            return false;
        }

        /// <summary>
        /// Shows free text in the OSD label without changing Menupos. The restarted timer hides it
        /// after 2 s.
        /// </summary>
        public void ShowText_OSD(String text)
        {
            // The bar is not touched, so it keeps whatever visibility and value it had.
            this.OSDLabel.Content = text;
            // Making the label visible also lets next treat the menu as open on its following
            // call.
            this.OSDLabel.Visibility = Visibility.Visible;
            this.ShowTimer.Stop();
            this.ShowTimer.Start();
        }

        /// <summary>
        /// Copies the current values into the profile whose id equals index and writes the whole
        /// settings file, but only when at least one compared value differs from what is stored.
        /// Unchanged settings therefore cause no file write. Profile 0 is never written. For index
        /// 0, only a change in the global Einstellungen values sets ProfilChanged, and then only
        /// those values are stored. Brightness and contrast are compared and stored on the 0..50
        /// scale, (value + |min|) / step, the same scale the OSD shows.
        /// </summary>
        public void SaveProfil(byte index, int p_Top, int p_Left, int p_Width, int p_Height, WindowState p_WindowState, MainWindow.e_Splitscreen_Position p_Pos)
        {
            // Every comparison can only set the flag to true, so one difference anywhere is enough
            // to save.
            Boolean ProfilChanged = false;
            #region Changed überprüfen
            // With duplicate ids, every matching profile is compared here and every matching one
            // is written below.
            foreach (Tellevio_Vision7Profil MyProfil in this.MyOptions.Profil)
            {
                if ((MyProfil.id == index) && (MyProfil.id != 0))
                {
                    // Window geometry is compared in every window state, but below it is written
                    // only for the Normal state.
                    if (MyProfil.Window.Left != p_Left)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Window.Top != p_Top)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Window.Width != p_Width)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Window.Height != p_Height)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Window.WindowState != (byte)p_WindowState)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Window.SplitScreen_Position != (byte)p_Pos)
                    {
                        ProfilChanged = true;
                    }
                    // Camera number, focus and exposure are compared with the camera 1 fields,
                    // whichever camera is selected.
                    if (MyProfil.Camera.Camera != this.Kamera)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Camera.AutoFocus != this.AutoFocus)
                    {
                        ProfilChanged = true;
                    }
                    // Example: exposure 0 in the file against 8 in the field counts as a change.
                    if (MyProfil.Camera.Shutter != this.Belichtungszeit)
                    {
                        ProfilChanged = true;
                    }
                    // Colour index, steepness and threshold are stored raw, so they are compared
                    // without conversion.
                    if (MyProfil.PseudoColor_Options.ColorCombination != this.Farbpos)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.PseudoColor_Options.Steepness != this.Steilheit)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.PseudoColor_Options.Threshold != this.Schwelle)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.PseudoColor_Options.Correction != this.p_Korrektur)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Picture.Rotation != (byte)this.RotateType)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Picture.Modus != (byte)this.Modus)
                    {
                        ProfilChanged = true;
                    }
                    // Example of the stored scale: brightness -30 is stored as (-30 + 250) / 10 =
                    // 22 and contrast 15 as (15 + 125) / 5 = 28. Load_Profile turns them back into
                    // (22 - 25) * 10 = -30 and (28 - 25) * 5 = 15.
                    if (MyProfil.Picture.RealColor.Brightnes != (byte)(((this.Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Picture.RealColor.Contrast != (byte)((this.Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Picture.Grayscale.Brightnes != (byte)(((this.Graustufen_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Picture.Grayscale.Contrast != (byte)((this.Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Picture.PseudoColor.Brightnes != (byte)(((this.Pseudo_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Picture.PseudoColor.Contrast != (byte)((this.Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step))
                    {
                        ProfilChanged = true;
                    }
                    // Enums are compared as bytes, the same form in which they are written below.
                    if (MyProfil.Picture.Stabilisator != (byte)this.p_Bilstabilisator)
                    {
                        ProfilChanged = true;
                    }
                    // Split and PiP values are cast to byte from the grabber enums, both for the
                    // compare and for the store.
                    if (MyProfil.KameraTeilung.KameraTeilung != (byte)this.KameraTeilung)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.KameraTeilung.PIP_Pos != (byte)this.PiP_Position)
                    {
                        ProfilChanged = true;
                    }
                    // PiP size is already a byte and is compared directly.
                    if (MyProfil.KameraTeilung.PIP_Size != this.PiP_Size)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Camera.AutoFocus != this.Cam2_AutoFocus)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Camera.Shutter != this.Cam2_Belichtungszeit)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_PseudoColor_Options.ColorCombination != this.Cam2_Farbpos)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_PseudoColor_Options.Steepness != this.Cam2_Steilheit)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_PseudoColor_Options.Threshold != this.Cam2_Schwelle)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_PseudoColor_Options.Correction != this.p_Cam2_Korrektur)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.Rotation != (byte)this.Cam2_RotateType)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.Modus != (byte)this.Cam2_Modus)
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.RealColor.Brightnes != (byte)(((this.Cam2_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.RealColor.Contrast != (byte)((this.Cam2_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.Grayscale.Brightnes != (byte)(((this.Cam2_Graustufen_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.Grayscale.Contrast != (byte)((this.Cam2_Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.PseudoColor.Brightnes != (byte)(((this.Cam2_Pseudo_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.PseudoColor.Contrast != (byte)((this.Cam2_Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step))
                    {
                        ProfilChanged = true;
                    }
                    if (MyProfil.Cam2_Picture.Stabilisator != (byte)this.Cam2_Bilstabilisator)
                    {
                        ProfilChanged = true;
                    }
                    // Reading-line state and position are part of the profile's Window block.
                    if (MyProfil.Window.Read_Line != this.p_Read_Line_On_Off)
                    {
                        ProfilChanged = true;
                    }

                    if (MyProfil.Window.Read_Line_Pos != this.p_Read_Line_Pos)
                    {
                        ProfilChanged = true;
                    }
                }
            }
            // These global checks sit outside the loop, so they run for every index, including one
            // that matches no profile.
            if (this.MyOptions.Einstellungen.Size != p_Size)
            {
                ProfilChanged = true;
            }
            // Example: TabletModus true in the file against false in the field counts as a change.
            if (this.MyOptions.Einstellungen.TabletModus != p_TabletModus)
            {
                ProfilChanged = true;
            }
            // Transparenz is a Double compared with !=, so any difference, however small, counts
            // as a change.
            if (this.MyOptions.Einstellungen.Transparenz != p_Opacity)
            {
                ProfilChanged = true;
            }
            if (this.MyOptions.Einstellungen.Profile3 != p_Profiel3)
            {
                ProfilChanged = true;
            }
            // String != compares content in C#, so an equal path held in a different string object
            // counts as unchanged.
            if (this.MyOptions.Einstellungen.SaveImageFolder != p_Save_Image_Folder)
            {
                ProfilChanged = true;
            }
            if (this.MyOptions.Einstellungen.Grayscale_available != this.p_Graustufen_verfuegbar)
            {
                ProfilChanged = true;
            }

            if (this.MyOptions.Einstellungen.CCU_Offset_Top != this.p_CCU_Offset_Top)
            {
                ProfilChanged = true;
            }
            if (this.MyOptions.Einstellungen.CCU_Offset_Left != this.p_CCU_Offset_Left)
            {
                ProfilChanged = true;
            }
            // Read through the property, which returns p_12_Prim_Funktion.
            if (this.MyOptions.Einstellungen.OneTwo_PrimFkt != this.OneTwo_Prim_Funktion)
            {
                ProfilChanged = true;
            }

            // Adture, ColorGain and ColorHue in the file are the shared Schaerfe, Farbverstaerkung
            // and Saettigung, one value for both cameras.
            if (this.MyOptions.Einstellungen.Adture != Schaerfe)
            {
                ProfilChanged = true;
            }

            if (this.MyOptions.Einstellungen.ColorGain != Farbverstaerkung)
            {
                ProfilChanged = true;
            }

            if (this.MyOptions.Einstellungen.ColorHue != Saettigung)
            {
                ProfilChanged = true;
            }
            #endregion
            #region Wenn Profil geändert wurde, Profil speichern
            if (ProfilChanged)
            {
                // Funktion
                WriteLine("Save Profile " + index.ToString() + "...");

                foreach (Tellevio_Vision7Profil MyProfil in this.MyOptions.Profil)
                {
                    // Same selection as in the compare loop: id equal to index and never 0.
                    if ((MyProfil.id == index) && (MyProfil.id != 0))
                    {
                        // Fenstergrößen
                        if (p_WindowState == WindowState.Normal)
                        {
                            MyProfil.Window.Left = p_Left;
                            MyProfil.Window.Top = p_Top;
                            MyProfil.Window.Width = p_Width;
                            MyProfil.Window.Height = p_Height;
                        }
                        // A minimised state is never stored, so the profile keeps the state it had
                        // before.
                        if (p_WindowState != WindowState.Minimized)
                        {
                            MyProfil.Window.WindowState = (byte)p_WindowState;
                        }
                        // The split position is stored as the byte of
                        // MainWindow.e_Splitscreen_Position.
                        MyProfil.Window.SplitScreen_Position = (byte)p_Pos;
                        MyProfil.Window.Read_Line = this.p_Read_Line_On_Off;
                        MyProfil.Window.Read_Line_Pos = this.p_Read_Line_Pos;
                        #region Kamera
                        // The camera number comes from the Kamera property, that is p_Kamera.
                        MyProfil.Camera.Camera = this.Kamera;
                        MyProfil.Camera.AutoFocus = this.AutoFocus;
                        // Camera 1 exposure is stored raw; 0 stands for automatic exposure.
                        MyProfil.Camera.Shutter = this.Belichtungszeit;
                        #endregion
                        #region Kamerabild
                        MyProfil.PseudoColor_Options.ColorCombination = this.Farbpos;
                        MyProfil.PseudoColor_Options.Steepness = this.Steilheit;
                        MyProfil.PseudoColor_Options.Threshold = this.Schwelle;
                        MyProfil.PseudoColor_Options.Correction = this.p_Korrektur;

                        MyProfil.Picture.Rotation = (byte)this.RotateType;
                        MyProfil.Picture.Modus = (byte)this.Modus;
                        MyProfil.Picture.Stabilisator = (byte)this.p_Bilstabilisator;

                        // Example: brightness 250 is stored as (250 + 250) / 10 = 50, and -250 as
                        // 0.
                        MyProfil.Picture.RealColor.Brightnes = (byte)(((this.Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        MyProfil.Picture.RealColor.Contrast = (byte)((this.Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);

                        MyProfil.Picture.Grayscale.Brightnes = (byte)(((this.Graustufen_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        MyProfil.Picture.Grayscale.Contrast = (byte)((this.Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);

                        MyProfil.Picture.PseudoColor.Brightnes = (byte)(((this.Pseudo_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        MyProfil.Picture.PseudoColor.Contrast = (byte)((this.Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                        #endregion
                        #region Kameratilung
                        // The enums are stored as bytes, which Load_Profile casts back to the
                        // grabber types.
                        MyProfil.KameraTeilung.KameraTeilung = (byte)this.KameraTeilung;
                        MyProfil.KameraTeilung.PIP_Pos = (byte)this.PiP_Position;
                        MyProfil.KameraTeilung.PIP_Size = PiP_Size;
                        #endregion
                        #region Kamera 2
                        // The Cam2_Camera block has no camera number; only focus and exposure are
                        // stored for the second camera.
                        MyProfil.Cam2_Camera.AutoFocus = this.Cam2_AutoFocus;
                        MyProfil.Cam2_Camera.Shutter = this.Cam2_Belichtungszeit;
                        #endregion
                        #region Kamerabild 2
                        MyProfil.Cam2_PseudoColor_Options.ColorCombination = this.Cam2_Farbpos;
                        MyProfil.Cam2_PseudoColor_Options.Steepness = this.Cam2_Steilheit;
                        MyProfil.Cam2_PseudoColor_Options.Threshold = this.Cam2_Schwelle;
                        MyProfil.Cam2_PseudoColor_Options.Correction = this.p_Cam2_Korrektur;

                        MyProfil.Cam2_Picture.Rotation = (byte)this.Cam2_RotateType;
                        MyProfil.Cam2_Picture.Modus = (byte)this.Cam2_Modus;
                        MyProfil.Cam2_Picture.Stabilisator = (byte)this.Cam2_Bilstabilisator;

                        MyProfil.Cam2_Picture.RealColor.Brightnes = (byte)(((this.Cam2_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        MyProfil.Cam2_Picture.RealColor.Contrast = (byte)((this.Cam2_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);

                        MyProfil.Cam2_Picture.Grayscale.Brightnes = (byte)(((this.Cam2_Graustufen_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        MyProfil.Cam2_Picture.Grayscale.Contrast = (byte)((this.Cam2_Graustufen_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);

                        MyProfil.Cam2_Picture.PseudoColor.Brightnes = (byte)(((this.Cam2_Pseudo_Helligkeit) + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                        MyProfil.Cam2_Picture.PseudoColor.Contrast = (byte)((this.Cam2_Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step);
                        #endregion
                    }
                }

                // The global block is written on every save, whether the change was in the profile
                // or here.
                this.MyOptions.Einstellungen.Size = p_Size;
                this.MyOptions.Einstellungen.TabletModus = p_TabletModus;
                this.MyOptions.Einstellungen.Transparenz = p_Opacity;
                this.MyOptions.Einstellungen.Profile3 = p_Profiel3;
                this.MyOptions.Einstellungen.SaveImageFolder = this.p_Save_Image_Folder;
                this.MyOptions.Einstellungen.Grayscale_available = this.p_Graustufen_verfuegbar;
                this.MyOptions.Einstellungen.CCU_Offset_Top = this.p_CCU_Offset_Top;
                this.MyOptions.Einstellungen.CCU_Offset_Left = this.p_CCU_Offset_Left;
                this.MyOptions.Einstellungen.OneTwo_PrimFkt = this.OneTwo_Prim_Funktion;
                // The shared sharpness, colour gain and saturation go into Einstellungen, not into
                // the profile.
                this.MyOptions.Einstellungen.Adture = this.Schaerfe;
                this.MyOptions.Einstellungen.ColorGain = this.Farbverstaerkung;
                this.MyOptions.Einstellungen.ColorHue = this.Saettigung;

                // Speichern
                XmlSerializer SerializerObj = new XmlSerializer(typeof(Tellevio_Vision7));
                // StreamWriter with a path creates or overwrites the file, so the whole settings
                // object, with all four profiles, is rewritten each time.
                TextWriter WriteFileStream = new StreamWriter(this.MyOptionsPath);
                // Writes the whole settings object, including all profiles and Einstellungen.
                SerializerObj.Serialize(WriteFileStream, this.MyOptions);
                // Close flushes the writer's buffer; the file is complete only after this call.
                WriteFileStream.Close();
                // Logged only on the saving path; when nothing changed, SaveProfil writes no log
                // line at all.
                WriteLine("Save Profile done.");
            }
            #endregion
        }

        /// <summary>
        /// Makes the bar visible, then returns the value of the current position.
        /// GetValue(e_Menupos) hides the bar again for None and Farbe.
        /// </summary>
        public int GetValue()
        {
            this.PB_OSD.Visibility = Visibility.Visible;
            return this.GetValue(this.Menupos);
        }

        public int GetValue(e_Menupos value)
        {
            return this.GetValue(value, this.Modus);
        }

        /// <summary>
        /// Returns the value of a menu position on the bar's own scale and sets the bar's Minimum
        /// and Maximum to match. Callers evaluate this before they assign PB_OSD.Value, so the new
        /// Maximum is already in place when WPF coerces Value into Minimum..Maximum. Brightness and
        /// contrast come back as 0..50, saturation and colour gain as 0..14, steepness as 0..35,
        /// exposure as 0..21, sharpness as 0..15 and the stabiliser as 0..3. The threshold comes
        /// back raw as 0..255 while the bar's Maximum is set to 117, so callers must pass it
        /// through ConvertSchwelleToSlider first.
        /// </summary>
        public int GetValue(e_Menupos value, e_Modus p_Modus)
        {
            int return_Val = 0;
            switch (value)
            {
                // For None the bar is hidden and 0 is returned; Minimum and Maximum keep their
                // previous values.
                case e_Menupos.None:
                    this.PB_OSD.Visibility = Visibility.Hidden;
                    break;
                case e_Menupos.Kontrast:
                    this.PB_OSD.Minimum = 0;
                    // (125 + 125) / 5 = 50, so the contrast bar runs 0..50.
                    this.PB_OSD.Maximum = (Math.Abs(Kontrast_min) + Kontrast_max) / Kontrast_step;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                return_Val = Cam2_Kontrast;
                                break;
                            case e_Modus.Graustufen:
                                return_Val = Cam2_Graustufen_Kontrast;
                                break;
                            case e_Modus.Falschfarbe:
                                return_Val = Cam2_Pseudo_Kontrast;
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                return_Val = Kontrast;
                                break;
                            case e_Modus.Graustufen:
                                return_Val = Graustufen_Kontrast;
                                break;
                            case e_Modus.Falschfarbe:
                                return_Val = Pseudo_Kontrast;
                                break;
                        }
                    }
                    // Example: contrast -40 shows as (-40 + 125) / 5 = 17 on the 0..50 bar.
                    return_Val = ((return_Val + Math.Abs(Kontrast_min)) / Kontrast_step);
                    break;
                case e_Menupos.Helligkeit:
                    this.PB_OSD.Minimum = 0;
                    // (250 + 250) / 10 = 50, the same 0..50 bar as contrast.
                    this.PB_OSD.Maximum = (Math.Abs(Helligkeit_min) + Helligkeit_max) / Helligkeit_step;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        switch (Cam2_Modus)
                        {
                            case e_Modus.Echtfarbe:
                                return_Val = Cam2_Helligkeit;
                                break;
                            case e_Modus.Graustufen:
                                return_Val = Cam2_Graustufen_Helligkeit;
                                break;
                            case e_Modus.Falschfarbe:
                                return_Val = Cam2_Pseudo_Helligkeit;
                                break;
                        }
                    }
                    else
                    {
                        switch (Modus)
                        {
                            case e_Modus.Echtfarbe:
                                return_Val = Helligkeit;
                                break;
                            case e_Modus.Graustufen:
                                return_Val = Graustufen_Helligkeit;
                                break;
                            case e_Modus.Falschfarbe:
                                return_Val = Pseudo_Helligkeit;
                                break;
                        }
                    }
                    // Example: brightness 120 shows as (120 + 250) / 10 = 37.
                    return_Val = ((return_Val + Math.Abs(Helligkeit_min)) / Helligkeit_step);
                    break;
                case e_Menupos.Saettigung:
                    // Saturation is shared, so there is no camera choice in this case.
                    this.PB_OSD.Minimum = 0;
                    this.PB_OSD.Maximum = Saettigung_max;
                    return_Val = this.Saettigung;
                    break;
                case e_Menupos.Farbverstaerkung:
                    this.PB_OSD.Minimum = 0;
                    this.PB_OSD.Maximum = Farbverstaerkung_max;
                    return_Val = this.Farbverstaerkung;
                    break;
                // Colour has no scale, so 0 is returned and the bar is hidden; only the caption
                // shows.
                case e_Menupos.Farbe:
                    return_Val = 0;
                    this.PB_OSD.Visibility = Visibility.Hidden;
                    break;
                case e_Menupos.Schwelle:
                    this.PB_OSD.Minimum = 0;
                    this.PB_OSD.Maximum = Schwelle_OSD_max;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        return_Val = Cam2_Schwelle;
                    }
                    else
                    {
                        return_Val = Schwelle;
                    }
                    break;
                case e_Menupos.Steilheit:
                    this.PB_OSD.Minimum = 0;
                    // Steepness is returned raw, since its bar runs 0..35 directly.
                    this.PB_OSD.Maximum = Steilheit_max;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        return_Val = Cam2_Steilheit;
                    }
                    else
                    {
                        return_Val = Steilheit;
                    }
                    break;
                case e_Menupos.Belichtungszeit:
                    this.PB_OSD.Minimum = 0;
                    // Exposure is returned raw; 0 is the automatic setting, which
                    // GetValue_ToString shows as a label.
                    this.PB_OSD.Maximum = Belichtungszeit_max;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        return_Val = Cam2_Belichtungszeit;
                    }
                    else
                    {
                        return_Val = Belichtungszeit;
                    }
                    break;
                case e_Menupos.Schaerfe:
                    this.PB_OSD.Minimum = 0;
                    this.PB_OSD.Maximum = Schaerfe_max;
                    return_Val = this.Schaerfe;
                    break;
                case e_Menupos.Bildstabilisator:
                    // Maximum 3 matches Hoch, the last member of e_Bildstabilisator.
                    this.PB_OSD.Minimum = 0;
                    this.PB_OSD.Maximum = 3;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        return_Val = (int)Cam2_Bilstabilisator;
                    }
                    else
                    {
                        return_Val = (int)p_Bilstabilisator;
                    }
                    break;
            }

            // Places the bar below the label. ActualHeight is 0 until WPF has laid the element
            // out, so a call made before the first layout uses 0 for that part.
            this.PB_OSD.Margin = new Thickness(0, OSDLabel.ActualHeight
                + PB_OSD.ActualHeight + 10, 0, 0);

            return return_Val;
        }

        /// <summary>
        /// Text shown with the bar. Exposure 0 reads as the automatic label, the stabiliser as its
        /// level name, and the threshold on the slider scale. Every other value shows as its
        /// number. Each Dict key used here must exist.
        /// </summary>
        public string GetValue_ToString()
        {
            // GetValue also makes the bar visible and sets its range, so this call has the same
            // side effects as a bar refresh.
            int Value = GetValue();
            // Example: exposure 0 shows as the automatic label, while exposure 1 shows as "1".
            if ((this.Menupos == e_Menupos.Belichtungszeit) && (Value == 0))
            {
                return Dict["OSD_Value_auto"].ToString();
            }
            else if (this.Menupos == e_Menupos.Bildstabilisator)
            {
                // A value outside 0..3 has no case and falls through to the plain number below.
                switch (Value)
                {
                    case 0:
                        return Dict["OSD_Value_off"].ToString();
                    case 1:
                        return Dict["OSD_Value_low"].ToString();
                    case 2:
                        return Dict["OSD_Value_medium"].ToString();
                    case 3:
                        return Dict["OSD_Value_high"].ToString();
                }
            }
            else if (this.Menupos == e_Menupos.Schwelle)
            {
                // Value is the raw threshold, so 120 is shown as 51.
                return ConvertSchwelleToSlider(Value).ToString();
            }
            return Value.ToString();
        }

        /// <summary>
        /// Applies a step count from the expert controls and returns the new value as the text the
        /// OSD shows. Brightness steps are multiplied by 10 and contrast steps by 5 before use. The
        /// threshold moves on the slider scale, transparency in hundredths, and everything else
        /// moves by change directly. A result that reaches or passes a limit is set to that limit.
        /// </summary>
        public string ChangeValue(int change, ExpertControl.eValueType ValueType)
        {
            // Stays empty when ValueType matches no case, so an unknown type returns "".
            string return_val = "";
            // Separate slider variables for the camera 2 and camera 1 paths; both hold slider
            // units 0..117.
            double m_Schwelle,m_Schwelle1;
            Byte Belichtungszeit_Wert;
            // Holds the change in opacity units, that is change times 0.01.
            Double Transparenzchange;
            switch (ValueType)
            {
                case ExpertControl.eValueType.VT_Helligkeit:
                    change *= Helligkeit_step;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // With the strict comparisons, a step that lands exactly on a limit goes
                        // through the clamp branch, which sets that same limit. For example,
                        // brightness 240 plus 10 fails < 250 and is set to 250.
                        if ((Cam2_Helligkeit + change < Helligkeit_max) && (Cam2_Helligkeit + change > Helligkeit_min))
                        {
                            Cam2_Helligkeit += change;
                        }
                        else
                        {
                            // A change of 0 that reaches this branch, which happens when the value
                            // already sits at a limit, leaves the value unchanged.
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Cam2_Helligkeit = Helligkeit_max;
                                }
                                else
                                {
                                    Cam2_Helligkeit = Helligkeit_min;
                                }
                            }

                        }
                        // Sent even when nothing changed, so the grabber always receives the
                        // current value.
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Cam2_Helligkeit);
                        // Example: brightness 20 returns (20 + 250) / 10 = "27".
                        return_val = ((Cam2_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step).ToString();
                    }
                    else
                    {
                        if ((Helligkeit + change < Helligkeit_max) && (Helligkeit + change > Helligkeit_min))
                        {
                            Helligkeit += change;
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Helligkeit = Helligkeit_max;
                                }
                                else
                                {
                                    Helligkeit = Helligkeit_min;
                                }
                            }

                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Helligkeit, Helligkeit);
                        return_val = ((Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step).ToString();
                    }
                    break;
                case ExpertControl.eValueType.VT_Kontrast:
                    change *= Kontrast_step;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: contrast -100 with change -6 becomes -100 - 30 = -130, which is
                        // not above -125, so it is set to -125.
                        if ((Cam2_Kontrast + change < Kontrast_max) && (Cam2_Kontrast + change > Kontrast_min))
                        {
                            Cam2_Kontrast += change;
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Cam2_Kontrast = Kontrast_max;
                                }
                                else
                                {
                                    Cam2_Kontrast = Kontrast_min;
                                }
                            }

                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Cam2_Kontrast);
                        // Example: contrast -40 returns (-40 + 125) / 5 = "17".
                        return_val = ((Cam2_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step).ToString();
                    }
                    else
                    {
                        if ((Kontrast + change < Kontrast_max) && (Kontrast + change > Kontrast_min))
                        {
                            Kontrast += change;
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Kontrast = Kontrast_max;
                                }
                                else
                                {
                                    Kontrast = Kontrast_min;
                                }
                            }
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.Kontrast, Kontrast);
                        return_val = ((Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step).ToString();
                    }
                    break;
                // Works on the pseudo-colour contrast only, whatever the current mode.
                case ExpertControl.eValueType.VT_Kontrast_Farbe:
                    change *= Kontrast_step;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        if ((Cam2_Pseudo_Kontrast + change < Kontrast_max) && (Cam2_Pseudo_Kontrast + change > Kontrast_min))
                        {
                            Cam2_Pseudo_Kontrast += change;
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Cam2_Pseudo_Kontrast = Kontrast_max;
                                }
                                else
                                {
                                    Cam2_Pseudo_Kontrast = Kontrast_min;
                                }
                            }
                        }
                        // Sent with FK_Kontrast, the command for the pseudo-colour contrast.
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Cam2_Pseudo_Kontrast);
                        return_val = ((Cam2_Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step).ToString();
                    }
                    else
                    {
                        if ((Pseudo_Kontrast + change < Kontrast_max) && (Pseudo_Kontrast + change > Kontrast_min))
                        {
                            Pseudo_Kontrast += change;
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Pseudo_Kontrast = Kontrast_max;
                                }
                                else
                                {
                                    Pseudo_Kontrast = Kontrast_min;
                                }
                            }

                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Kontrast, Pseudo_Kontrast);
                        return_val = ((Pseudo_Kontrast + Math.Abs(Kontrast_min)) / Kontrast_step).ToString();
                    }
                    break;
                // Works on the pseudo-colour brightness only, whatever the current mode.
                case ExpertControl.eValueType.VT_Helligkeit_Farbe:
                    change *= Helligkeit_step;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        if ((Cam2_Pseudo_Helligkeit + change < Helligkeit_max) && (Cam2_Pseudo_Helligkeit + change > Helligkeit_min))
                        {
                            Cam2_Pseudo_Helligkeit += change;
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Cam2_Pseudo_Helligkeit = Helligkeit_max;
                                }
                                else
                                {
                                    Cam2_Pseudo_Helligkeit = Helligkeit_min;
                                }
                            }
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Cam2_Pseudo_Helligkeit);
                        return_val = ((Cam2_Pseudo_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step).ToString();
                    }
                    else
                    {
                        if ((Pseudo_Helligkeit + change < Helligkeit_max) && (Pseudo_Helligkeit + change > Helligkeit_min))
                        {
                            Pseudo_Helligkeit += change;
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Pseudo_Helligkeit = Helligkeit_max;
                                }
                                else
                                {
                                    Pseudo_Helligkeit = Helligkeit_min;
                                }
                            }
                        }
                        Grabber.SendVideoCommand(Tellevio.Vision7Grabber.eVideoCommand.FK_Helligkeit, Pseudo_Helligkeit);
                        return_val = ((Pseudo_Helligkeit + Math.Abs(Helligkeit_min)) / Helligkeit_step).ToString();
                    }
                    break;
                case ExpertControl.eValueType.VT_Schwelle:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // The threshold is stepped on the 0..117 slider scale and then converted
                        // back to the raw value. For example, threshold 120 is slider 51; a change
                        // of 10 gives slider 61 and threshold 61 - 36 + 105 = 130. A result at 117
                        // or above sets 255, and a result at 0 or below sets 0.
                        m_Schwelle = ConvertSchwelleToSlider(Cam2_Schwelle);
                        if ((m_Schwelle + change < Schwelle_OSD_max) && (m_Schwelle + change > 0))
                        {
                            Cam2_Schwelle = ConvertSliderToSchwelle(m_Schwelle + change);
                        }
                        else
                        {
                            // Example: threshold 220 is slider 110; a change of 10 reaches 120,
                            // not below 117, so the threshold is set to 255. Slider 5 with change
                            // -5 reaches 0 and sets 0.
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Cam2_Schwelle = Schwelle_max;
                                }
                                else
                                {
                                    Cam2_Schwelle = Schwelle_min;
                                }
                            }
                        }
                        // SetSchwelle without an id stores the value again and sends it for the
                        // current camera.
                        SetSchwelle(Cam2_Schwelle);
                        return_val = ConvertSchwelleToSlider(Cam2_Schwelle).ToString();
                    }
                    else
                    {
                        // Camera 1 path: the same slider arithmetic on Schwelle.
                        m_Schwelle1 = ConvertSchwelleToSlider(Schwelle);
                        if ((m_Schwelle1 + change < Schwelle_OSD_max) && (m_Schwelle1 + change > 0))
                        {
                            Schwelle = ConvertSliderToSchwelle(m_Schwelle1 + change);
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Schwelle = Schwelle_max;
                                }
                                else
                                {
                                    Schwelle = Schwelle_min;
                                }
                            }
                        }
                        SetSchwelle(Schwelle);
                        return_val = ConvertSchwelleToSlider(Schwelle).ToString();
                    }
                    break;
                case ExpertControl.eValueType.VT_Breite:
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: steepness 30 with change 10 reaches 40, not below 35, so it is
                        // set to 35.
                        if ((Cam2_Steilheit + change < Steilheit_max) && (Cam2_Steilheit + change > Steilheit_min))
                        {
                            Cam2_Steilheit = Convert.ToByte(Cam2_Steilheit + change);
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Cam2_Steilheit = Steilheit_max;
                                }
                                else
                                {
                                    Cam2_Steilheit = Steilheit_min;
                                }
                            }
                        }
                        // SetSteilheit without an id stores the value again for the current camera
                        // and sends it without a channel.
                        SetSteilheit(Cam2_Steilheit);
                        return_val = Cam2_Steilheit.ToString();
                    }
                    else
                    {
                        if ((Steilheit + change < Steilheit_max) && (Steilheit + change > Steilheit_min))
                        {
                            Steilheit = Convert.ToByte(Steilheit + change);
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Steilheit = Steilheit_max;
                                }
                                else
                                {
                                    Steilheit = Steilheit_min;
                                }
                            }
                        }
                        SetSteilheit(Steilheit);
                        return_val = Steilheit.ToString();
                    }
                    break;
                case ExpertControl.eValueType.VT_Belichtungszeit:
                    // The default of 0 is what a change of 0 leaves in place when the range test
                    // fails.
                    Belichtungszeit_Wert = 0;
                    if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
                    {
                        // Example: exposure 8 with change 3 gives 11. A change of -8 reaches 0,
                        // which fails > 0, so Belichtungszeit_min 0, automatic exposure, is set.
                        if ((Cam2_Belichtungszeit + change < Belichtungszeit_max) && (Cam2_Belichtungszeit + change > Belichtungszeit_min))
                        {
                            Belichtungszeit_Wert = Convert.ToByte(Cam2_Belichtungszeit + change);
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Belichtungszeit_Wert = Belichtungszeit_max;
                                }
                                else
                                {
                                    Belichtungszeit_Wert = Belichtungszeit_min;
                                }
                            }
                        }
                        // SetBelichtungszeit handles the switch between automatic and fixed
                        // exposure and stores the result for the current camera.
                        SetBelichtungszeit(Belichtungszeit_Wert);
                        // Read after the call, so the returned text reflects what was actually
                        // stored.
                        if (Cam2_Belichtungszeit == 0)
                        {
                            return_val = Dict["OSD_Value_auto"].ToString();
                        }
                        else
                        {
                            return_val = Cam2_Belichtungszeit.ToString();
                        }
                    }
                    else
                    {
                        if ((Belichtungszeit + change < Belichtungszeit_max) && (Belichtungszeit + change > Belichtungszeit_min))
                        {
                            Belichtungszeit_Wert = Convert.ToByte(Belichtungszeit + change);
                        }
                        else
                        {
                            if (change != 0)
                            {
                                if (change > 0)
                                {
                                    Belichtungszeit_Wert = Belichtungszeit_max;
                                }
                                else
                                {
                                    Belichtungszeit_Wert = Belichtungszeit_min;
                                }
                            }
                        }
                        SetBelichtungszeit(Belichtungszeit_Wert);
                        if (Belichtungszeit == 0)
                        {
                            return_val = Dict["OSD_Value_auto"].ToString();
                        }
                        else
                        {
                            return_val = Belichtungszeit.ToString();
                        }
                    }
                    break;
                case ExpertControl.eValueType.VT_Schaerfe:
                    // Sharpness is shared, so this changes the one value both cameras use.
                    if ((Schaerfe + change < Schaerfe_max) && (Schaerfe + change > Schaerfe_min))
                    {
                        Schaerfe = Convert.ToByte(Schaerfe + change);
                    }
                    else
                    {
                        if (change != 0)
                        {
                            if (change > 0)
                            {
                                Schaerfe = Schaerfe_max;
                            }
                            else
                            {
                                Schaerfe = Schaerfe_min;
                            }
                        }
                    }
                    // SetSchaerfe without an id sends without a channel.
                    SetSchaerfe(Schaerfe);
                    return_val = Schaerfe.ToString();
                    break;
                case ExpertControl.eValueType.VT_Farbsaettigung:
                    // Example: saturation 13 with change 1 reaches 14, which is not below 14, so
                    // it is set to Saettigung_max 14.
                    if ((Saettigung + change < Saettigung_max) && (Saettigung + change > Saettigung_min))
                    {
                        Saettigung = Convert.ToByte(Saettigung + change);
                    }
                    else
                    {
                        if (change != 0)
                        {
                            if (change > 0)
                            {
                                Saettigung = Saettigung_max;
                            }
                            else
                            {
                                Saettigung = Saettigung_min;
                            }
                        }
                    }
                    SetSaettigung(Saettigung);
                    return_val = Saettigung.ToString();
                    break;
                case ExpertControl.eValueType.VT_Farbverstaerkung:
                    // Same clamp as saturation, within 0..14.
                    if ((Farbverstaerkung + change < Farbverstaerkung_max) && (Farbverstaerkung + change > Farbverstaerkung_min))
                    {
                        Farbverstaerkung = Convert.ToByte(Farbverstaerkung + change);
                    }
                    else
                    {
                        if (change != 0)
                        {
                            if (change > 0)
                            {
                                Farbverstaerkung = Farbverstaerkung_max;
                            }
                            else
                            {
                                Farbverstaerkung = Farbverstaerkung_min;
                            }
                        }
                    }
                    // Sends the shared colour gain without a channel.
                    SetFarbverstaerkung(Farbverstaerkung);
                    return_val = Farbverstaerkung.ToString();
                    break;
                case ExpertControl.eValueType.VT_Groesse:
                    // Schaerfe_max is 15, the same value as Size_Max, so the result stays within
                    // the sizes 5..15 that the Size setter lays out.
                    if ((Size + change < Schaerfe_max) && (Size + change > 5))
                    {
                        // Size goes through the property, so the OSD is laid out again at once.
                        // Example: 10 with change 3 gives 13; with change 6 it reaches 16 and is
                        // set to 15.
                        Size = Convert.ToByte(Size + change);
                    }
                    else
                    {
                        if (change != 0)
                        {
                            if (change > 0)
                            {
                                Size = Schaerfe_max;
                            }
                            else
                            {
                                Size = 5;
                            }
                        }
                    }
                    // Returns the size step itself, not a pixel value.
                    return_val = Size.ToString();
                    break;
                case ExpertControl.eValueType.VT_Transparenz:
                    // change is in percent: 5 gives 0.05. Opacity stays within 0..1 and is
                    // returned as a rounded percentage, so 0.25 plus three steps of 1 returns
                    // "28".
                    Transparenzchange = change * 0.01;
                    // Example: opacity 0.98 with change 5 reaches 1.03, so it is set to 1.
                    if ((Opacity + Transparenzchange < 1) && (Opacity + Transparenzchange > 0))
                    {
                        Opacity += Transparenzchange;
                    }
                    else
                    {
                        if (change != 0)
                        {
                            if (Transparenzchange > 0)
                            {
                                Opacity = 1;
                            }
                            else
                            {
                                Opacity = 0;
                            }
                        }
                    }
                    // Returned as a whole percentage: 0.75 gives "75".
                    return_val = Convert.ToInt32(Opacity * 100).ToString();
                    break;
            }

            return return_val;
        }

        /// <summary>
        /// Steps the colour pair backward, refreshes the bar and restarts the 2 s hide timer.
        /// </summary>
        public void ChangeColor()
        {
            this.ShowTimer.Stop();
            this.ShowTimer.Start();
            // Steps backward; forward steps come only from Plus at the Farbe position.
            ChangeColor(false);
            if (Menupos == e_Menupos.Schwelle)
            {
                PB_OSD.Value = ConvertSchwelleToSlider(GetValue());
            }
            else
            {
                PB_OSD.Value = GetValue();
            }
            // The bar refresh uses the current Menupos, so with Farbe open the bar is hidden by
            // GetValue.
            PB_OSD.Tag = GetValue_ToString();
        }

        /// <summary>
        /// Steps the current camera's colour pair with wrap-around: 11 plus one gives 0, and 0
        /// minus one gives 11.
        /// </summary>
        private void ChangeColor(Boolean plus)
        {
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                if (plus)
                {
                    // Example: index 5 steps to 6, and index 11 wraps to 0.
                    if (Cam2_Farbpos < 11)
                    {
                        Cam2_Farbpos += 1;
                    }
                    else
                    {
                        Cam2_Farbpos = 0;
                    }
                }
                else
                {
                    if (Cam2_Farbpos > 0)
                    {
                        Cam2_Farbpos -= 1;
                    }
                    else
                    {
                        Cam2_Farbpos = 11;
                    }
                }
                // ChangeColor(byte) applies the pair and checks the device-id rule again on its
                // own.
                ChangeColor(Cam2_Farbpos);
            }
            else
            {
                if (plus)
                {
                    if (Farbpos < 11)
                    {
                        Farbpos += 1;
                    }
                    else
                    {
                        Farbpos = 0;
                    }
                }
                else
                {
                    if (Farbpos > 0)
                    {
                        Farbpos -= 1;
                    }
                    else
                    {
                        Farbpos = 11;
                    }
                }
                ChangeColor(Farbpos);
            }
        }

        /// <summary>
        /// Same stepping as ChangeColor(Boolean), but addressed by camera id; an MK I-only system
        /// uses the Cam2_ index.
        /// </summary>
        private void ChangeColor(Byte Camid, Boolean plus)
        {
            // The same wrap rule as ChangeColor(Boolean), applied to the set chosen by Camid.
            if ((Camid == 2) || Grabber.isMKIOnly())
            {
                if (plus)
                {
                    if (Cam2_Farbpos < 11)
                    {
                        Cam2_Farbpos += 1;
                    }
                    else
                    {
                        Cam2_Farbpos = 0;
                    }
                }
                else
                {
                    if (Cam2_Farbpos > 0)
                    {
                        Cam2_Farbpos -= 1;
                    }
                    else
                    {
                        Cam2_Farbpos = 11;
                    }
                }
                // Passes id 2 even when isMKIOnly() is true; ChangeColor(byte, byte) then sends to
                // channel 1.
                ChangeColor(2, Cam2_Farbpos);
            }
            else
            {
                if (plus)
                {
                    if (Farbpos < 11)
                    {
                        Farbpos += 1;
                    }
                    else
                    {
                        Farbpos = 0;
                    }
                }
                else
                {
                    if (Farbpos > 0)
                    {
                        Farbpos -= 1;
                    }
                    else
                    {
                        Farbpos = 11;
                    }
                }
                ChangeColor(1, Farbpos);
            }
        }

        /// <summary>
        /// Table of twelve foreground and background pairs, indexed 0..11, for pseudo colour. Any
        /// other index keeps the initial black on yellow, the same as index 0. The table in
        /// ChangeColor(byte, byte) must stay identical so that an index means the same pair with or
        /// without a camera id.
        /// </summary>
        private void ChangeColor(byte value)
        {
            // The initial values make any index above 11 behave like index 0.
            System.Drawing.Color ForeGroundColor = System.Drawing.Color.Black;
            System.Drawing.Color BackGroundColor = System.Drawing.Color.Yellow;
            switch (value)
            {
                case 0:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.Yellow;
                    break;
                case 1:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.White;
                    break;
                case 2:
                    ForeGroundColor = System.Drawing.Color.Yellow;
                    BackGroundColor = System.Drawing.Color.Blue;
                    break;
                case 3:
                    ForeGroundColor = System.Drawing.Color.Blue;
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 4:
                    // FromArgb(0, 255, 0) with three arguments gives opaque pure green; its alpha
                    // of 255 carries over to the reading-line brush below.
                    ForeGroundColor = System.Drawing.Color.FromArgb(0, 255, 0);
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 5:
                    ForeGroundColor = System.Drawing.Color.Yellow;
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 6:
                    ForeGroundColor = System.Drawing.Color.White;
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 7:
                    ForeGroundColor = System.Drawing.Color.Blue;
                    BackGroundColor = System.Drawing.Color.White;
                    break;
                case 8:
                    ForeGroundColor = System.Drawing.Color.White;
                    BackGroundColor = System.Drawing.Color.Blue;
                    break;
                case 9:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.Blue;
                    break;
                case 10:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.FromArgb(0, 255, 0);
                    break;
                case 11:
                    ForeGroundColor = System.Drawing.Color.Blue;
                    BackGroundColor = System.Drawing.Color.Yellow;
                    break;
            }
            // Stores the pair for the current camera and sends it without a channel.
            if ((p_DeviceID > 1 && Grabber.is2PreviewSystem()) || Grabber.isMKIOnly())
            {
                this.Cam2_ForeGroundColor = ForeGroundColor;
                this.Cam2_BackGroundColor = BackGroundColor;
                Grabber.setColor(this.Cam2_ForeGroundColor, this.Cam2_BackGroundColor);
                // Only pseudo colour shows the pair on the line; in other modes the line keeps the
                // colour ChangeModus set.
                if (Cam2_Modus == e_Modus.Falschfarbe)
                {
                    // The channels are copied one by one, since the WPF brush needs a WPF Color.
                    Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                }
            }
            else
            {
                this.ForeGroundColor = ForeGroundColor;
                this.BackGroundColor = BackGroundColor;
                Grabber.setColor(ForeGroundColor, BackGroundColor);
                if (Modus == e_Modus.Falschfarbe)
                {
                    Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                }
            }
        }

        private void ChangeColor(byte Camid, byte value)
        {
            System.Drawing.Color ForeGroundColor = System.Drawing.Color.Black;
            System.Drawing.Color BackGroundColor = System.Drawing.Color.Yellow;
            switch (value)
            {
                case 0:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.Yellow;
                    break;
                case 1:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.White;
                    break;
                case 2:
                    ForeGroundColor = System.Drawing.Color.Yellow;
                    BackGroundColor = System.Drawing.Color.Blue;
                    break;
                case 3:
                    ForeGroundColor = System.Drawing.Color.Blue;
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 4:
                    ForeGroundColor = System.Drawing.Color.FromArgb(0, 255, 0);
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 5:
                    ForeGroundColor = System.Drawing.Color.Yellow;
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 6:
                    ForeGroundColor = System.Drawing.Color.White;
                    BackGroundColor = System.Drawing.Color.Black;
                    break;
                case 7:
                    ForeGroundColor = System.Drawing.Color.Blue;
                    BackGroundColor = System.Drawing.Color.White;
                    break;
                case 8:
                    ForeGroundColor = System.Drawing.Color.White;
                    BackGroundColor = System.Drawing.Color.Blue;
                    break;
                case 9:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.Blue;
                    break;
                case 10:
                    ForeGroundColor = System.Drawing.Color.Black;
                    BackGroundColor = System.Drawing.Color.FromArgb(0, 255, 0);
                    break;
                case 11:
                    ForeGroundColor = System.Drawing.Color.Blue;
                    BackGroundColor = System.Drawing.Color.Yellow;
                    break;
            }
            // Channel choice: 1 when isMKIOnly() is true, 2 for Camid 2, and 1 otherwise.
            if (Grabber.isMKIOnly())
            {
                this.Cam2_ForeGroundColor = ForeGroundColor;
                this.Cam2_BackGroundColor = BackGroundColor;
                // Sends to channel 1 explicitly.
                Grabber.setColor(1, this.Cam2_ForeGroundColor, this.Cam2_BackGroundColor);
                if (Cam2_Modus == e_Modus.Falschfarbe)
                {
                    Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                }
            }
            else if (Camid == 2)
            {
                this.Cam2_ForeGroundColor = ForeGroundColor;
                this.Cam2_BackGroundColor = BackGroundColor;
                Grabber.setColor(2, this.Cam2_ForeGroundColor, this.Cam2_BackGroundColor);
                if (Cam2_Modus == e_Modus.Falschfarbe)
                {
                    Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Cam2_ForeGroundColor.A, Cam2_ForeGroundColor.R, Cam2_ForeGroundColor.G, Cam2_ForeGroundColor.B));
                }
            }
            else
            {
                this.ForeGroundColor = ForeGroundColor;
                this.BackGroundColor = BackGroundColor;
                Grabber.setColor(1, ForeGroundColor, BackGroundColor);
                if (Modus == e_Modus.Falschfarbe)
                {
                    Read_Line.Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(ForeGroundColor.A, ForeGroundColor.R, ForeGroundColor.G, ForeGroundColor.B));
                }
            }
        }

        /// <summary>
        /// Closes the OSD and resets Menupos, so the next press of next opens the menu again at its
        /// entry point.
        /// </summary>
        private void ShowTimer_Tick(object sender, EventArgs e)
        {
            // The reset to None makes the next call to next open the menu fresh, through its first
            // branch.
            this.Menupos = e_Menupos.None;
            OSDLabel.Visibility = Visibility.Hidden;
            PB_OSD.Visibility = Visibility.Hidden;
            // Stopping makes the timer fire once; the next input starts it again.
            ShowTimer.Stop();
        }

        /// <summary>
        /// Repairs a freshly read settings object before CheckProfilData runs, so its defaults win
        /// for any block that is missing in the file. For example, a missing Camera block gets
        /// camera 0 and exposure 0 (automatic) here, not camera 1 and exposure 8, and a missing
        /// Einstellungen gets Profile3 true here. The RealColor, Grayscale and PseudoColor blocks
        /// are created only together with a missing Picture or Cam2_Picture block. If such a block
        /// is missing inside an existing Picture, it is left for CheckProfilData. A null Profil
        /// array or a null profile entry throws NullReferenceException, a SystemException, which is
        /// caught and logged. The remaining entries and Einstellungen are then left for
        /// CheckProfilData.
        /// </summary>
        private void CheckMyOptions()
        {
            // The catch covers only SystemException, which includes NullReferenceException and
            // IndexOutOfRangeException.
            try
            {
                foreach (Tellevio_Vision7Profil MyProfil in this.MyOptions.Profil)
                {
                    #region Window
                    // Read_Line and Read_Line_Pos are not set here, and CheckProfilData does not
                    // set them either, since Window is then no longer null.
                    if (MyProfil.Window == null)
                    {
                        MyProfil.Window = new Tellevio_Vision7ProfilWindow();
                        MyProfil.Window.Height = 480;
                        MyProfil.Window.Width = 640;
                        MyProfil.Window.Left = 0;
                        MyProfil.Window.Top = 0;
                        MyProfil.Window.WindowState = 0;
                        MyProfil.Window.SplitScreen_Position = 0;
                    }
                    #endregion
                    #region Camera
                    // A missing camera block gets camera 0, which the Kamera setter treats as
                    // camera 1 for the device id because 0 is not above 1.
                    if (MyProfil.Camera == null)
                    {
                        MyProfil.Camera = new Tellevio_Vision7ProfilCamera();
                        MyProfil.Camera.AutoFocus = true;
                        MyProfil.Camera.Camera = 0;
                        MyProfil.Camera.Shutter = 0;
                    }
                    #endregion
                    #region Picture
                    // Modus, Rotation and Stabilisator 0 are the first enum members: Echtfarbe,
                    // None and Aus.
                    if (MyProfil.Picture == null)
                    {
                        MyProfil.Picture = new Tellevio_Vision7ProfilPicture();
                        MyProfil.Picture.Modus = 0;
                        MyProfil.Picture.Rotation = 0;
                        MyProfil.Picture.Stabilisator = 0;
                        #region RealColor
                        if (MyProfil.Picture.RealColor == null)
                        {
                            MyProfil.Picture.RealColor = new Tellevio_Vision7ProfilPictureRealColor();
                            MyProfil.Picture.RealColor.Brightnes = 25;
                            MyProfil.Picture.RealColor.Contrast = 25;
                        }
                        #endregion
                        #region Grayscale
                        if (MyProfil.Picture.Grayscale == null)
                        {
                            MyProfil.Picture.Grayscale = new Tellevio_Vision7ProfilPictureGrayscale();
                            MyProfil.Picture.Grayscale.Brightnes = 25;
                            MyProfil.Picture.Grayscale.Contrast = 25;
                        }
                        #endregion
                        #region PseudoColor
                        if (MyProfil.Picture.PseudoColor == null)
                        {
                            MyProfil.Picture.PseudoColor = new Tellevio_Vision7ProfilPicturePseudoColor();
                            MyProfil.Picture.PseudoColor.Brightnes = 25;
                            MyProfil.Picture.PseudoColor.Contrast = 25;
                        }
                        #endregion
                    }
                    #endregion
                    #region PseudoColor_Options
                    // Same pseudo-colour defaults as CheckProfilData: threshold 127, steepness 20,
                    // correction off, colour index 0.
                    if (MyProfil.PseudoColor_Options == null)
                    {
                        MyProfil.PseudoColor_Options = new Tellevio_Vision7ProfilPseudoColor_Options();
                        MyProfil.PseudoColor_Options.Threshold = 127;
                        MyProfil.PseudoColor_Options.Steepness = 20;
                        MyProfil.PseudoColor_Options.Correction = false;
                        MyProfil.PseudoColor_Options.ColorCombination = 0;
                    }
                    #endregion
                    #region KameraTeilung
                    // Split mode defaults to Vollbild with PiP values 0, the same as in
                    // CheckProfilData.
                    if (MyProfil.KameraTeilung == null)
                    {
                        MyProfil.KameraTeilung = new Tellevio_Vision7ProfilKameraTeilung();
                        MyProfil.KameraTeilung.KameraTeilung = (byte)Tellevio.Vision7Grabber.eKameraTeilung.Vollbild;
                        MyProfil.KameraTeilung.PIP_Pos = 0;
                        MyProfil.KameraTeilung.PIP_Size = 0;
                    }
                    #endregion
                    #region Cam2_Camera
                    // A missing second-camera block gets exposure 0, which Load_Profile applies as
                    // automatic exposure.
                    if (MyProfil.Cam2_Camera == null)
                    {
                        MyProfil.Cam2_Camera = new Tellevio_Vision7ProfilCam2_Camera();
                        MyProfil.Cam2_Camera.AutoFocus = true;
                        MyProfil.Cam2_Camera.Shutter = 0;
                    }
                    #endregion
                    #region Cam2_Picture
                    // The second-camera picture block is repaired the same way as the first.
                    if (MyProfil.Cam2_Picture == null)
                    {
                        MyProfil.Cam2_Picture = new Tellevio_Vision7ProfilCam2_Picture();
                        MyProfil.Cam2_Picture.Modus = 0;
                        MyProfil.Cam2_Picture.Rotation = 0;
                        MyProfil.Cam2_Picture.Stabilisator = 0;
                        #region RealColor
                        if (MyProfil.Cam2_Picture.RealColor == null)
                        {
                            MyProfil.Cam2_Picture.RealColor = new Tellevio_Vision7ProfilCam2_PictureRealColor();
                            MyProfil.Cam2_Picture.RealColor.Brightnes = 25;
                            MyProfil.Cam2_Picture.RealColor.Contrast = 25;
                        }
                        #endregion
                        #region Grayscale
                        if (MyProfil.Cam2_Picture.Grayscale == null)
                        {
                            MyProfil.Cam2_Picture.Grayscale = new Tellevio_Vision7ProfilCam2_PictureGrayscale();
                            MyProfil.Cam2_Picture.Grayscale.Brightnes = 25;
                            MyProfil.Cam2_Picture.Grayscale.Contrast = 25;
                        }
                        #endregion
                        #region PseudoColor
                        if (MyProfil.Cam2_Picture.PseudoColor == null)
                        {
                            MyProfil.Cam2_Picture.PseudoColor = new Tellevio_Vision7ProfilCam2_PicturePseudoColor();
                            MyProfil.Cam2_Picture.PseudoColor.Brightnes = 25;
                            MyProfil.Cam2_Picture.PseudoColor.Contrast = 25;
                        }
                        #endregion
                    }
                    #endregion
                    #region Cam2_PseudoColor_Options
                    if (MyProfil.Cam2_PseudoColor_Options == null)
                    {
                        MyProfil.Cam2_PseudoColor_Options = new Tellevio_Vision7ProfilCam2_PseudoColor_Options();
                        MyProfil.Cam2_PseudoColor_Options.Threshold = 127;
                        MyProfil.Cam2_PseudoColor_Options.Steepness = 20;
                        MyProfil.Cam2_PseudoColor_Options.Correction = false;
                        MyProfil.Cam2_PseudoColor_Options.ColorCombination = 0;
                    }
                    #endregion
                }
                // Reached only when the profile loop finished without an exception.
                if (this.MyOptions.Einstellungen == null)
                {
                    this.MyOptions.Einstellungen = new Tellevio_Vision7Einstellungen();
                    this.MyOptions.Einstellungen.Grayscale_available = false;
                    this.MyOptions.Einstellungen.PowerManagement = true;
                    // Profile3 is true here, while CheckProfilData uses false for the same case.
                    this.MyOptions.Einstellungen.Profile3 = true;
                    this.MyOptions.Einstellungen.SaveImageFolder = this.p_Save_Image_Folder;
                    this.MyOptions.Einstellungen.Size = 10;
                    this.MyOptions.Einstellungen.TabletModus = true;
                    this.MyOptions.Einstellungen.Transparenz = 0.75;
                    this.MyOptions.Einstellungen.Display_Dark_Time = 0;
                    this.MyOptions.Einstellungen.Display_Power_Time = 0;
                    this.MyOptions.Einstellungen.Power_Off_Time = 0;
                    this.MyOptions.Einstellungen.CCU_Offset_Top = 10;
                    this.MyOptions.Einstellungen.CCU_Offset_Left = 5;
                    this.MyOptions.Einstellungen.OneTwo_PrimFkt = true;
                    this.MyOptions.Einstellungen.Adture = 10;
                    this.MyOptions.Einstellungen.ColorGain = 8;
                    this.MyOptions.Einstellungen.ColorHue = 8;
                }
                // Checked separately, so an existing Einstellungen block without Language still
                // gets "de".
                if (this.MyOptions.Einstellungen.Language == null)
                {
                    this.MyOptions.Einstellungen.Language = "de";
                }
            }
            catch (SystemException ex)
            {
                // Logged only; the caller goes on with the partly repaired object.
                WriteLine(ex.ToString());
            }
        }
    }
}
