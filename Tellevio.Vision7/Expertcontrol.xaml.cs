/*
 * Code-behind for a WPF user control that edits camera image settings through MainWindow.MyMenu
 * and shows the value strings it returns. The private SetupModus field selects one panel layout;
 * the colour, stabiliser and setup buttons and the visibility handler change it and then call
 * ChangeSetupModus, which shows one option group and refreshes its toggles and values. Value
 * buttons apply one step on Click, or on a mouse or touch press store ButtonType and ValueType and
 * start ButtonTimer, whose ticks repeat the step until release clears both. Paired toggle handlers
 * keep at most one member of each group checked, restore a member clicked off, and write the
 * choice to MyMenu.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Tellevio.Vision7Grabber;
using System.Diagnostics;
using System.Drawing;
using Tellevio.Message;

namespace Tellevio.Vision7
{
    /// <summary>
    /// Interaktionslogik für ExpertControl.xaml
    /// </summary>
    public partial class ExpertControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Chooses which MyMenu value a step applies to and which text box ChangeValue writes the
        /// returned string into. VT_none is 0 and means no held button is active; the rest count up
        /// from 1 in declaration order, so VT_Transparenz is 12. Values are passed unchanged to
        /// MyMenu.ChangeValue.
        /// </summary>
        public enum eValueType 
        {
            VT_none = 0,
            VT_Helligkeit, VT_Helligkeit_Farbe, VT_Kontrast, VT_Kontrast_Farbe, VT_Schwelle, VT_Breite,
            VT_Belichtungszeit, VT_Schaerfe, VT_Farbverstaerkung, VT_Farbsaettigung, VT_Groesse,VT_Transparenz
        }
        
        /// <summary>
        /// Step size of the held button that ButtonTimer_Tick repeats: BT_Plus is +1, BT_PlusPlus
        /// +10, BT_Minus -1 and BT_MinusMinus -10, while BT_none makes a tick do nothing.
        /// </summary>
        private enum eButtonType { BT_none = 0, BT_Plus, BT_PlusPlus, BT_Minus, BT_MinusMinus }
        /// <summary>
        /// Panel layouts. SM_Echtfarbe and SM_Falschfarbe are the plain layouts, the four SM_Stab_
        /// values pair a colour family with the minisystems_MK_I or e_PK6 device type, and
        /// SM_Erweitert shows the extra-options panel. Only the constructor assigns SM_None.
        /// </summary>
        private enum e_SetupModus { SM_None = 0, SM_Echtfarbe, SM_Falschfarbe, SM_Stab_Echtfarbe_MKI, SM_Stab_Falschfarbe_MKI, SM_Stab_Echtfarbe_PK6, SM_Stab_Falschfarbe_PK6, SM_Erweitert };
        /// <summary>
        /// Current layout, written by the mode buttons and the visibility handler and read by every
        /// value button to decide which eValueType a press changes. Assign it before calling
        /// ChangeSetupModus, which renders it and may replace it with SM_Erweitert.
        /// </summary>
        private e_SetupModus SetupModus;

        /// <summary>
        /// Copy of ToB_Invers.IsChecked. ChangeColorButtons picks its brush set from it and the six
        /// BT_Farbe_ click handlers pick between two SetColor codes by it, so the painted buttons
        /// and the sent codes follow the same value.
        /// </summary>
        private bool Invers;

        /// <summary>
        /// Repeat timer for held value buttons. Its Tick reads ButtonType and ValueType, which the
        /// press handlers set before starting it and the release handlers clear when stopping it.
        /// </summary>
        private DispatcherTimer ButtonTimer;
        /// <summary>
        /// Owner window supplied through setMainWindow and null until then. Every call into MyMenu,
        /// Grabber or MyHotkeys goes through it; handlers that test it do nothing while it is null.
        /// </summary>
        private MainWindow MainWindow;
        /// <summary>
        /// Step kind of the button being held, or BT_none after a release.
        /// </summary>
        private eButtonType ButtonType;
        /// <summary>
        /// Value type the held button changes. A press handler leaves it as it was when SetupModus
        /// has no matching case, so after a release it is still VT_none, and ticks then pass
        /// VT_none to MyMenu.ChangeValue and update no text box here.
        /// </summary>
        private eValueType ValueType;

        /// <summary>
        /// True while the owner is in one of the half-screen split positions. It selects the grey
        /// BT_Setup image and makes BT_Setup_Click ignore clicks; it is recomputed each time the
        /// control becomes visible.
        /// </summary>
        private bool NoErweitereOptionen;
        
        public ExpertControl()
        {
            InitializeComponent();

            ValueType = eValueType.VT_none;
            ButtonType = eButtonType.BT_none;

            this.ButtonTimer = new System.Windows.Threading.DispatcherTimer();
            this.ButtonTimer.Tick += new EventHandler(ButtonTimer_Tick);
            // At 150 ms per tick, holding BT_PlusPlus for one second gives six ticks, about +60,
            // before the release handler stops the timer.
            this.ButtonTimer.Interval = new TimeSpan(0, 0, 0, 0, 150);

            // Placeholder text until the first ChangeValue call replaces it with the string
            // returned by MyMenu.
            this.TB_Top_Value.Text = "25";
            this.TB_Bottom_Value.Text = "25";

            this.SetupModus = e_SetupModus.SM_None;
            NoErweitereOptionen = false;

            // BT_Farbewechsel_Click tests MainWindow, which is still null at this point, so this
            // call leaves SetupModus at SM_None and changes no image.
            this.BT_Farbewechsel_Click(this, new RoutedEventArgs());
            this.Invers = true;
            // ToB_Invers_Unchecked sets ToB_Invers.IsChecked to false and copies it into Invers,
            // so Invers ends false whatever was assigned just before, and the colour buttons get
            // their non-inverted brushes.
            this.ToB_Invers_Unchecked(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Stores the owner; call it before the control is shown, since the visibility handler and
        /// all value handlers reach MyMenu only through it.
        /// </summary>
        public void setMainWindow(MainWindow Window)
        {
            this.MainWindow = Window;
        }

        /// <summary>
        /// Merges a localized dictionary into this control's resources and applies the strings that
        /// are set from code. The merge comes first because the header lookups go through
        /// this.Resources, which finds these keys only once the dictionary is merged. The
        /// dictionary must hold all six keys and both URI strings must be absolute URIs; otherwise
        /// the ToString call on a missing entry or the Uri constructor throws.
        /// </summary>
        public void setResourceDictionary(ResourceDictionary dict)
        {
            //load control resource dictionary
            this.Resources.MergedDictionaries.Add(dict);

            HL_Homepage.NavigateUri = new Uri(dict["ExpertControl_Info_wwwadressURI"].ToString());
            HL_Mail.NavigateUri = new Uri(dict["ExpertControl_Info_EmailadressURI"].ToString());

            this.DGC_Hotkeys_name.Header = this.Resources["ExpertControl_Hotkeys_Name"].ToString();
            this.DGC_Hotkeys_mod.Header = this.Resources["ExpertControl_Hotkeys_Mod"].ToString();
            this.DGC_Hotkeys_key.Header = this.Resources["ExpertControl_Hotkeys_Key"].ToString();
            this.DGC_Hotkeys_aktiv.Header = this.Resources["ExpertControl_Hotkeys_Active"].ToString();
        }

        /// <summary>
        /// Runs every 150 ms while a value button is held. It turns ButtonType into a step of 1,
        /// 10, -1 or -10 and applies it to the stored ValueType; BT_none, set on release, matches
        /// no case and does nothing.
        /// </summary>
        private void ButtonTimer_Tick(object sender, EventArgs e)
        {
            switch (ButtonType)
            {
                case eButtonType.BT_Plus:
                    ChangeValue(1);
                    break;
                case eButtonType.BT_Minus:
                    ChangeValue(-1);
                    break;
                case eButtonType.BT_PlusPlus:
                    ChangeValue(10);
                    break;
                case eButtonType.BT_MinusMinus:
                    ChangeValue(-10);
                    break;
            }
        }

        /// <summary>
        /// Timer path: applies step c to whichever value type the held button stored.
        /// </summary>
        private void ChangeValue(int c)
        {
            ChangeValue(c, ValueType);
        }

        /// <summary>
        /// Sends step c for value type v to MyMenu.ChangeValue and shows the returned string in the
        /// text box that belongs to v. Top-slider types go to TB_Top_Value, bottom-slider types to
        /// TB_Bottom_Value and the two extra-option types to their own boxes; VT_none matches no
        /// case, so its result is dropped. Callers pass c = 0 to refresh a box: ChangeValue(0,
        /// VT_Schwelle) puts MyMenu's return for VT_Schwelle into TB_Bottom_Value. Without a
        /// MainWindow nothing happens.
        /// </summary>
        private void ChangeValue(int c, eValueType v)
        {
            if (this.MainWindow != null)
            {
                String Value = this.MainWindow.MyMenu.ChangeValue(c, v);
                // The grouping follows the layouts: VT_Kontrast fills the bottom box in
                // SM_Echtfarbe, while VT_Kontrast_Farbe shares the top box with
                // VT_Helligkeit_Farbe in SM_Falschfarbe.
                switch (v)
                {
                    case eValueType.VT_Helligkeit:
                    case eValueType.VT_Helligkeit_Farbe:
                    case eValueType.VT_Kontrast_Farbe:
                    case eValueType.VT_Belichtungszeit:
                    case eValueType.VT_Schaerfe:
                        this.TB_Top_Value.Text = Value;
                        break;
                    case eValueType.VT_Kontrast:
                    case eValueType.VT_Schwelle:
                    case eValueType.VT_Breite:
                    case eValueType.VT_Farbsaettigung:
                    case eValueType.VT_Farbverstaerkung:
                        this.TB_Bottom_Value.Text = Value;
                        break;
                    case eValueType.VT_Groesse:
                        this.TB_EO_Value.Text = Value;
                        break;
                    case eValueType.VT_Transparenz:
                        this.TB_EO_Transparenz_Value.Text = Value;
                        break;

                }
            }
    

        }

        /// <summary>
        /// Re-derives the layout when visibility changes and the control is Visible; it reads
        /// this.Visibility rather than the event arguments and needs MainWindow. For modus
        /// Echtfarbe, Graustufen or Falschfarbe, showing the control drops any stabiliser or
        /// SM_Erweitert layout, because SetupModus is reset from MyMenu's modus before
        /// ChangeSetupModus runs; any other modus keeps the previous SetupModus.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                if (this.MainWindow != null)
                {
                    // Off, Full and SecFull allow the extra-options panel; the four half-screen
                    // positions block it. A position not listed keeps the previous flag.
                    switch (this.MainWindow.SplitScreen_Position)
                    {
                        case MainWindow.e_Splitscreen_Position.Ss_Off:
                        case MainWindow.e_Splitscreen_Position.Ss_Full:
                        case MainWindow.e_Splitscreen_Position.Ss_SecFull:
                            NoErweitereOptionen = false;

                            break;
                        case MainWindow.e_Splitscreen_Position.Ss_Top:
                        case MainWindow.e_Splitscreen_Position.Ss_Bottom:
                        case MainWindow.e_Splitscreen_Position.Ss_Left:
                        case MainWindow.e_Splitscreen_Position.Ss_Right:
                            NoErweitereOptionen = true;

                            break;
                    }

                    // BT_Setup gets a new stretched Image on each call; ext_menu_gr.png is used
                    // while NoErweitereOptionen is true, the state in which BT_Setup_Click ignores
                    // clicks.
                    ImageSourceConverter c = new ImageSourceConverter();
                    ImageSource i = (ImageSource)c.ConvertFromString("pack://application:,,/Images/ext_menu.png");
                    
                    if(NoErweitereOptionen)
                    {
                        i = (ImageSource)c.ConvertFromString("pack://application:,,/Images/ext_menu_gr.png");
                    }
                    System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                    image.Stretch = Stretch.Fill;
                    image.Source = i;

                    this.BT_Setup.Content = image;

                    // Graustufen shares the SM_Echtfarbe layout with Echtfarbe.
                    switch (this.MainWindow.MyMenu.GetModus())
                    {
                        case OSDMenu.e_Modus.Echtfarbe:
                        case OSDMenu.e_Modus.Graustufen:
                            this.SetupModus = e_SetupModus.SM_Echtfarbe;
                            break;
                        case OSDMenu.e_Modus.Falschfarbe:
                            this.SetupModus = e_SetupModus.SM_Falschfarbe;
                            break;
                    }

                    this.ChangeSetupModus();
                }
            }
        }

        /// <summary>
        /// Swaps the colour family while keeping the layout family: SM_Echtfarbe and SM_Falschfarbe
        /// swap with each other, each MKI stabiliser layout with its MKI partner and each PK6
        /// layout with its PK6 partner, and SM_None or SM_Erweitert lead to SM_Echtfarbe. Each
        /// branch also updates the BT_Farbewechsel image and sets MyMenu's modus before
        /// ChangeSetupModus re-renders. Needs MainWindow.
        /// </summary>
        private void BT_Farbewechsel_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                switch (this.SetupModus)
                {
                    case e_SetupModus.SM_None:
                    case e_SetupModus.SM_Erweitert:
                        this.SetupModus = e_SetupModus.SM_Echtfarbe;
                        // Entering an Echtfarbe variant passes true, which puts farbe.png on
                        // BT_Farbewechsel; entering a Falschfarbe variant passes false and shows
                        // hell_kontr.png.
                        ChangeFarbwechselImage(true);
                        this.MainWindow.MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);
                        break;
                    case e_SetupModus.SM_Echtfarbe:
                        this.SetupModus = e_SetupModus.SM_Falschfarbe;
                        ChangeFarbwechselImage(false);
                        this.MainWindow.MyMenu.ChangeModus(OSDMenu.e_Modus.Falschfarbe);

                        break;
                    case e_SetupModus.SM_Falschfarbe:
                        this.SetupModus = e_SetupModus.SM_Echtfarbe;
                        ChangeFarbwechselImage(true);
                        this.MainWindow.MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);
                        break;
                    case e_SetupModus.SM_Stab_Echtfarbe_MKI:
                        this.SetupModus = e_SetupModus.SM_Stab_Falschfarbe_MKI;
                        ChangeFarbwechselImage(false);
                        this.MainWindow.MyMenu.ChangeModus(OSDMenu.e_Modus.Falschfarbe);

                        break;
                    case e_SetupModus.SM_Stab_Falschfarbe_MKI:
                        this.SetupModus = e_SetupModus.SM_Stab_Echtfarbe_MKI;
                        ChangeFarbwechselImage(true);
                        this.MainWindow.MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);

                        break;
                    case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                        this.SetupModus = e_SetupModus.SM_Stab_Falschfarbe_PK6;
                        ChangeFarbwechselImage(false);
                        this.MainWindow.MyMenu.ChangeModus(OSDMenu.e_Modus.Falschfarbe);

                        break;
                    case e_SetupModus.SM_Stab_Falschfarbe_PK6:
                        this.SetupModus = e_SetupModus.SM_Stab_Echtfarbe_PK6;
                        ChangeFarbwechselImage(true);
                        this.MainWindow.MyMenu.ChangeModus(OSDMenu.e_Modus.Echtfarbe);

                        break;

                }

                ChangeSetupModus();
            }
        }

        /// <summary>
        /// Toggles between the plain colour layout and the stabiliser layout of the connected
        /// device. The device type is read on each click. For a device that is neither MK I nor
        /// e_PK6, the entering branches keep the old SetupModus. ChangeSetupModus then forces
        /// SM_Erweitert for e_Dummy.
        /// </summary>
        private void BT_Stabilisator_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                // Both are read once before the switch so every branch decides with the same modus
                // and device type. Only the SM_None and SM_Erweitert case looks at Modus; the
                // plain cases take the colour family from SetupModus itself.
                OSDMenu.e_Modus Modus = this.MainWindow.MyMenu.GetModus();
                eDeviceType t = this.MainWindow.Grabber.getControlType();

                switch (this.SetupModus)
                {
                    case e_SetupModus.SM_None:
                    case e_SetupModus.SM_Erweitert:
                        switch (Modus)
                        {
                            case OSDMenu.e_Modus.Echtfarbe:
                            case OSDMenu.e_Modus.Graustufen:
                                if (t == eDeviceType.minisystems_MK_I) { this.SetupModus = e_SetupModus.SM_Stab_Echtfarbe_MKI; }
                                else if (t == eDeviceType.e_PK6) { this.SetupModus = e_SetupModus.SM_Stab_Echtfarbe_PK6; }
                                ChangeFarbwechselImage(true);

                                break;
                            case OSDMenu.e_Modus.Falschfarbe:
                                if (t == eDeviceType.minisystems_MK_I) { this.SetupModus = e_SetupModus.SM_Stab_Falschfarbe_MKI; }
                                else if (t == eDeviceType.e_PK6) { this.SetupModus = e_SetupModus.SM_Stab_Falschfarbe_PK6; }
                                ChangeFarbwechselImage(false);

                                break;
                        }
                        break;
                    case e_SetupModus.SM_Echtfarbe:
                        if (t == eDeviceType.minisystems_MK_I) { this.SetupModus = e_SetupModus.SM_Stab_Echtfarbe_MKI; }
                        else if (t == eDeviceType.e_PK6) { this.SetupModus = e_SetupModus.SM_Stab_Echtfarbe_PK6; }
                        ChangeFarbwechselImage(true);

                        break;
                    case e_SetupModus.SM_Falschfarbe:
                        if (t == eDeviceType.minisystems_MK_I) { this.SetupModus = e_SetupModus.SM_Stab_Falschfarbe_MKI; }
                        else if (t == eDeviceType.e_PK6) { this.SetupModus = e_SetupModus.SM_Stab_Falschfarbe_PK6; }
                        ChangeFarbwechselImage(false);
                        break;
                    // Leaving a stabiliser layout keeps its colour family; unlike entering, these
                    // branches change neither the BT_Farbewechsel image nor MyMenu's modus.
                    case e_SetupModus.SM_Stab_Echtfarbe_MKI:
                        this.SetupModus = e_SetupModus.SM_Echtfarbe;

                        break;
                    case e_SetupModus.SM_Stab_Falschfarbe_MKI:
                        this.SetupModus = e_SetupModus.SM_Falschfarbe;

                        break;
                    case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                        this.SetupModus = e_SetupModus.SM_Echtfarbe;

                        break;
                    case e_SetupModus.SM_Stab_Falschfarbe_PK6:
                        this.SetupModus = e_SetupModus.SM_Falschfarbe;

                        break;
                }

                ChangeSetupModus();
            }
        }

        private void BT_Back_Click(object sender, RoutedEventArgs e)
        {
            // Leaves this control through the owner window, which must already be set.
            this.MainWindow.CloseExpertControl();
        }


        /// <summary>
        /// Opens the extra-options layout unless the owner is in a half-screen split position, in
        /// which case the click is ignored and SetupModus stays as it was.
        /// </summary>
        private void BT_Setup_Click(object sender, RoutedEventArgs e)
        {
            if (NoErweitereOptionen == false)
            {
                this.SetupModus = e_SetupModus.SM_Erweitert;
                ChangeSetupModus();
            }
        }

        /// <summary>
        /// Puts a new stretched Image built from a pack URI on BT_Farbewechsel: farbe.png when the
        /// argument is true, hell_kontr.png otherwise.
        /// </summary>
        private void ChangeFarbwechselImage(bool Falschfarbe)
        {
            ImageSourceConverter c = new ImageSourceConverter();
            ImageSource i = (ImageSource)c.ConvertFromString("pack://application:,,/Images/hell_kontr.png");
            if (Falschfarbe)
            {
                i = (ImageSource)c.ConvertFromString("pack://application:,,/Images/farbe.png");
            }
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

            image.Stretch = Stretch.Fill;
            image.Source = i;

            this.BT_Farbewechsel.Content = image;
        }

        /// <summary>
        /// Renders SetupModus: forces SM_Erweitert for an e_Dummy device, restores shared defaults
        /// (both value grids and the top and bottom ++/-- buttons visible, autofocus and stabiliser
        /// value grids hidden), then for each named mode shows one of five option groups, hides the
        /// other four and syncs its toggles and values. The defaults come first because the toggle
        /// handlers called below hide some of the same elements again. Needs MainWindow, since it
        /// reads MainWindow.Grabber.
        /// </summary>
        private void ChangeSetupModus()
        {
            // The device check runs before the switch, so for an e_Dummy device this method
            // renders SM_Erweitert whatever layout the caller chose.
            if (this.MainWindow.Grabber.getControlType() == eDeviceType.e_Dummy)
                this.SetupModus = e_SetupModus.SM_Erweitert;

            this.G_Value_Top.Visibility = Visibility.Visible;
            this.G_Value_Bottom.Visibility = Visibility.Visible;

            this.BT_Top_PlusPlus.Visibility = Visibility.Visible;
            this.BT_Top_MinusMinus.Visibility = Visibility.Visible;

            this.BT_Bottom_PlusPlus.Visibility = Visibility.Visible;
            this.BT_Bottom_MinusMinus.Visibility = Visibility.Visible;

            this.G_Autofocus_Bottom.Visibility = Visibility.Hidden;

            this.G_Stabilisator_Value_Top.Visibility = Visibility.Hidden;

            switch (SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    ChangeVisibility_EchtFrabe(Visibility.Visible);
                    ChangeVisibility_FalschFarbe(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_MKI(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_PK6(Visibility.Hidden);
                    ChangeVisibility_ErweitereOptionen(Visibility.Hidden);

                    // Resets the top toggles to ToB_Helligkeit, hides ToB_Invers and clears
                    // Invers, so returning to SM_Echtfarbe removes any Farbe or Invers state left
                    // from SM_Falschfarbe.
                    ToB_Farbe_Unchecked(this, new RoutedEventArgs());
                    // Zero steps refresh both boxes from MyMenu: VT_Helligkeit fills TB_Top_Value
                    // and VT_Kontrast fills TB_Bottom_Value.
                    ChangeValue(0, eValueType.VT_Helligkeit);
                    ChangeValue(0, eValueType.VT_Kontrast);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    ChangeVisibility_EchtFrabe(Visibility.Hidden);
                    ChangeVisibility_FalschFarbe(Visibility.Visible);
                    ChangeVisibility_Stabilisator_MKI(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_PK6(Visibility.Hidden);
                    ChangeVisibility_ErweitereOptionen(Visibility.Hidden);

                    this.ToB_Helligkeit_Checked(this, new RoutedEventArgs());
                    // ToB_Farbe_Unchecked checks ToB_Helligkeit and runs its handler, so the top
                    // group ends on ToB_Helligkeit with Invers cleared; ToB_Schwelle is then
                    // checked for the bottom group.
                    this.ToB_Farbe_Unchecked(this, new RoutedEventArgs());
                    this.ToB_Schwelle.IsChecked = true;

                    // Refreshes TB_Top_Value with VT_Helligkeit_Farbe and TB_Bottom_Value with
                    // VT_Schwelle, matching the toggles just selected.
                    ChangeValue(0, eValueType.VT_Helligkeit_Farbe);
                    ChangeValue(0, eValueType.VT_Schwelle);
                    break;
                // Both MKI layouts share one panel state and differ only in the MyMenu modus set
                // by the caller; the same _PK6 toggles drive this layout. The Checked handlers are
                // called directly after setting IsChecked because WPF raises Checked only when the
                // value changes, so an already checked toggle would otherwise skip the grid
                // switching and the sync from MyMenu.
                case e_SetupModus.SM_Stab_Echtfarbe_MKI:
                case e_SetupModus.SM_Stab_Falschfarbe_MKI:
                    
                    ChangeVisibility_EchtFrabe(Visibility.Hidden);
                    ChangeVisibility_FalschFarbe(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_PK6(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_MKI(Visibility.Visible);
                    ChangeVisibility_ErweitereOptionen(Visibility.Hidden);

                    ToB_Autofocus_PK6.IsChecked = true;
                    ToB_Autofocus_Checked(this, new RoutedEventArgs());

                    ToB_Bildstabilisator_PK6.IsChecked = true;
                    ToB_Bildstabilisator_Checked(this, new RoutedEventArgs());
                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                    
                    ChangeVisibility_EchtFrabe(Visibility.Hidden);
                    ChangeVisibility_FalschFarbe(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_MKI(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_PK6(Visibility.Visible);
                    ChangeVisibility_ErweitereOptionen(Visibility.Hidden);

                    // Same start state as the MKI layouts; the two handlers read the stabiliser
                    // level and the autofocus state back from MyMenu.
                    this.ToB_Bildstabilisator_PK6.IsChecked = true;
                    this.ToB_Autofocus_PK6.IsChecked = true;

                    ToB_Bildstabilisator_Checked(this, new RoutedEventArgs());
                    ToB_Autofocus_Checked(this, new RoutedEventArgs());
                    break;
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    ChangeVisibility_EchtFrabe(Visibility.Hidden);
                    ChangeVisibility_FalschFarbe(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_MKI(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_PK6(Visibility.Visible);
                    ChangeVisibility_ErweitereOptionen(Visibility.Hidden);

                    // After both PK6 grids are shown, the bottom one is swapped for the MKI bottom
                    // grid; doing this after ChangeVisibility_Stabilisator_PK6 keeps that call
                    // from showing it again. The bottom value buttons have no case for this mode,
                    // so they change nothing while it is shown.
                    G_Stabilisator_PK6_Bottom.Visibility = System.Windows.Visibility.Hidden;
                    G_Stabilisator_MKI_Bottom.Visibility = System.Windows.Visibility.Visible;

                    this.ToB_Bildstabilisator_PK6.IsChecked = true;
                    this.ToB_Autofocus_PK6.IsChecked = true;

                    ToB_Bildstabilisator_Checked(this, new RoutedEventArgs());
                    ToB_Autofocus_Checked(this, new RoutedEventArgs());
                    break;
                case e_SetupModus.SM_Erweitert:

                    ChangeVisibility_EchtFrabe(Visibility.Hidden);
                    ChangeVisibility_FalschFarbe(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_MKI(Visibility.Hidden);
                    ChangeVisibility_Stabilisator_PK6(Visibility.Hidden);
                    ChangeVisibility_ErweitereOptionen(Visibility.Visible);

                    // For an e_Dummy device the mode and setup buttons, the PiP group, the
                    // profile-3 toggles and the config buttons are hidden and the rows are
                    // re-split 0.4, 0.6 and 0 star, so the third row takes no space; UpdateLayout
                    // runs a layout pass with the new heights at once.
                    if (this.MainWindow.Grabber.getControlType() == eDeviceType.e_Dummy)
                    {
                        BT_Stabilisator.Visibility = Visibility.Hidden;
                        BT_Farbewechsel.Visibility = Visibility.Hidden;
                        BT_Setup.Visibility = Visibility.Hidden;
                        G_GB_Steuerelemente_RD_0.Height = new GridLength(0.4, GridUnitType.Star);
                        G_GB_Steuerelemente_RD_1.Height = new GridLength(0.6, GridUnitType.Star);
                        G_GB_Steuerelemente_RD_2.Height = new GridLength(0, GridUnitType.Star);
                        GB_PIP.Visibility = Visibility.Hidden;
                        TB_3Profil.Visibility = Visibility.Hidden;
                        ToB_P3_An.Visibility = Visibility.Hidden;
                        ToB_P3_Aus.Visibility = Visibility.Hidden;
                        BT_LoadConfig.Visibility = Visibility.Hidden;
                        BT_FactoryReset.Visibility = Visibility.Hidden;
                        BT_SaveConfig.Visibility = Visibility.Hidden;

                        this.UpdateLayout();
                    }
                    // Opens the Optionen tab and runs its handler directly, which reloads every
                    // option toggle from MyMenu even when the tab was already checked.
                    this.ToB_Optionen.IsChecked = true;

                    ToB_Optionen_Checked(this, new RoutedEventArgs());

                    break;
            }
        }

        /// <summary>
        /// Each ChangeVisibility_ helper sets all grids of one option group to the same value;
        /// ChangeSetupModus calls all five for every named mode, so no group from a previous mode
        /// stays visible.
        /// </summary>
        private void ChangeVisibility_EchtFrabe(Visibility value)
        {
            this.G_EchtFrabe_Options_Top.Visibility = value;
            this.G_EchtFarbe_Options_Bottom.Visibility = value;
        }

        /// <summary>
        /// This group includes G_FalschFarbe_Value_Top, which ToB_Farbe_Checked and
        /// ToB_Farbe_Unchecked later toggle on their own against G_Value_Top.
        /// </summary>
        private void ChangeVisibility_FalschFarbe(Visibility value)
        {
            this.G_FalschFarbe_Options_Top.Visibility = value;
            this.G_FalschFarbe_Value_Top.Visibility = value;
            this.G_FalschFarbe_Options_Bottom.Visibility = value;
        }

        private void ChangeVisibility_Stabilisator_MKI(Visibility value)
        {
            this.G_Stabilisator_MKI_Top.Visibility = value;
            this.G_Stabilisator_MKI_Bottom.Visibility = value;
        }

        private void ChangeVisibility_Stabilisator_PK6(Visibility value)
        {
            this.G_Stabilisator_PK6_Top.Visibility = value;
            this.G_Stabilisator_PK6_Bottom.Visibility = value;
        }

        private void ChangeVisibility_ErweitereOptionen(Visibility value)
        {
            this.G_ErweiterteOptionen.Visibility = value;
            this.G_EO_Option.Visibility = value;
        }

        /// <summary>
        /// Top group of SM_Falschfarbe with three members: ToB_Helligkeit, ToB_Kontrast and
        /// ToB_Farbe. Checking one refreshes TB_Top_Value through a zero step, then unchecks the
        /// other two, whose Unchecked handlers find this one checked and leave them off. The
        /// IsChecked test makes a direct call do nothing while the toggle is off.
        /// </summary>
        private void ToB_Helligkeit_Checked(object sender, RoutedEventArgs e)
        {
            if (ToB_Helligkeit.IsChecked.Value)
            {
                ChangeValue(0, eValueType.VT_Helligkeit_Farbe);
                ToB_Kontrast.IsChecked = false;
                ToB_Farbe.IsChecked = false;

            }
        }

        private void ToB_Kontrast_Checked(object sender, RoutedEventArgs e)
        {
            if (ToB_Kontrast.IsChecked.Value)
            {
                ChangeValue(0, eValueType.VT_Kontrast_Farbe);
                ToB_Helligkeit.IsChecked = false;
                ToB_Farbe.IsChecked = false;

            }
        }

        /// <summary>
        /// Keeps the group from going empty: if the user clicks the checked ToB_Helligkeit off and
        /// neither sibling is checked, it is checked again. When a sibling's Checked handler
        /// unchecks it, that sibling is already checked, so nothing is restored.
        /// </summary>
        private void ToB_Helligkeit_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!ToB_Kontrast.IsChecked.Value)
            {
                if (!ToB_Farbe.IsChecked.Value)
                    ToB_Helligkeit.IsChecked = true;
            }
        }

        /// <summary>
        /// Same rule as ToB_Helligkeit_Unchecked, applied to ToB_Kontrast.
        /// </summary>
        private void ToB_Kontrast_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!ToB_Helligkeit.IsChecked.Value)
            {
                if (!ToB_Farbe.IsChecked.Value)
                    ToB_Kontrast.IsChecked = true;
            }
        }

        /// <summary>
        /// Checking ToB_Farbe unchecks and hides the other two members and shows ToB_Invers and
        /// G_FalschFarbe_Value_Top in place of G_Value_Top. The hidden siblings find ToB_Farbe
        /// checked when their Unchecked handlers run, so they stay off; no value is refreshed here.
        /// </summary>
        private void ToB_Farbe_Checked(object sender, RoutedEventArgs e)
        {
            if (ToB_Farbe.IsChecked.Value)
            {
                ToB_Helligkeit.IsChecked = false;
                ToB_Kontrast.IsChecked = false;

                ToB_Helligkeit.Visibility = Visibility.Hidden;
                ToB_Kontrast.Visibility = Visibility.Hidden;
                ToB_Invers.Visibility = Visibility.Visible;

                this.G_Value_Top.Visibility = Visibility.Hidden;
                this.G_FalschFarbe_Value_Top.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Unconditional reverse of ToB_Farbe_Checked, also used by ChangeSetupModus as a reset
        /// when ToB_Farbe was never checked. Checking ToB_Helligkeit and calling its handler
        /// directly refreshes TB_Top_Value even if it was already checked; ToB_Invers_Unchecked
        /// then clears Invers and repaints the colour buttons.
        /// </summary>
        private void ToB_Farbe_Unchecked(object sender, RoutedEventArgs e)
        {
            ToB_Helligkeit.Visibility = Visibility.Visible;
            ToB_Kontrast.Visibility = Visibility.Visible;
            ToB_Invers.Visibility = Visibility.Hidden;

            this.G_Value_Top.Visibility = Visibility.Visible;
            this.G_FalschFarbe_Value_Top.Visibility = Visibility.Hidden;

            this.ToB_Helligkeit.IsChecked = true;
            this.ToB_Helligkeit_Checked(sender, e);
            this.ToB_Invers_Unchecked(sender, e);
        }

        /// <summary>
        /// IsChecked is set first so a direct call from code gives the same result as a click;
        /// Invers is then read back from the toggle, so the field follows it, and the colour
        /// buttons are repainted.
        /// </summary>
        private void ToB_Invers_Checked(object sender, RoutedEventArgs e)
        {
            ToB_Invers.IsChecked = true;
            this.Invers = ToB_Invers.IsChecked.Value;
            this.ChangeColorButtons();
        }

        private void ToB_Invers_Unchecked(object sender, RoutedEventArgs e)
        {
            ToB_Invers.IsChecked = false;
            this.Invers = ToB_Invers.IsChecked.Value;
            this.ChangeColorButtons();
        }

        /// <summary>
        /// Paints the six colour-choice buttons from Invers. Each button's foreground and
        /// background colours are swapped between the two sets, and most borders reuse the
        /// foreground brush; the exceptions are BT_Farbe_BB in the inverted set with a yellow
        /// border, and BT_Farbe_BlW with yellow and BT_Farbe_BlY with black borders in the other
        /// set. Keep these brushes in step with the SetColor codes the click handlers send for the
        /// same Invers value.
        /// </summary>
        private void ChangeColorButtons()
        {
            if (this.Invers)
            {
                this.BT_Farbe_BW.Foreground = new SolidColorBrush(Colors.White);
                this.BT_Farbe_BW.Background = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BW.BorderBrush = this.BT_Farbe_BW.Foreground;

                this.BT_Farbe_BY.Foreground = new SolidColorBrush(Colors.Yellow);
                this.BT_Farbe_BY.Background = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BY.BorderBrush = this.BT_Farbe_BY.Foreground;

                this.BT_Farbe_BG.Foreground = new SolidColorBrush(Colors.Green);
                this.BT_Farbe_BG.Background = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BG.BorderBrush = this.BT_Farbe_BG.Foreground;

                this.BT_Farbe_BB.Foreground = new SolidColorBrush(Colors.Blue);
                this.BT_Farbe_BB.Background = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BB.BorderBrush = new SolidColorBrush(Colors.Yellow);

                this.BT_Farbe_BlW.Foreground = new SolidColorBrush(Colors.White);
                this.BT_Farbe_BlW.Background = new SolidColorBrush(Colors.Blue);
                this.BT_Farbe_BlW.BorderBrush = this.BT_Farbe_BlW.Foreground;

                this.BT_Farbe_BlY.Foreground = new SolidColorBrush(Colors.Yellow);
                this.BT_Farbe_BlY.Background = new SolidColorBrush(Colors.Blue);
                this.BT_Farbe_BlY.BorderBrush = this.BT_Farbe_BlY.Foreground;
            }
            else
            {
                this.BT_Farbe_BW.Foreground = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BW.Background = new SolidColorBrush(Colors.White);
                this.BT_Farbe_BW.BorderBrush = this.BT_Farbe_BW.Foreground;

                this.BT_Farbe_BY.Foreground = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BY.Background = new SolidColorBrush(Colors.Yellow);
                this.BT_Farbe_BY.BorderBrush = this.BT_Farbe_BY.Foreground;

                this.BT_Farbe_BG.Foreground = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BG.Background = new SolidColorBrush(Colors.Green);
                this.BT_Farbe_BG.BorderBrush = this.BT_Farbe_BG.Foreground;

                this.BT_Farbe_BB.Foreground = new SolidColorBrush(Colors.Black);
                this.BT_Farbe_BB.Background = new SolidColorBrush(Colors.Blue);
                this.BT_Farbe_BB.BorderBrush = this.BT_Farbe_BB.Foreground;

                this.BT_Farbe_BlW.Foreground = new SolidColorBrush(Colors.Blue);
                this.BT_Farbe_BlW.Background = new SolidColorBrush(Colors.White);
                this.BT_Farbe_BlW.BorderBrush = new SolidColorBrush(Colors.Yellow);

                this.BT_Farbe_BlY.Foreground = new SolidColorBrush(Colors.Blue);
                this.BT_Farbe_BlY.Background = new SolidColorBrush(Colors.Yellow);
                this.BT_Farbe_BlY.BorderBrush = new SolidColorBrush(Colors.Black);
            }
        }

        /// <summary>
        /// Bottom group of SM_Falschfarbe: ToB_Schwelle and ToB_Breite form a two-member radio
        /// pair. Checking one refreshes TB_Bottom_Value through a zero step for its value type and
        /// unchecks the other.
        /// </summary>
        private void ToB_Schwelle_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Schwelle.IsChecked.Value)
            {
                ChangeValue(0, eValueType.VT_Schwelle);
                this.ToB_Breite.IsChecked = false;
            }
        }

        private void ToB_Breite_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Breite.IsChecked.Value)
            {
                ChangeValue(0, eValueType.VT_Breite);
                this.ToB_Schwelle.IsChecked = false;
            }
        }

        /// <summary>
        /// Re-checks ToB_Schwelle when the user clicks it off while ToB_Breite is also off, so the
        /// bottom value buttons always find one of the pair selected.
        /// </summary>
        private void ToB_Schwelle_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Breite.IsChecked.Value)
            {
                this.ToB_Schwelle.IsChecked = true;
            }
        }

        private void ToB_Breite_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Schwelle.IsChecked.Value)
            {
                this.ToB_Breite.IsChecked = true;
            }
        }

        /// <summary>
        /// Sends a colour code to MyMenu that depends on Invers: 5 when inverted, 0 otherwise.
        /// Across the six BT_Farbe_ handlers the codes 0 through 11 each occur once, so every
        /// button and Invers state has its own code.
        /// </summary>
        private void BT_Farbe_BY_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.Invers)
                {
                    this.MainWindow.MyMenu.SetColor(5);
                }
                else
                {
                    this.MainWindow.MyMenu.SetColor(0);
                }
            }
        }

        private void BT_Farbe_BW_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.Invers)
                {
                    this.MainWindow.MyMenu.SetColor(6);
                }
                else
                {
                    this.MainWindow.MyMenu.SetColor(1);
                }
            }
        }

        private void BT_Farbe_BG_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.Invers)
                {
                    this.MainWindow.MyMenu.SetColor(4);
                }
                else
                {
                    this.MainWindow.MyMenu.SetColor(10);
                }
            }
        }

        private void BT_Farbe_BB_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.Invers)
                {
                    this.MainWindow.MyMenu.SetColor(3);
                }
                else
                {
                    this.MainWindow.MyMenu.SetColor(9);
                }
            }
        }

        private void BT_Farbe_BlW_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.Invers)
                {
                    this.MainWindow.MyMenu.SetColor(8);
                }
                else
                {
                    this.MainWindow.MyMenu.SetColor(7);
                }
            }
        }

        private void BT_Farbe_BlY_Click(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.Invers)
                {
                    this.MainWindow.MyMenu.SetColor(2);
                }
                else
                {
                    this.MainWindow.MyMenu.SetColor(11);
                }
            }
        }

        /// <summary>
        /// Selects ToB_Bildstabilisator_PK6 in the top stabiliser group with ToB_Belichtungszeit
        /// and ToB_Schaerfe: shows the level grid G_Stabilisator_Value_Top instead of G_Value_Top
        /// and the top ++/-- buttons, then unchecks the siblings. The MyMenu sync below runs even
        /// when the toggle is off, so a direct call from ChangeSetupModus refreshes the level
        /// toggles whenever MainWindow is set.
        /// </summary>
        private void ToB_Bildstabilisator_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Bildstabilisator_PK6.IsChecked.Value)
            {
                this.G_Stabilisator_Value_Top.Visibility = Visibility.Visible;
                this.G_Value_Top.Visibility = Visibility.Hidden;

                this.BT_Top_PlusPlus.Visibility = Visibility.Visible;
                this.BT_Top_MinusMinus.Visibility = Visibility.Visible;

                this.ToB_Schaerfe.IsChecked = false;
                this.ToB_Belichtungszeit.IsChecked = false;
            }

            if (this.MainWindow != null)
            {
                // MyMenu's Bildstabilisator value 0, 1, 2 or 3 selects Aus, Gering, Mittel or
                // Hoch; for example 2 checks ToB_Bildstabilisator_Mittel. Any other value leaves
                // the level toggles as they are.
                switch (this.MainWindow.MyMenu.GetValue(OSDMenu.e_Menupos.Bildstabilisator))
                {
                    case 0:
                        this.ToB_Bildstabilisator_Aus.IsChecked = true;
                        break;
                    case 1:
                        this.ToB_Bildstabilisator_Gering.IsChecked = true;
                        break;
                    case 2:
                        this.ToB_Bildstabilisator_Mittel.IsChecked = true;
                        break;
                    case 3:
                        this.ToB_Bildstabilisator_Hoch.IsChecked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Re-checks ToB_Bildstabilisator_PK6 only when both other members of the top stabiliser
        /// group are off.
        /// </summary>
        private void ToB_Bildstabilisator_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Belichtungszeit.IsChecked.Value)
            {
                if (!this.ToB_Schaerfe.IsChecked.Value)
                {
                    this.ToB_Bildstabilisator_PK6.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Switches the top area to the plain G_Value_Top box for VT_Belichtungszeit and hides the
        /// top ++/-- buttons, so only single steps are offered; TB_Top_Value is refreshed before
        /// the siblings are unchecked.
        /// </summary>
        private void ToB_Belichtungszeit_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Belichtungszeit.IsChecked.Value)
            {
                this.G_Stabilisator_Value_Top.Visibility = Visibility.Hidden;
                this.G_Value_Top.Visibility = Visibility.Visible;

                this.BT_Top_PlusPlus.Visibility = Visibility.Hidden;
                this.BT_Top_MinusMinus.Visibility = Visibility.Hidden;


                ChangeValue(0, eValueType.VT_Belichtungszeit);

                this.ToB_Bildstabilisator_PK6.IsChecked = false;
                this.ToB_Schaerfe.IsChecked = false;
            }
        }

        private void ToB_Belichtungszeit_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Bildstabilisator_PK6.IsChecked.Value)
            {
                if (!this.ToB_Schaerfe.IsChecked.Value)
                {
                    this.ToB_Belichtungszeit.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Same switch as ToB_Belichtungszeit_Checked, for VT_Schaerfe.
        /// </summary>
        private void ToB_Schaerfe_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Schaerfe.IsChecked.Value)
            {
                this.G_Stabilisator_Value_Top.Visibility = Visibility.Hidden;
                this.G_Value_Top.Visibility = Visibility.Visible;

                this.BT_Top_PlusPlus.Visibility = Visibility.Hidden;
                this.BT_Top_MinusMinus.Visibility = Visibility.Hidden;

                ChangeValue(0, eValueType.VT_Schaerfe);

                this.ToB_Bildstabilisator_PK6.IsChecked = false;
                this.ToB_Belichtungszeit.IsChecked = false;

            }
        }

        private void ToB_Schaerfe_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Belichtungszeit.IsChecked.Value)
            {
                if (!this.ToB_Bildstabilisator_PK6.IsChecked.Value)
                {
                    this.ToB_Schaerfe.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Bottom counterpart of the stabiliser toggle: ToB_Autofocus_PK6 shows G_Autofocus_Bottom
        /// and the bottom ++/-- buttons and unchecks ToB_Farbverstaerkung and ToB_Farbsaettigung.
        /// The MyMenu sync runs regardless of the toggle and checks ToB_AF_On or ToB_AF_Off from
        /// isAutoFocus(); ToB_AF_One_Push is never selected by it.
        /// </summary>
        private void ToB_Autofocus_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Autofocus_PK6.IsChecked.Value)
            {
                this.G_Value_Bottom.Visibility = Visibility.Hidden;
                this.G_Autofocus_Bottom.Visibility = Visibility.Visible;

                this.BT_Bottom_PlusPlus.Visibility = Visibility.Visible;
                this.BT_Bottom_MinusMinus.Visibility = Visibility.Visible;

                this.ToB_Farbverstaerkung.IsChecked = false;
                this.ToB_Farbsaettigung.IsChecked = false;

            }

            if (this.MainWindow != null)
            {
                if (this.MainWindow.MyMenu.isAutoFocus())
                    this.ToB_AF_On.IsChecked = true;
                else
                    this.ToB_AF_Off.IsChecked = true;
            }
        }

        private void ToB_Autofocus_PK6_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Farbverstaerkung.IsChecked.Value)
            {
                if (!this.ToB_Farbsaettigung.IsChecked.Value)
                {
                    this.ToB_Autofocus_PK6.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Shows G_Value_Bottom for VT_Farbverstaerkung, hides the autofocus grid and the bottom
        /// ++/-- buttons, refreshes TB_Bottom_Value with a zero step, then unchecks the two
        /// siblings.
        /// </summary>
        private void ToB_Farbverstaerkung_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Farbverstaerkung.IsChecked.Value)
            {
                this.G_Value_Bottom.Visibility = Visibility.Visible;
                this.G_Autofocus_Bottom.Visibility = Visibility.Hidden;

                this.BT_Bottom_PlusPlus.Visibility = Visibility.Hidden;
                this.BT_Bottom_MinusMinus.Visibility = Visibility.Hidden;

                ChangeValue(0, eValueType.VT_Farbverstaerkung);
                this.ToB_Autofocus_PK6.IsChecked = false;
                this.ToB_Farbsaettigung.IsChecked = false;

            }
        }

        private void ToB_Farbverstaerkung_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Autofocus_PK6.IsChecked.Value)
            {
                if (!this.ToB_Farbsaettigung.IsChecked.Value)
                {
                    this.ToB_Farbverstaerkung.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Same switch as ToB_Farbverstaerkung_Checked, for VT_Farbsaettigung.
        /// </summary>
        private void ToB_Farbsaettigung_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Farbsaettigung.IsChecked.Value)
            {
                this.G_Value_Bottom.Visibility = Visibility.Visible;
                this.G_Autofocus_Bottom.Visibility = Visibility.Hidden;

                this.BT_Bottom_PlusPlus.Visibility = Visibility.Hidden;
                this.BT_Bottom_MinusMinus.Visibility = Visibility.Hidden;

                ChangeValue(0, eValueType.VT_Farbsaettigung);

                this.ToB_Autofocus_PK6.IsChecked = false;
                this.ToB_Farbverstaerkung.IsChecked = false;
            }
        }

        private void ToB_Farbsaettigung_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Autofocus_PK6.IsChecked.Value)
            {
                if (!this.ToB_Farbverstaerkung.IsChecked.Value)
                {
                    this.ToB_Farbsaettigung.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Autofocus mode trio: ToB_AF_On, ToB_AF_Off and ToB_AF_One_Push. Turning it on unchecks
        /// the other two, tells MyMenu, puts af_on.png on the owner's BT_AutoFocus so the main
        /// window shows the same state, and calls MyUSBControlSetLED.
        /// </summary>
        private void ToB_AF_On_Checked(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.ToB_AF_On.IsChecked.Value)
                {
                    this.ToB_AF_Off.IsChecked = false;
                    this.ToB_AF_One_Push.IsChecked = false;
                    this.MainWindow.MyMenu.ChangeAutoFocus(true);

                    ImageSourceConverter c = new ImageSourceConverter();
                    ImageSource i = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_on.png");
                    System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                    image.Stretch = Stretch.Fill;
                    image.Source = i;

                    this.MainWindow.BT_AutoFocus.Content = image;
                    
                    this.MainWindow.MyUSBControlSetLED();
                }
            }
        }

        /// <summary>
        /// Mirror of ToB_AF_On_Checked with ChangeAutoFocus(false) and af_off.png.
        /// </summary>
        private void ToB_AF_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.ToB_AF_Off.IsChecked.Value)
                {
                    this.ToB_AF_On.IsChecked = false;
                    this.ToB_AF_One_Push.IsChecked = false;
                    this.MainWindow.MyMenu.ChangeAutoFocus(false);

                    ImageSourceConverter c = new ImageSourceConverter();
                    ImageSource i = (ImageSource)c.ConvertFromString("pack://application:,,/Images/af_off.png");
                    System.Windows.Controls.Image image = new System.Windows.Controls.Image();

                    image.Stretch = Stretch.Fill;
                    image.Source = i;

                    this.MainWindow.BT_AutoFocus.Content = image;

                    this.MainWindow.MyUSBControlSetLED();
                }
            }
        }

        /// <summary>
        /// One push leaves MyMenu's autofocus setting and the BT_AutoFocus image as they are and
        /// only calls MainWindow.AutoFocus_One_Push; the toggle stays checked until another member
        /// is chosen.
        /// </summary>
        private void ToB_AF_One_Push_Checked(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.ToB_AF_One_Push.IsChecked.Value)
                {
                    this.ToB_AF_On.IsChecked = false;
                    this.ToB_AF_Off.IsChecked = false;
                    this.MainWindow.AutoFocus_One_Push();
                }
            }
        }

        /// <summary>
        /// Re-checks ToB_AF_On only when neither other mode is checked, so clicking the active mode
        /// off does not leave the trio empty.
        /// </summary>
        private void ToB_AF_On_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_AF_Off.IsChecked.Value)
            {
                if (!this.ToB_AF_One_Push.IsChecked.Value)
                {
                    this.ToB_AF_On.IsChecked = true;
                }
            }
        }

        private void ToB_AF_Off_Unchecked(object sender, RoutedEventArgs e)
        {

            if (!this.ToB_AF_On.IsChecked.Value)
            {
                if (!this.ToB_AF_One_Push.IsChecked.Value)
                {
                    this.ToB_AF_Off.IsChecked = true;
                }
            }
        }

        private void ToB_AF_One_Push_Unchecked(object sender, RoutedEventArgs e)
        {

            if (!this.ToB_AF_On.IsChecked.Value)
            {
                if (!this.ToB_AF_Off.IsChecked.Value)
                {
                    this.ToB_AF_One_Push.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Four-level stabiliser group. Checking a level unchecks the other three and passes that
        /// level, together with MyMenu.Kamera, to SetBilstabilisator; this control does not choose
        /// the Kamera value itself.
        /// </summary>
        private void ToB_Bildstabilisator_Aus_Checked(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.ToB_Bildstabilisator_Aus.IsChecked.Value)
                {
                    this.ToB_Bildstabilisator_Gering.IsChecked = false;
                    this.ToB_Bildstabilisator_Mittel.IsChecked = false;
                    this.ToB_Bildstabilisator_Hoch.IsChecked = false;
                    this.MainWindow.MyMenu.SetBilstabilisator(this.MainWindow.MyMenu.Kamera, OSDMenu.e_Bildstabilisator.Aus);
                }
            }
        }

        private void ToB_Bildstabilisator_Gering_Checked(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.ToB_Bildstabilisator_Gering.IsChecked.Value)
                {
                    this.ToB_Bildstabilisator_Aus.IsChecked = false;
                    this.ToB_Bildstabilisator_Mittel.IsChecked = false;
                    this.ToB_Bildstabilisator_Hoch.IsChecked = false;
                    this.MainWindow.MyMenu.SetBilstabilisator(this.MainWindow.MyMenu.Kamera, OSDMenu.e_Bildstabilisator.Gering);
                }
            }
        }

        private void ToB_Bildstabilisator_Mittel_Checked(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.ToB_Bildstabilisator_Mittel.IsChecked.Value)
                {
                    this.ToB_Bildstabilisator_Aus.IsChecked = false;
                    this.ToB_Bildstabilisator_Gering.IsChecked = false;
                    this.ToB_Bildstabilisator_Hoch.IsChecked = false;
                    this.MainWindow.MyMenu.SetBilstabilisator(this.MainWindow.MyMenu.Kamera, OSDMenu.e_Bildstabilisator.Mittel);
                }
            }
        }

        private void ToB_Bildstabilisator_Hoch_Checked(object sender, RoutedEventArgs e)
        {
            if (this.MainWindow != null)
            {
                if (this.ToB_Bildstabilisator_Hoch.IsChecked.Value)
                {
                    this.ToB_Bildstabilisator_Aus.IsChecked = false;
                    this.ToB_Bildstabilisator_Gering.IsChecked = false;
                    this.ToB_Bildstabilisator_Mittel.IsChecked = false;
                    this.MainWindow.MyMenu.SetBilstabilisator(this.MainWindow.MyMenu.Kamera, OSDMenu.e_Bildstabilisator.Hoch);
                }
            }
        }

        /// <summary>
        /// All four level Unchecked handlers share one rule: a level re-checks itself only when all
        /// three others are off.
        /// </summary>
        private void ToB_Bildstabilisator_Aus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Bildstabilisator_Gering.IsChecked.Value)
            {
                if (!this.ToB_Bildstabilisator_Mittel.IsChecked.Value)
                {
                    if (!this.ToB_Bildstabilisator_Hoch.IsChecked.Value)
                    {
                        this.ToB_Bildstabilisator_Aus.IsChecked = true;
                    }
                }
            }
        }

        private void ToB_Bildstabilisator_Gering_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Bildstabilisator_Aus.IsChecked.Value)
            {
                if (!this.ToB_Bildstabilisator_Mittel.IsChecked.Value)
                {
                    if (!this.ToB_Bildstabilisator_Hoch.IsChecked.Value)
                    {
                        this.ToB_Bildstabilisator_Gering.IsChecked = true;
                    }
                }
            }
        }

        private void ToB_Bildstabilisator_Mittel_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Bildstabilisator_Aus.IsChecked.Value)
            {
                if (!this.ToB_Bildstabilisator_Gering.IsChecked.Value)
                {
                    if (!this.ToB_Bildstabilisator_Hoch.IsChecked.Value)
                    {
                        this.ToB_Bildstabilisator_Mittel.IsChecked = true;
                    }
                }
            }
        }

        private void ToB_Bildstabilisator_Hoch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Bildstabilisator_Aus.IsChecked.Value)
            {
                if (!this.ToB_Bildstabilisator_Gering.IsChecked.Value)
                {
                    if (!this.ToB_Bildstabilisator_Mittel.IsChecked.Value)
                    {
                        this.ToB_Bildstabilisator_Hoch.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the Optionen tab of the extra-options panel and unchecks the Hotkeys and Info
        /// tabs. When MainWindow is set it then loads every option toggle from MyMenu, even on a
        /// direct call with the tab already checked, so the panel shows MyMenu's state each time
        /// SM_Erweitert is rendered.
        /// </summary>
        private void ToB_Optionen_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Optionen.IsChecked.Value)
            {
                this.G_EO_Option.Visibility = Visibility.Visible;
                this.G_EO_Hotkeys.Visibility = Visibility.Hidden;
                this.G_EO_Info.Visibility = Visibility.Hidden;

                this.ToB_Hotkeys.IsChecked = false;
                this.ToB_Info.IsChecked = false;
            }

            if (this.MainWindow != null)
            {
                this.TB_IMG_Folder.Text = this.MainWindow.MyMenu.Save_Image_Folder;
                // ToB_Transparenz is reselected each time, making Transparenz the active
                // extra-option slider when the panel opens.
                this.ToB_Transparenz.IsChecked = true;

                if (this.MainWindow.MyMenu.OneTwo_Prim_Funktion)
                    this.ToB_12_Profile.IsChecked = true;
                else
                    this.ToB_12_Kamera.IsChecked = true;

                // Each MyMenu setting checks one toggle of its group; a PiP size other than 0, 1
                // or 2, or a position not listed, leaves that group as it was.
                switch (this.MainWindow.MyMenu.PiP_Position)
                {
                    case eKT_PIP.oben_links:
                        this.ToB_PIP_P_OL.IsChecked = true;
                        break;
                    case eKT_PIP.oben_rechts:
                        this.ToB_PIP_P_OR.IsChecked = true;
                        break;
                    case eKT_PIP.unten_links:
                        this.ToB_PIP_P_UL.IsChecked = true;
                        break;
                    case eKT_PIP.unten_rechts:
                        this.ToB_PIP_P_UR.IsChecked = true;
                        break;
                }

                switch (this.MainWindow.MyMenu.PiP_Size)
                {
                    case 0:
                        this.ToB_PIP_G_K.IsChecked = true;
                        break;
                    case 1:
                        this.ToB_PIP_G_M.IsChecked = true;
                        break;
                    case 2:
                        this.ToB_PIP_G_G.IsChecked = true;
                        break;
                }

                if (this.MainWindow.MyMenu.Profile3)
                    this.ToB_P3_An.IsChecked = true;
                else
                    this.ToB_P3_Aus.IsChecked = true;

                if (this.MainWindow.MyMenu.PowerManagement)
                    this.ToB_PMG_An.IsChecked = true;
                else
                    this.ToB_PMG_Aus.IsChecked = true;

                if (this.MainWindow.MyMenu.TabletModus)
                    this.ToB_TM_An.IsChecked = true;
                else
                    this.ToB_TM_Aus.IsChecked = true;
            }
        }

        /// <summary>
        /// Shows the hotkey grid and unchecks the other two tabs; the hotkey table is edited in
        /// place and written by BT_SaveHotkeys_Click.
        /// </summary>
        private void ToB_Hotkeys_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Hotkeys.IsChecked.Value)
            {
                this.G_EO_Option.Visibility = Visibility.Hidden;
                this.G_EO_Hotkeys.Visibility = Visibility.Visible;
                this.G_EO_Info.Visibility = Visibility.Hidden;

                this.ToB_Optionen.IsChecked = false;
                this.ToB_Info.IsChecked = false;
            }
        }

        private void ToB_Info_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Info.IsChecked.Value)
            {
                this.G_EO_Option.Visibility = Visibility.Hidden;
                this.G_EO_Hotkeys.Visibility = Visibility.Hidden;
                this.G_EO_Info.Visibility = Visibility.Visible;

                this.ToB_Optionen.IsChecked = false;
                this.ToB_Hotkeys.IsChecked = false;
            }
        }

        /// <summary>
        /// The three tab Unchecked handlers re-check the tab clicked off only when no other tab is
        /// checked.
        /// </summary>
        private void ToB_Optionen_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Hotkeys.IsChecked.Value)
            {
                if (!this.ToB_Info.IsChecked.Value)
                    this.ToB_Optionen.IsChecked = true;
            }
        }

        private void ToB_Hotkeys_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Optionen.IsChecked.Value)
            {
                if (!this.ToB_Info.IsChecked.Value)
                    this.ToB_Hotkeys.IsChecked = true;
            }
        }

        private void ToB_Info_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Optionen.IsChecked.Value)
            {
                if (!this.ToB_Hotkeys.IsChecked.Value)
                    this.ToB_Info.IsChecked = true;
            }
        }

        /// <summary>
        /// Extra-option pair: ToB_Transparenz and ToB_Groesse switch between G_Transparenz and
        /// G_Groesse and refresh the matching box with a zero step. The EO step buttons are bound
        /// to fixed value types instead: BT_EO_Plus and BT_EO_Minus change VT_Groesse,
        /// BT_EO_PlusPlus and BT_EO_MinusMinus change VT_Transparenz.
        /// </summary>
        private void ToB_Transparenz_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Transparenz.IsChecked.Value)
            {
                this.ToB_Groesse.IsChecked = false;
                this.G_Groesse.Visibility = Visibility.Hidden;
                this.G_Transparenz.Visibility = Visibility.Visible;
                ChangeValue(0, eValueType.VT_Transparenz);
            }
        }

        private void ToB_Groesse_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_Groesse.IsChecked.Value)
            {
                this.ToB_Transparenz.IsChecked = false;
                this.G_Groesse.Visibility = Visibility.Visible;
                this.G_Transparenz.Visibility = Visibility.Hidden;
                ChangeValue(0, eValueType.VT_Groesse);
            }
        }

        private void ToB_Transparenz_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Groesse.IsChecked.Value)
            {
                this.ToB_Transparenz.IsChecked = true;
            }
        }

        private void ToB_Groesse_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_Transparenz.IsChecked.Value)
            {
                this.ToB_Groesse.IsChecked = true;
            }
        }

        /// <summary>
        /// Writes the pair choice to MyMenu.OneTwo_Prim_Funktion: true for ToB_12_Profile, false
        /// for ToB_12_Kamera, the same mapping ToB_Optionen_Checked reads back.
        /// </summary>
        private void ToB_12_Profile_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_12_Profile.IsChecked.Value)
            {
                this.ToB_12_Kamera.IsChecked = false;
                this.MainWindow.MyMenu.OneTwo_Prim_Funktion = true;
            }
        }

        private void ToB_12_Kamera_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_12_Kamera.IsChecked.Value)
            {
                this.ToB_12_Profile.IsChecked = false;
                this.MainWindow.MyMenu.OneTwo_Prim_Funktion = false;
            }
        }

        private void ToB_12_Profile_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_12_Kamera.IsChecked.Value)
            {
                this.ToB_12_Profile.IsChecked = true;
            }
        }

        private void ToB_12_Kamera_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_12_Profile.IsChecked.Value)
            {
                this.ToB_12_Kamera.IsChecked = true;
            }
        }

        /// <summary>
        /// PiP position group of four. Each Checked handler unchecks the other three and writes its
        /// eKT_PIP corner to MyMenu.PiP_Position; each Unchecked handler restores its corner when
        /// the other three are all off.
        /// </summary>
        private void ToB_PIP_P_OL_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PIP_P_OL.IsChecked.Value)
            {
                this.ToB_PIP_P_OR.IsChecked = false;
                this.ToB_PIP_P_UL.IsChecked = false;
                this.ToB_PIP_P_UR.IsChecked = false;

                this.MainWindow.MyMenu.PiP_Position = eKT_PIP.oben_links;
            }
        }

        private void ToB_PIP_P_OR_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PIP_P_OR.IsChecked.Value)
            {
                this.ToB_PIP_P_OL.IsChecked = false;
                this.ToB_PIP_P_UL.IsChecked = false;
                this.ToB_PIP_P_UR.IsChecked = false;

                this.MainWindow.MyMenu.PiP_Position = eKT_PIP.oben_rechts;
            }
        }

        private void ToB_PIP_P_UL_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PIP_P_UL.IsChecked.Value)
            {
                this.ToB_PIP_P_OL.IsChecked = false;
                this.ToB_PIP_P_OR.IsChecked = false;
                this.ToB_PIP_P_UR.IsChecked = false;

                this.MainWindow.MyMenu.PiP_Position = eKT_PIP.unten_links;
            }
        }

        private void ToB_PIP_P_UR_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PIP_P_UR.IsChecked.Value)
            {
                this.ToB_PIP_P_OL.IsChecked = false;
                this.ToB_PIP_P_OR.IsChecked = false;
                this.ToB_PIP_P_UL.IsChecked = false;

                this.MainWindow.MyMenu.PiP_Position = eKT_PIP.unten_rechts;
            }
        }

        private void ToB_PIP_P_OL_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PIP_P_OR.IsChecked.Value)
            {
                if (!this.ToB_PIP_P_UL.IsChecked.Value)
                {
                    if (!this.ToB_PIP_P_UR.IsChecked.Value)
                    {
                        this.ToB_PIP_P_OL.IsChecked = true;
                    }
                }
            }
        }

        private void ToB_PIP_P_OR_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PIP_P_OL.IsChecked.Value)
            {
                if (!this.ToB_PIP_P_UL.IsChecked.Value)
                {
                    if (!this.ToB_PIP_P_UR.IsChecked.Value)
                    {
                        this.ToB_PIP_P_OR.IsChecked = true;
                    }
                }
            }
        }

        private void ToB_PIP_P_UL_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PIP_P_OL.IsChecked.Value)
            {
                if (!this.ToB_PIP_P_OR.IsChecked.Value)
                {
                    if (!this.ToB_PIP_P_UR.IsChecked.Value)
                    {
                        this.ToB_PIP_P_UL.IsChecked = true;
                    }
                }
            }
        }

        private void ToB_PIP_P_UR_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PIP_P_OL.IsChecked.Value)
            {
                if (!this.ToB_PIP_P_OR.IsChecked.Value)
                {
                    if (!this.ToB_PIP_P_UL.IsChecked.Value)
                    {
                        this.ToB_PIP_P_UR.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// PiP size group: ToB_PIP_G_K writes 0, ToB_PIP_G_M 1 and ToB_PIP_G_G 2, the numbers
        /// ToB_Optionen_Checked maps back to these toggles.
        /// </summary>
        private void ToB_PIP_G_K_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PIP_G_K.IsChecked.Value)
            {
                this.ToB_PIP_G_M.IsChecked = false;
                this.ToB_PIP_G_G.IsChecked = false;
                this.MainWindow.MyMenu.PiP_Size = 0;
            }
        }

        private void ToB_PIP_G_M_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PIP_G_M.IsChecked.Value)
            {
                this.ToB_PIP_G_K.IsChecked = false;
                this.ToB_PIP_G_G.IsChecked = false;
                this.MainWindow.MyMenu.PiP_Size = 1;
            }
        }

        private void ToB_PIP_G_G_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PIP_G_G.IsChecked.Value)
            {
                this.ToB_PIP_G_K.IsChecked = false;
                this.ToB_PIP_G_M.IsChecked = false;
                this.MainWindow.MyMenu.PiP_Size = 2;
            }
        }

        private void ToB_PIP_G_K_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PIP_G_M.IsChecked.Value)
            {
                if (!this.ToB_PIP_G_G.IsChecked.Value)
                {
                    this.ToB_PIP_G_K.IsChecked = true;
                }
            }
        }

        private void ToB_PIP_G_M_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PIP_G_K.IsChecked.Value)
            {
                if (!this.ToB_PIP_G_G.IsChecked.Value)
                {
                    this.ToB_PIP_G_M.IsChecked = true;
                }
            }
        }

        private void ToB_PIP_G_G_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PIP_G_K.IsChecked.Value)
            {
                if (!this.ToB_PIP_G_M.IsChecked.Value)
                {
                    this.ToB_PIP_G_G.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// The On/off pairs for MyMenu.Profile3, PowerManagement and TabletModus share one pattern:
        /// the An toggle writes true, the Aus toggle false, and each Unchecked handler re-checks
        /// its own toggle while the partner is off.
        /// </summary>
        private void ToB_P3_An_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_P3_An.IsChecked.Value)
            {
                this.ToB_P3_Aus.IsChecked = false;
                this.MainWindow.MyMenu.Profile3 = true;
            }
        }

        private void ToB_P3_Aus_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_P3_Aus.IsChecked.Value)
            {
                this.ToB_P3_An.IsChecked = false;
                this.MainWindow.MyMenu.Profile3 = false;
            }
        }

        private void ToB_P3_An_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_P3_Aus.IsChecked.Value)
            {
                this.ToB_P3_An.IsChecked = true;
            }
        }

        private void ToB_P3_Aus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_P3_An.IsChecked.Value)
            {
                this.ToB_P3_Aus.IsChecked = true;
            }
        }

        /// <summary>
        /// Same An/Aus pattern, writing MyMenu.PowerManagement.
        /// </summary>
        private void ToB_PMG_An_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PMG_An.IsChecked.Value)
            {
                this.ToB_PMG_Aus.IsChecked = false;
                this.MainWindow.MyMenu.PowerManagement = true;
            }
        }

        private void ToB_PMG_Aus_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_PMG_Aus.IsChecked.Value)
            {
                this.ToB_PMG_An.IsChecked = false;
                this.MainWindow.MyMenu.PowerManagement = false;
            }
        }

        private void ToB_PMG_An_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PMG_Aus.IsChecked.Value)
            {
                this.ToB_PMG_An.IsChecked = true;
            }
        }

        private void ToB_PMG_Aus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_PMG_An.IsChecked.Value)
            {
                this.ToB_PMG_Aus.IsChecked = true;
            }
        }

        /// <summary>
        /// Same An/Aus pattern, writing MyMenu.TabletModus.
        /// </summary>
        private void ToB_TM_An_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_TM_An.IsChecked.Value)
            {
                this.ToB_TM_Aus.IsChecked = false;
                this.MainWindow.MyMenu.TabletModus = true;
            }
        }

        private void ToB_TM_Aus_Checked(object sender, RoutedEventArgs e)
        {
            if (this.ToB_TM_Aus.IsChecked.Value)
            {
                this.ToB_TM_An.IsChecked = false;
                this.MainWindow.MyMenu.TabletModus = false;
            }
        }

        private void ToB_TM_An_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_TM_Aus.IsChecked.Value)
            {
                this.ToB_TM_An.IsChecked = true;
            }
        }

        private void ToB_TM_Aus_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.ToB_TM_An.IsChecked.Value)
            {
                this.ToB_TM_Aus.IsChecked = true;
            }
        }

        /// <summary>
        /// Opens the help file named by the ExpertControl_HelpFile resource, relative to the folder
        /// of the application assembly. GetDirectoryName returns that folder without a trailing
        /// separator, so the resource string must begin with one for the path to resolve. Any
        /// SystemException, such as a missing resource or a file that cannot be started, is caught
        /// and ignored, and the click then has no visible effect.
        /// </summary>
        private void BT_Help_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string Pfad = System.IO.Path.GetDirectoryName(Application.ResourceAssembly.Location);

                Pfad += this.Resources["ExpertControl_HelpFile"].ToString();
                System.Diagnostics.Process.Start(Pfad);
            }
            catch (System.SystemException)
            {}
        }

        private void BT_FactoryReset_Click(object sender, RoutedEventArgs e)
        {
            // Resets only after the user answers Yes; No is the dialog's default button, so
            // pressing Enter cancels.
            if (MessageBoxResult.Yes == MessageBox.Show(this.Resources["ExpertControl_FacortyReset_Message"].ToString(), this.Resources["ExpertControl_FacortyReset_Caption"].ToString(), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No))
            {
                this.MainWindow.MyMenu.FactoryReset();
            }
        }

        private void BT_SearchUpdates_Click(object sender, RoutedEventArgs e)
        {
            // Creates a new updater for each click, bound to the owner window, and starts
            // DoUpdate.
            Tellevio.Update.TellevioUpdater MyTellevioUpdater = new Tellevio.Update.TellevioUpdater(this.MainWindow);
            MyTellevioUpdater.DoUpdate();
        }

        /// <summary>
        /// Starts a process for the hyperlink's NavigateUri, which setResourceDictionary filled
        /// from the dictionary, and marks the event handled so the hyperlink does not also navigate
        /// inside WPF.
        /// </summary>
        private void HelpLink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink myHyperlink = (Hyperlink)sender;
            string navigateUri = myHyperlink.NavigateUri.ToString();
            Process.Start(new ProcessStartInfo(navigateUri));
            e.Handled = true;
        }

        private void BT_SaveHotkeys_Click(object sender, RoutedEventArgs e)
        {
            this.MainWindow.MyHotkeys.SaveHotkeys();
        }

        /// <summary>
        /// Before an edit in any column whose display index is not 3, passes the row's DataContext
        /// and a PropertyChangedEventArgs with an empty name to MyHotkeys.PropertyChanged. Display
        /// index follows the visible column order, so moving columns changes which column is
        /// exempt.
        /// </summary>
        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (e.Column.DisplayIndex != 3)
                this.MainWindow.MyHotkeys.PropertyChanged(e.Row.DataContext, new System.ComponentModel.PropertyChangedEventArgs(""));
        }

        /// <summary>
        /// Opens a folder picker seeded with MyMenu.Save_Image_Folder; only an OK result updates
        /// both the text box and MyMenu, so cancelling changes neither.
        /// </summary>
        private void BT_IMG_Folder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog _FBD = new System.Windows.Forms.FolderBrowserDialog();

            _FBD.SelectedPath = this.MainWindow.MyMenu.Save_Image_Folder;
            System.Windows.Forms.DialogResult result = _FBD.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.TB_IMG_Folder.Text = _FBD.SelectedPath;
                this.MainWindow.MyMenu.Save_Image_Folder = _FBD.SelectedPath;
            }
        }

        /// <summary>
        /// Imports a configuration by copying the chosen XML file over einstellungen.xml in a fixed
        /// subfolder of the user's Personal folder, then has MyMenu reload its profile data and
        /// load profile 1. The copy comes before LoadProfilData so the reload runs after the file
        /// has been replaced.
        /// </summary>
        private void BT_LoadConfig_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog _OFD = new System.Windows.Forms.OpenFileDialog();
            _OFD.DefaultExt = ".xml";
            _OFD.Filter = "Vision7 Konfigurations Datei (*.xml;)|*.xml";
            // Starts browsing in the same fixed subfolder that holds einstellungen.xml; FileName
            // is cleared so no earlier name is proposed.
            _OFD.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\";
            _OFD.FileName = "";

            System.Windows.Forms.DialogResult result = _OFD.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // The third argument allows overwriting, so the current einstellungen.xml is
                // replaced without a prompt.
                File.Copy(_OFD.FileName, System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\einstellungen.xml",true);
                this.MainWindow.MyMenu.LoadProfilData();
                this.MainWindow.MyMenu.Load_Profile(1);
            }
        }

        /// <summary>
        /// Exports the settings file. SaveProfil(AktProfil) runs before the dialog opens, so it
        /// happens even if the user cancels; on OK, einstellungen.xml is copied to the chosen path
        /// after the dialog's own overwrite prompt.
        /// </summary>
        private void BT_SaveConfig_Click(object sender, RoutedEventArgs e)
        {
            this.MainWindow.SaveProfil(this.MainWindow.AktProfil);

            System.Windows.Forms.SaveFileDialog _SFD = new System.Windows.Forms.SaveFileDialog();
            _SFD.DefaultExt = ".xml";
            _SFD.OverwritePrompt = true;
            _SFD.Filter = "Vision7 Konfigurations Datei (*.xml;)|*.xml";
            _SFD.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\";
            _SFD.FileName = "";
            System.Windows.Forms.DialogResult result = _SFD.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Copy direction is the reverse of BT_LoadConfig_Click: from the settings file to
                // the chosen target.
                File.Copy(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tellevio\\Vision7\\einstellungen.xml",_SFD.FileName, true);
            }
        }

        #region ButtonEvents
        /* ************************************************************ Erweiterte Optionen ************************************************ */

        private void BT_EO_Minus_Click(object sender, RoutedEventArgs e)
        {
            // Extra-option step buttons act only in SM_Erweitert and ignore clicks in every other
            // layout; BT_EO_Minus and BT_EO_Plus step VT_Groesse by 1, shown in TB_EO_Value.
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ChangeValue(-1, eValueType.VT_Groesse);
                    break;
            }
        }

        private void BT_EO_Plus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ChangeValue(1, eValueType.VT_Groesse);
                    break;
            }
        }

        /// <summary>
        /// Press half of the hold-to-repeat mechanism: stores the step kind and value type, then
        /// restarts ButtonTimer. Stop before Start resets the interval, so the first repeat comes a
        /// full 150 ms after this press even if the timer was already running. Outside SM_Erweitert
        /// ValueType keeps its previous value.
        /// </summary>
        private void BT_EO_Minus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Minus;

            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Groesse;
                    break;
            }

            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_EO_Plus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Plus;

            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Groesse;
                    break;
            }

            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }
               
        /// <summary>
        /// Touch counterpart of BT_EO_Minus_PreviewMouseDown with the same effect; BT_TouchUp ends
        /// the repeat.
        /// </summary>
        private void BT_EO_Minus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Minus;


            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Groesse;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }
        
        private void BT_EO_Plus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Plus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Groesse;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        /// <summary>
        /// The double-step EO buttons change VT_Transparenz in steps of 10, and the result lands in
        /// TB_EO_Transparenz_Value.
        /// </summary>
        private void BT_EO_MinusMinus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ChangeValue(-10, eValueType.VT_Transparenz);
                    break;
            }
        }

        private void BT_EO_PlusPlus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ChangeValue(10, eValueType.VT_Transparenz);
                    break;
            }
        }

        /// <summary>
        /// Repeat setup for VT_Transparenz with BT_MinusMinus, so each tick subtracts 10 until
        /// release.
        /// </summary>
        private void BT_EO_MinusMinus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_MinusMinus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Transparenz;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_EO_PlusPlus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_PlusPlus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Transparenz;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }
                
        private void BT_EO_MinusMinus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_MinusMinus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Transparenz;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_EO_PlusPlus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_PlusPlus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Erweitert:
                    this.ValueType = eValueType.VT_Transparenz;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }
        /* ************************************************************ Oberer Regler  ************************************************ */

        private void BT_Top_MinusMinus_Click(object sender, RoutedEventArgs e)
        {
            // Top-slider click: the target depends on the layout and the top toggles. SM_Echtfarbe
            // uses VT_Helligkeit; SM_Falschfarbe uses VT_Kontrast_Farbe or VT_Helligkeit_Farbe,
            // and nothing while ToB_Farbe is selected; the PK6 layouts use VT_Belichtungszeit or
            // VT_Schaerfe, and nothing while ToB_Bildstabilisator_PK6 is selected. MKI,
            // SM_Erweitert and SM_None layouts ignore the click. The top Click, PreviewMouseDown
            // and TouchDown handlers all repeat this selection, so a change must be made in each.
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(-10, eValueType.VT_Helligkeit);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Kontrast_Farbe);
                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Helligkeit_Farbe);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:
                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Belichtungszeit);
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Schaerfe);
                    break;
            }
        }

        private void BT_Top_Minus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(-1, eValueType.VT_Helligkeit);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Kontrast_Farbe);
                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Helligkeit_Farbe);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Belichtungszeit);
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Schaerfe);
                    break;
            }
        }

        private void BT_Top_Plus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(1, eValueType.VT_Helligkeit);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Kontrast_Farbe);
                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Helligkeit_Farbe);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Belichtungszeit);
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Schaerfe);
                    break;
            }
        }

        /// <summary>
        /// Example: in SM_Falschfarbe with ToB_Kontrast checked this calls ChangeValue(10,
        /// VT_Kontrast_Farbe), and the returned string lands in TB_Top_Value.
        /// </summary>
        private void BT_Top_PlusPlus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(10, eValueType.VT_Helligkeit);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Kontrast_Farbe);
                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Helligkeit_Farbe);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Belichtungszeit);
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Schaerfe);
                    break;
            }
        }

        /// <summary>
        /// Same value selection as the top Click handlers, stored in ValueType for ButtonTimer_Tick
        /// instead of applied at once; when no case matches, ValueType keeps its previous value,
        /// VT_none after a release.
        /// </summary>
        private void BT_Top_MinusMinus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_MinusMinus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;
                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;
                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Top_Minus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Minus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;

                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Top_Plus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Plus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;

                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        /// <summary>
        /// Example: holding this button for half a second in SM_Echtfarbe stores VT_Helligkeit, and
        /// ticks at 150, 300 and 450 ms each call ChangeValue(10), adding 30 before release, plus
        /// whatever step the Click handler applies.
        /// </summary>
        private void BT_Top_PlusPlus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_PlusPlus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;

                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        /// <summary>
        /// The four top TouchDown handlers copy the mouse press handlers line for line, so touch
        /// and mouse holds repeat the same value.
        /// </summary>
        private void BT_Top_MinusMinus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_MinusMinus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;

                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Top_Minus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Minus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;

                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Top_Plus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Plus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;

                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Top_PlusPlus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_PlusPlus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Helligkeit;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Kontrast.IsChecked.Value)
                        this.ValueType = eValueType.VT_Kontrast_Farbe;

                    else if (this.ToB_Helligkeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Helligkeit_Farbe;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:
                case e_SetupModus.SM_Stab_Falschfarbe_PK6:

                    if (this.ToB_Belichtungszeit.IsChecked.Value)
                        this.ValueType = eValueType.VT_Belichtungszeit;
                    else if (this.ToB_Schaerfe.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schaerfe;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        /* ************************************************************ Unterer Regler  ************************************************ */

        private void BT_Bottom_MinusMinus_Click(object sender, RoutedEventArgs e)
        {
            // Bottom-slider click: SM_Echtfarbe uses VT_Kontrast, SM_Falschfarbe VT_Schwelle or
            // VT_Breite, and SM_Stab_Echtfarbe_PK6 VT_Farbsaettigung or VT_Farbverstaerkung,
            // changing nothing while ToB_Autofocus_PK6 is selected. SM_Stab_Falschfarbe_PK6, which
            // shows the MKI bottom grid, has no case here, so these buttons change nothing in that
            // layout, nor in MKI, SM_Erweitert or SM_None.
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(-10, eValueType.VT_Kontrast);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Schwelle);
                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Breite);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Farbsaettigung);
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ChangeValue(-10, eValueType.VT_Farbverstaerkung);
                    break;
            }
        }

        private void BT_Bottom_Minus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(-1, eValueType.VT_Kontrast);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Schwelle);
                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Breite);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Farbsaettigung);
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ChangeValue(-1, eValueType.VT_Farbverstaerkung);
                    break;
            }
        }

        private void BT_Bottom_Plus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(1, eValueType.VT_Kontrast);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Schwelle);
                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Breite);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Farbsaettigung);
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ChangeValue(1, eValueType.VT_Farbverstaerkung);
                    break;
            }
        }

        /// <summary>
        /// Example: in SM_Echtfarbe this calls ChangeValue(10, VT_Kontrast), and the returned
        /// string lands in TB_Bottom_Value.
        /// </summary>
        private void BT_Bottom_PlusPlus_Click(object sender, RoutedEventArgs e)
        {
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ChangeValue(10, eValueType.VT_Kontrast);
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Schwelle);
                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Breite);

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Farbsaettigung);
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ChangeValue(10, eValueType.VT_Farbverstaerkung);
                    break;
            }
        }

        /// <summary>
        /// Stores the bottom value type for the timer, with the same mode and toggle rules as the
        /// bottom Click handlers; an unmatched layout keeps the previous ValueType.
        /// </summary>
        private void BT_Bottom_MinusMinus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_MinusMinus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Bottom_Minus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Minus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Bottom_Plus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Plus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Bottom_PlusPlus_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.ButtonType = eButtonType.BT_PlusPlus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        /// <summary>
        /// The four bottom TouchDown handlers copy the mouse press handlers line for line.
        /// </summary>
        private void BT_Bottom_MinusMinus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_MinusMinus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Bottom_Minus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Minus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Bottom_Plus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_Plus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        private void BT_Bottom_PlusPlus_TouchDown(object sender, TouchEventArgs e)
        {
            this.ButtonType = eButtonType.BT_PlusPlus;
            switch (this.SetupModus)
            {
                case e_SetupModus.SM_Echtfarbe:
                    this.ValueType = eValueType.VT_Kontrast;
                    break;
                case e_SetupModus.SM_Falschfarbe:
                    if (this.ToB_Schwelle.IsChecked.Value)
                        this.ValueType = eValueType.VT_Schwelle;

                    else if (this.ToB_Breite.IsChecked.Value)
                        this.ValueType = eValueType.VT_Breite;

                    break;
                case e_SetupModus.SM_Stab_Echtfarbe_PK6:

                    if (this.ToB_Farbsaettigung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbsaettigung;
                    else if (this.ToB_Farbverstaerkung.IsChecked.Value)
                        this.ValueType = eValueType.VT_Farbverstaerkung;
                    break;
            }
            this.ButtonTimer.Stop();
            this.ButtonTimer.Start();
        }

        /* ************************************************************ AllgemeinButton ************************************************s */

        private void BT_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Release half of the hold mechanism: clears ButtonType and ValueType and stops
            // ButtonTimer, so no further tick applies a step. A press released before the first
            // 150 ms tick changes the value only through the button's Click handler.
            this.ButtonType = eButtonType.BT_none;
            this.ValueType = eValueType.VT_none;
            this.ButtonTimer.Stop();
        }

        private void BT_TouchUp(object sender, TouchEventArgs e)
        {
            // Touch release, with the same effect as BT_PreviewMouseUp.
            this.ButtonType = eButtonType.BT_none;
            this.ValueType = eValueType.VT_none;
            this.ButtonTimer.Stop();
        }

        #endregion
    }
}
