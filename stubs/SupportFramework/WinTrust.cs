// Stand-in for the support framework's signature check (HP.SupportFramework.Common.Security.WinTrust), called by
// SelvoNia.AWS before it loads a library from disk. The check stays in force: this machine has no trust
// provider that could vouch for a maker's signature, so no file passes.
namespace HP.SupportFramework.Common.Security
{
    /// <summary>
    /// Verifies the maker's signature on a file.
    /// </summary>
    public static class WinTrust
    {
        /// <summary>
        /// True only for a file whose maker's signature is verified; nothing can be verified here, so false.
        /// </summary>
        public static bool VerifyHPSignature(string filePath)
        {
            return false;
        }
    }
}
