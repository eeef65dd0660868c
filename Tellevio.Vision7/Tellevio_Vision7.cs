/*
 * Plain data classes mirror the layout of the settings XML, so XmlSerializer maps each public
 * field to an element of the same name, and the root element takes the class name
 * Tellevio_Vision7. The root holds repeated profile entries and one global settings block. Each
 * profile groups window placement, camera, picture, pseudo-color and camera-split settings, with a
 * parallel set of Cam2_ classes. The classes carry no logic, so callers must handle absent
 * elements: a missing element leaves a reference field null and a number or bool at zero or false.
 */
using System.Xml.Serialization;

/// <summary>
/// The settings file Documents\Tellevio\Vision7\einstellungen.xml, read and written with
/// XmlSerializer by Vision7 (OSDMenu) and the LanguageSelector; default.xml is its template.
/// Profiles are found by id. Brightness and contrast are stored on the 0..50 scale (25 neutral).
/// </summary>
public class Tellevio_Vision7
{
    /// <summary>
    /// XmlElement on the array writes each profile as a sibling Profil element directly under the
    /// root, with no wrapping element, so changing this name changes the file format.
    /// </summary>
    [XmlElement("Profil")]
    public Tellevio_Vision7Profil[] Profil;
    public Tellevio_Vision7Einstellungen Einstellungen;
}

public class Tellevio_Vision7Profil
{
    /// <summary>
    /// Serialized as an attribute of the Profil element rather than as a child element; as a byte
    /// it holds 0..255, and nothing here keeps ids unique.
    /// </summary>
    [XmlAttribute]
    public byte id;
    public Tellevio_Vision7ProfilWindow Window;
    public Tellevio_Vision7ProfilCamera Camera;
    public Tellevio_Vision7ProfilPicture Picture;
    public Tellevio_Vision7ProfilPseudoColor_Options PseudoColor_Options;
    public Tellevio_Vision7ProfilKameraTeilung KameraTeilung;
    public Tellevio_Vision7ProfilCam2_Camera Cam2_Camera;
    public Tellevio_Vision7ProfilCam2_Picture Cam2_Picture;
    public Tellevio_Vision7ProfilCam2_PseudoColor_Options Cam2_PseudoColor_Options;
}

public class Tellevio_Vision7ProfilWindow
{
    public int Top;
    public int Left;
    public int Width;
    public int Height;
    /// <summary>
    /// System.Windows.WindowState as a number: 0 Normal, 1 Minimized, 2 Maximized.
    /// </summary>
    public byte WindowState;
    /// <summary>
    /// MainWindow.e_Splitscreen_Position as a number.
    /// </summary>
    public byte SplitScreen_Position;
    public bool Read_Line;
    public int Read_Line_Pos;
}

public class Tellevio_Vision7ProfilCamera
{
    public bool AutoFocus;
    public byte Camera;
    /// <summary>
    /// 0 is automatic exposure, 1..21 a fixed exposure.
    /// </summary>
    public byte Shutter;
}

public class Tellevio_Vision7ProfilCam2_Camera
{
    public bool AutoFocus;
    public byte Shutter;
}

public class Tellevio_Vision7ProfilPicture
{
    public byte Modus;
    public byte Rotation;
    public byte Stabilisator;
    public Tellevio_Vision7ProfilPictureRealColor RealColor;
    public Tellevio_Vision7ProfilPictureGrayscale Grayscale;
    public Tellevio_Vision7ProfilPicturePseudoColor PseudoColor;
}

public class Tellevio_Vision7ProfilPictureRealColor
{
    /// <summary>
    /// The field name is the XML element name, so renaming it would stop existing files from
    /// filling this value; the same holds for each Brightnes field below.
    /// </summary>
    public byte Brightnes;
    public byte Contrast;
}

public class Tellevio_Vision7ProfilPictureGrayscale
{
    public byte Brightnes;
    public byte Contrast;
}

public class Tellevio_Vision7ProfilPicturePseudoColor
{
    public byte Brightnes;
    public byte Contrast;
}

public class Tellevio_Vision7ProfilCam2_Picture
{
    public byte Modus;
    public byte Rotation;
    public byte Stabilisator;
    public Tellevio_Vision7ProfilCam2_PictureRealColor RealColor;
    public Tellevio_Vision7ProfilCam2_PictureGrayscale Grayscale;
    public Tellevio_Vision7ProfilCam2_PicturePseudoColor PseudoColor;
}

public class Tellevio_Vision7ProfilCam2_PictureRealColor
{
    public byte Brightnes;
    public byte Contrast;
}

public class Tellevio_Vision7ProfilCam2_PictureGrayscale
{
    public byte Brightnes;
    public byte Contrast;
}

public class Tellevio_Vision7ProfilCam2_PicturePseudoColor
{
    public byte Brightnes;
    public byte Contrast;
}

/// <summary>
/// Kept apart from the Picture brightness and contrast values, so the pseudo-color tuning is stored
/// once per profile and not per picture mode.
/// </summary>
public class Tellevio_Vision7ProfilPseudoColor_Options
{
    public byte ColorCombination;
    public byte Threshold;
    public byte Steepness;
    public bool Correction;
}

public class Tellevio_Vision7ProfilCam2_PseudoColor_Options
{
    public byte ColorCombination;
    public byte Threshold;
    public byte Steepness;
    public bool Correction;
}

public class Tellevio_Vision7ProfilKameraTeilung
{
    /// <summary>
    /// Tellevio.Vision7Grabber.eKameraTeilung as a number; 0 is Vollbild.
    /// </summary>
    public byte KameraTeilung;
    /// <summary>
    /// Tellevio.Vision7Grabber.eKT_PIP as a number.
    /// </summary>
    public byte PIP_Pos;
    public byte PIP_Size;
}

public class Tellevio_Vision7Einstellungen
{
    public bool Grayscale_available;
    public bool PowerManagement;
    public bool Profile3;
    /// <summary>
    /// A string is null when its element is missing from the file.
    /// </summary>
    public string SaveImageFolder;
    public byte Size;
    public bool TabletModus;
    /// <summary>
    /// XmlSerializer writes a double culture-invariantly, so the file always uses a decimal point
    /// whatever the system locale.
    /// </summary>
    public double Transparenz;
    public int Display_Dark_Time;
    public int Display_Power_Time;
    public int Power_Off_Time;
    /// <summary>
    /// As uint, a negative number in the file makes deserialization fail instead of giving a
    /// negative offset.
    /// </summary>
    public uint CCU_Offset_Top;
    public uint CCU_Offset_Left;
    public bool OneTwo_PrimFkt;
    public byte Adture;
    public byte ColorGain;
    public byte ColorHue;
    /// <summary>
    /// "de" or "en"; the LanguageSelector writes it.
    /// </summary>
    public string Language;
}
