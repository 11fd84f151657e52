namespace Ixvevo.Bridge.Client.SDKs.WindowsRegistrySDK.Enums
{
    /// <summary>
    /// Data type of a registry value, numbered as Windows' REG_* types; REG_NONE when the value
    /// does not exist.
    /// </summary>
    public enum RegistryValueDataTypes
    {
        REG_NONE = 0,
        REG_SZ = 1,
        REG_EXPAND_SZ = 2,
        REG_BINARY = 3,
        REG_DWORD = 4,
        REG_MULTI_SZ = 7,
        REG_QWORD = 11
    }
}
