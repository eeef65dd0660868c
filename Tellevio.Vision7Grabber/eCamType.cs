/*
 * Names the camera types as an enum with implicit values 0 through 4.
 */
namespace Tellevio.Vision7Grabber
{
    public enum eCamType
    {
        /// <summary>
        /// Zero, so an unset eCamType defaults to CT_None.
        /// </summary>
        CT_None,
        CT_Logitech_C930e,
        CT_Logitech_C615,
        CT_Logitech_C920,
        CT_CCU5
    }
}
