using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Logging
{
    /// <summary>
    /// Event source for the request objects that validate what is sent to the service.
    /// </summary>
    [EventSource(Name = "Ixvevo-Bridge-SystemInformation")]
    public sealed class SystemInformationEventSource : EventSource
    {
        /// <summary>
        /// The one instance every caller writes to.
        /// </summary>
        public static SystemInformationEventSource Log { get; } = new SystemInformationEventSource();

        private SystemInformationEventSource()
        {
        }
    }
}
