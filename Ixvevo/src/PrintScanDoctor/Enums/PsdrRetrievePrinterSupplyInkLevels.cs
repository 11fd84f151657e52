/*
 * Holds ink levels read from a printer, together with a result code and a message, for the caller
 * to read.
 */
namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// Ink levels in percent. A mono printer reports only BlackInkLevel.
    /// </summary>
    public class PsdrRetrievePrinterSupplyInkLevels
    {
        public enum DeviceColorType
        {
            MONO,
            COLOR,
        }

        public DeviceColorType eColorType { get; set; }
        public int BlackInkLevel { get; set; }
        public int CyanInkLevel { get; set; }
        public int MegentaInkLevel { get; set; }
        public int YellowInkLevel { get; set; }
        public string result { get; set; }
        public string message { get; set; }

        public PsdrRetrievePrinterSupplyInkLevels()
        {
            // A new instance reports MONO with all four levels at 0, so the colour levels stay 0
            // unless they are set; result and message start empty rather than null.
            eColorType = DeviceColorType.MONO;
            result = "";
            message = "";
        }
    }
}
