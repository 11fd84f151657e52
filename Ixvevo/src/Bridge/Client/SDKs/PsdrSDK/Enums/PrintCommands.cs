namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums
{
    /// <summary>
    /// Commands that change a print queue's state; each value is the PsdrService command code.
    /// </summary>
    public enum PrintCommands : uint
    {
        Resume = 2,
        SetOnline = 3,
        UncheckUseOffline = 4,
        PurgeJobs = 21
    }
}
