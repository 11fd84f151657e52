namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// One package entry of the software lookup reply (and of HpPsdrAppConfig.json's
    /// discreteDriverPackageInfo), as read from JSON.
    /// </summary>
    internal class SoftwareLookupPackageData
    {
        public string Title { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string FtpURL { get; set; }
        public string HelpURL { get; set; }
        public string Identifier { get; set; }
        public string PID { get; set; }
        public string ModelName { get; set; }
    }
}
