using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Logging
{
    /// <summary>
    /// Event source for the diagnostics the Bridge and its callers log.
    /// </summary>
    [EventSource(Name = "Ixvevo-Bridge-Diagnostics")]
    public sealed class DiagnosticsEventSource : EventSource
    {
        /// <summary>
        /// The one instance every caller writes to.
        /// </summary>
        public static DiagnosticsEventSource Log { get; } = new DiagnosticsEventSource();

        private DiagnosticsEventSource()
        {
        }

        /// <summary>
        /// Logs an informational message.
        /// </summary>
        [Event(1, Level = EventLevel.Informational)]
        public void Info(string message)
        {
            WriteEvent(1, message);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        [Event(2, Level = EventLevel.Error)]
        public void Error(string message)
        {
            WriteEvent(2, message);
        }
    }
}
