namespace Ixvevo.DataCollection.Enums
{
    /// <summary>
    /// Values the LEDM getters start from or report.
    /// </summary>
    static class DataCollectionDefaultValues
    {
        public const string Unknown = Constants.UnKnown;
        public const string Usb = Constants.Usb;
        public const string Both = "both";
        public const string Connected = "connected";
    }
}
