namespace Ixvevo.PrintScanDoctor.Issues.Shared
{
    /// <summary>
    /// One print queue as seen on this PC: the queue's device interface, its PnP device and driver,
    /// and the port and address it prints to.
    /// </summary>
    internal class PrintQueue
    {
        public string QueueInstanceId { get; set; }
        public string QueueContainerId { get; set; }
        public string QueueName { get; set; }
        public string DriverName { get; set; }
        public string PortName { get; set; }
        public bool IsDefault { get; set; }
        public bool IsRoamQueue { get; set; }
        public string Parent { get; set; }
        public string IsNetworkConnected { get; set; }
        public string Category { get; set; }
        public string Manufacturer { get; set; }
        public string DriverDate { get; set; }
        public string DriverVersion { get; set; }
        public string DriverDesc { get; set; }
        public string DriverProvider { get; set; }
        public string DeviceClass { get; set; }
        public string InstallState { get; set; }
        public string DeviceHasProblem { get; set; }
        public string NotWorkingProperly { get; set; }
        public string PrinterDriverDirectory { get; set; }
        public string DriverInfName { get; set; }
        public string MatchingDeviceId { get; set; }
        public string DeviceClassGuid { get; set; }
        public string DxpModelName { get; set; }
        public string DxpModelNumber { get; set; }

        /// <summary>
        /// The port the queue was created with (for example "USB001" or a TCP/IP port name).
        /// </summary>
        public string QueueCreationTimePortName { get; set; }

        /// <summary>
        /// The printer's IP address taken from the queue's port; empty for a USB queue.
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// The queue's printer status flags (Constants.PrinterStatus*Flag), attribute flags
        /// (Constants.PrinterAttributeOfflineFlag) and number of jobs, as the service reports them.
        /// </summary>
        public int Status { get; set; }
        public int Attributes { get; set; }
        public int JobCount { get; set; }

        public PrintQueue()
        {
            QueueInstanceId = "";
            QueueContainerId = "";
            QueueName = "";
            DriverName = "";
            PortName = "";
            QueueCreationTimePortName = "";
            IpAddress = "";
        }
    }
}
