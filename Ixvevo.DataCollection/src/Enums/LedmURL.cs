namespace Ixvevo.DataCollection.Enums
{
    /// <summary>
    /// LEDM resource paths appended to "https://" + address, and the markers searched for in the
    /// firmware update document; joined from <see cref="Constants"/> where it names them.
    /// </summary>
    static class LedmURL
    {
        public const string ProductConfig = Constants.productConfigDynUri;
        public const string Adapter = Constants.adapters;
        public const string ActiveProfiles = Constants.ProfilesActive;
        public const string Protocol = Constants.Protocols;
        public const string IoMgmtConfig = Constants.IOConfigUri;
        public const string FirmwareUpdateDyn = "/FirmwareUpdate/FirmwareUpdateDyn.xml";
        public const string WebFWUpdate = "WebFWUpdate";
        public const string WebFWUpdateConfig = "/FirmwareUpdate/WebFWUpdate/Config";
        public const string FWUpdateJob = "FWUpdateJob";
        public const string FWUpdateJobConfig = "/FirmwareUpdate/FWUpdateJob/Config";
    }
}
