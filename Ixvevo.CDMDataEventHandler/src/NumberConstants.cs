namespace Ixvevo.CDMDataEventHandler
{
    /// <summary>
    /// Numbers the schemas and trackers share.
    /// </summary>
    internal static class NumberConstants
    {
        /// <summary>
        /// Ticks in a millisecond.
        /// </summary>
        internal const int TEN_THOUSAND = 10000;

        /// <summary>
        /// Length of the diagnose report's queue and print-subsystem arrays.
        /// </summary>
        internal const int _2 = 2;

        /// <summary>
        /// An integer value that is not known.
        /// </summary>
        internal const int _NEG_1 = -1;
    }
}
