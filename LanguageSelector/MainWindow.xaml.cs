/*
 * Shows a two-way language choice between German and English and stores it in a per-user XML
 * options file. At start it looks for a running process of a fixed name. If one exists, the choice
 * rows are hidden and the continue button stays disabled until that process exits; its Exited
 * event is passed to the UI thread to enable the button. Otherwise, or once continue is clicked,
 * loadEinstellungen reads the file, copying a template on first run. CheckMyOptions then fills
 * absent sections with defaults, and the stored language sets the toggle buttons. Saving writes
 * the whole options object back before the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Diagnostics;

namespace LanguageSelector
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Deserialized options tree. It stays null until InitEinstellungen runs, which the
        /// constructor does only when the external process is not running.
        /// </summary>
        Tellevio_Vision7 MyOptions;

        /// <summary>
        /// Parameterless signature used to wrap VisionClosed for Dispatcher.Invoke.
        /// </summary>
        private delegate void Delegate_Continue();

        /// <summary>
        /// Set by loadEinstellungen and reused by saveEinstellungen, so saving writes back to the
        /// same file that was loaded or created.
        /// </summary>
        string MyOptionsPath;

        public MainWindow()
        {
            InitializeComponent();

            G_VisionActive.Visibility = Visibility.Hidden;

            // While the process runs, the settings file is not read at all. Loading is deferred to
            // ToB_Continue_Click, which the user can only reach once VisionClosed has enabled the
            // button.
            if (IsVisionRunning())
            {
                G_Row1.Visibility = Visibility.Hidden;
                G_Row2.Visibility = Visibility.Hidden;
                G_Row3.Visibility = Visibility.Hidden;
                G_VisionActive.Visibility = Visibility.Visible;
                ToB_Continue.IsEnabled = false;
                ToB_Continue.Foreground = new SolidColorBrush(Color.FromRgb(146, 136, 111));
            }
            else
            {               //Fenster anzeigen
                InitEinstellungen();
            }
        }

        private bool IsVisionRunning()
        {
            // Matches by process name without extension. Only the first match gets the Exited
            // handler, so with several instances, continue is enabled when that one exits.
            Process[] localByName = Process.GetProcessesByName("Vision7");

            if (localByName.Length > 0)
            {
                // Process raises Exited only when EnableRaisingEvents is true, so this must be set
                // before the handler can fire.
                localByName[0].EnableRaisingEvents = true;
                localByName[0].Exited += Vision7_Exited;
                return true;
            }
            else
                return false;
        }

        private void VisionClosed()
        {
            ToB_Continue.IsEnabled = true;
            ToB_Continue.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 0));
        }

        /// <summary>
        /// Exited is raised on a thread-pool thread, not the UI thread, so the WPF controls can't
        /// be changed directly here.
        /// </summary>
        private void Vision7_Exited(object sender, EventArgs e)
        {                           //Aufruf wenn Vision beendet wird
            Thread.Sleep(500);
            // Invoke blocks this worker thread until VisionClosed has run on the UI thread.
            this.Dispatcher.Invoke(new Delegate_Continue(VisionClosed), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Needs CheckMyOptions to have run first, which guarantees that Einstellungen and Language
        /// are non-null before the switch reads them.
        /// </summary>
        private void InitEinstellungen()
        {
            loadEinstellungen();

            // Only "en" selects English. "de" or any other stored code falls through to German.
            switch (MyOptions.Einstellungen.Language)
            {
                case "en":
                    ToB_English.IsChecked = true;
                    break;
                default:
                    ToB_German.IsChecked = true;
                    break; 
            }
        }

        /// <summary>
        /// Makes the choice rows visible again before loading, so the toggles show the stored
        /// language as soon as they appear.
        /// </summary>
        private void ToB_Continue_Click(object sender, RoutedEventArgs e)
        {
            G_VisionActive.Visibility = Visibility.Collapsed;
            G_Row1.Visibility = Visibility.Visible;
            G_Row2.Visibility = Visibility.Visible;
            G_Row3.Visibility = Visibility.Visible;

            InitEinstellungen();
        }

        private void ToB_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Writes one of exactly two codes, so after saving the file holds "en" or "de" whatever it
        /// contained before.
        /// </summary>
        private void TB_SaveClose_Click(object sender, RoutedEventArgs e)
        {
            if (ToB_English.IsChecked.Value)
            {
                MyOptions.Einstellungen.Language = "en";
            }
            else
            {
                MyOptions.Einstellungen.Language = "de";
            }

            // The whole tree is saved, including defaults added by CheckMyOptions or template
            // values used after a failed read, so those become part of the user's file.
            saveEinstellungen();

            this.Close();
        }

        /// <summary>
        /// The four toggle handlers keep exactly one button checked. Example: with English checked,
        /// clicking German runs this handler and unchecks English; ToB_English_Unchecked then sees
        /// German checked and does nothing.
        /// </summary>
        private void ToB_German_Checked(object sender, RoutedEventArgs e)
        {
            if (ToB_German.IsChecked.Value)
            {
                ToB_English.IsChecked = false;
            }
        }

        /// <summary>
        /// Reached when the user clicks German while it is already the checked button. English is
        /// off, so German is checked again and the pair never ends with neither selected.
        /// </summary>
        private void ToB_German_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!ToB_English.IsChecked.Value)
            {
                ToB_German.IsChecked = true;
            }
        }

        private void ToB_English_Checked(object sender, RoutedEventArgs e)
        {
            if (ToB_English.IsChecked.Value)
            {
                ToB_German.IsChecked = false;
            }
        }

        /// <summary>
        /// Mirror of ToB_German_Unchecked: clicking the already checked English button leaves it
        /// checked.
        /// </summary>
        private void ToB_English_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!ToB_German.IsChecked.Value)
            {
                ToB_English.IsChecked = true;
            }
        }

        private void loadEinstellungen()
        {
            // Personal resolves to the user's documents folder, so each Windows user keeps a
            // separate file, while the template stays in the program folder.
            MyOptionsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\einstellungen.xml";
            // On first run the template next to the executable is copied in. File.Copy does not
            // create the Tellevio\Vision7 folder, so it is created first.
            if (!File.Exists(MyOptionsPath))
            {           //kopiere default
                Directory.CreateDirectory(Path.GetDirectoryName(MyOptionsPath));
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "default.xml", MyOptionsPath);
            }

            // If reading fails, the error is dropped and the values of the template next to the
            // executable are taken instead.
            var serializer = new XmlSerializer(typeof(Tellevio_Vision7));
            try
            {
                using (var reader = new FileStream(MyOptionsPath, FileMode.Open))
                    MyOptions = (Tellevio_Vision7)serializer.Deserialize(reader);
            }
            catch (Exception )
            {
                using (var template = new FileStream(AppDomain.CurrentDomain.BaseDirectory + "default.xml", FileMode.Open, FileAccess.Read))
                    MyOptions = (Tellevio_Vision7)serializer.Deserialize(template);
            }

            // Runs on whichever object was read, so both the user file and the template fallback
            // get their missing sections filled.
            CheckMyOptions();
        }

        private void saveEinstellungen()
        {
            var serializer = new XmlSerializer(typeof(Tellevio_Vision7));
            // StreamWriter truncates an existing file, so the file is replaced entirely by the
            // newly serialized tree.
            TextWriter textWriter = new StreamWriter(MyOptionsPath);
            serializer.Serialize(textWriter, MyOptions);
            textWriter.Close();
        }
 
        /// <summary>
        /// Replaces null sections with new objects holding fixed values, first for each profile and
        /// then for the general settings. Sections that already exist are left unchanged.
        /// </summary>
        private void CheckMyOptions()
        {
            try
            {
                // Any SystemException inside this method jumps to the empty catch at its end, so
                // checks after the failing point are silently not applied.
                foreach (Tellevio_Vision7Profil profil in MyOptions.Profil)
                {
                    if (profil.Window == null)
                    {
                        profil.Window = new Tellevio_Vision7ProfilWindow();
                        profil.Window.Height = 480;
                        profil.Window.Width = 640;
                        profil.Window.Left = 0;
                        profil.Window.Top = 0;

                        // Stored as a byte; WindowState.Normal has the numeric value 0.
                        profil.Window.WindowState = (byte)WindowState.Normal;
                        profil.Window.SplitScreen_Position = 0;
                    }

                    if (profil.Camera == null)
                    {
                        profil.Camera = new Tellevio_Vision7ProfilCamera();
                        profil.Camera.AutoFocus = true;
                        profil.Camera.Camera = 0;
                        profil.Camera.Shutter = 0;
                    }

                    if (profil.Picture == null)
                    {
                        profil.Picture = new Tellevio_Vision7ProfilPicture();
                        profil.Picture.Modus = 0;
                        profil.Picture.Rotation = 0;
                        profil.Picture.Stabilisator = 0;
                        // These inner checks are reached only when the Picture block was just
                        // created, so they always build all three colour-mode blocks with
                        // brightness and contrast 25.
                        if (profil.Picture.RealColor == null)
                        {
                            profil.Picture.RealColor = new Tellevio_Vision7ProfilPictureRealColor();
                            profil.Picture.RealColor.Brightnes = 25;
                            profil.Picture.RealColor.Contrast = 25;
                        }
                        if (profil.Picture.Grayscale == null)
                        {
                            profil.Picture.Grayscale = new Tellevio_Vision7ProfilPictureGrayscale();
                            profil.Picture.Grayscale.Brightnes = 25;
                            profil.Picture.Grayscale.Contrast = 25;
                        }
                        if (profil.Picture.PseudoColor == null)
                        {
                            profil.Picture.PseudoColor = new Tellevio_Vision7ProfilPicturePseudoColor();
                            profil.Picture.PseudoColor.Brightnes = 25;
                            profil.Picture.PseudoColor.Contrast = 25;
                        }
                    }
                    // Threshold 127 and steepness 20 are used for both cameras' pseudo-colour
                    // defaults. The Cam2 blocks below repeat the first camera's values, except
                    // that Cam2_Camera has no Camera index.
                    if (profil.PseudoColor_Options == null)
                    {
                        profil.PseudoColor_Options = new Tellevio_Vision7ProfilPseudoColor_Options();
                        profil.PseudoColor_Options.Threshold = 127;
                        profil.PseudoColor_Options.Steepness = 20;
                        profil.PseudoColor_Options.Correction = false;
                        profil.PseudoColor_Options.ColorCombination = 0;
                    }
                    if (profil.KameraTeilung == null)
                    {
                        profil.KameraTeilung = new Tellevio_Vision7ProfilKameraTeilung();
                        profil.KameraTeilung.KameraTeilung = 0;
                        profil.KameraTeilung.PIP_Pos = 0;
                        profil.KameraTeilung.PIP_Size = 0;
                    }
                    if (profil.Cam2_Camera == null)
                    {
                        profil.Cam2_Camera = new Tellevio_Vision7ProfilCam2_Camera();
                        profil.Cam2_Camera.AutoFocus = true;
                        profil.Cam2_Camera.Shutter = 0;
                    }
                    if (profil.Cam2_Picture == null)
                    {
                        profil.Cam2_Picture = new Tellevio_Vision7ProfilCam2_Picture();
                        profil.Cam2_Picture.Modus = 0;
                        profil.Cam2_Picture.Rotation = 0;
                        profil.Cam2_Picture.Stabilisator = 0;
                        if (profil.Cam2_Picture.RealColor == null)
                        {
                            profil.Cam2_Picture.RealColor = new Tellevio_Vision7ProfilCam2_PictureRealColor();
                            profil.Cam2_Picture.RealColor.Brightnes = 25;
                            profil.Cam2_Picture.RealColor.Contrast = 25;
                        }
                        if (profil.Cam2_Picture.Grayscale == null)
                        {
                            profil.Cam2_Picture.Grayscale = new Tellevio_Vision7ProfilCam2_PictureGrayscale();
                            profil.Cam2_Picture.Grayscale.Brightnes = 25;
                            profil.Cam2_Picture.Grayscale.Contrast = 25;
                        }
                        if (profil.Cam2_Picture.PseudoColor == null)
                        {
                            profil.Cam2_Picture.PseudoColor = new Tellevio_Vision7ProfilCam2_PicturePseudoColor();
                            profil.Cam2_Picture.PseudoColor.Brightnes = 25;
                            profil.Cam2_Picture.PseudoColor.Contrast = 25;
                        }
                    }
                    if (profil.Cam2_PseudoColor_Options == null)
                    {
                        profil.Cam2_PseudoColor_Options = new Tellevio_Vision7ProfilCam2_PseudoColor_Options();
                        profil.Cam2_PseudoColor_Options.Threshold = 127;
                        profil.Cam2_PseudoColor_Options.Steepness = 20;
                        profil.Cam2_PseudoColor_Options.Correction = false;
                        profil.Cam2_PseudoColor_Options.ColorCombination = 0;
                    }
                }

                // General settings are defaulted as one block only when the whole block is absent.
                // If it exists, its other fields keep whatever deserialization produced; only
                // Language is checked again below.
                if (MyOptions.Einstellungen == null)
                {
                    MyOptions.Einstellungen = new Tellevio_Vision7Einstellungen();
                    MyOptions.Einstellungen.Grayscale_available = false;
                    MyOptions.Einstellungen.PowerManagement = true;
                    MyOptions.Einstellungen.Profile3 = true;
                    MyOptions.Einstellungen.SaveImageFolder = "";
                    MyOptions.Einstellungen.Size = 10;
                    MyOptions.Einstellungen.TabletModus = true;
                    MyOptions.Einstellungen.Transparenz = 0.75;
                    MyOptions.Einstellungen.Display_Dark_Time = 0;
                    MyOptions.Einstellungen.Display_Power_Time = 0;
                    MyOptions.Einstellungen.Power_Off_Time = 0;
                    MyOptions.Einstellungen.CCU_Offset_Top = 10;
                    MyOptions.Einstellungen.CCU_Offset_Left = 5;
                    MyOptions.Einstellungen.OneTwo_PrimFkt = true;
                    MyOptions.Einstellungen.Adture = 10;
                    MyOptions.Einstellungen.ColorGain = 8;
                    MyOptions.Einstellungen.ColorHue = 8;
                }
                // Checked separately because an existing settings block can still lack a language.
                // "de" matches the German fallback in InitEinstellungen.
                if (MyOptions.Einstellungen.Language == null)
                {
                    MyOptions.Einstellungen.Language = "de";
                }

            }
            catch (SystemException )
            {
            }
        }

    }
}
