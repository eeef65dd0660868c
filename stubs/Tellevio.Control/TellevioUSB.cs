// STAND-IN for the Tellevio USB key panel (a device with keys and one LED). No panel is attached
// here, so no key is ever reported; the LED state is only kept.
using System;

namespace Tellevio.Control
{
    public enum eApp
    {
        Vision7
    }

    public enum eLED
    {
        On,
        Off,
        Blink
    }

    public enum e_TellevioKey
    {
        Plus,
        Minus,
        Released,
        Rotate,
        Menu,
        SaveImage,
        AutoFocus,
        Modus,
        Camera,
        SplitScreen
    }

    public delegate void KeyPressedEventHandler(e_TellevioKey Key);

    public class TellevioUSB : IDisposable
    {
        /// <summary>
        /// Raised, on a thread of the panel, for every key press and release.
        /// </summary>
        public event KeyPressedEventHandler KeyPressed;

        private eApp App;
        private eLED LED;

        public TellevioUSB(eApp app, eLED led)
        {
            App = app;
            LED = led;
        }

        public void setLEDStatus(eLED led)
        {
            LED = led;
        }

        public void Dispose()
        {
            KeyPressed = null;
        }
    }
}
