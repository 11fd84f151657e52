namespace Ixvevo.CDMDataEventHandler.Schema
{
    public class DriverInfo
    {
        public string id { get; set; }
        public string version { get; set; }
        public string eventTriggerReason { get; set; }
        public string installDriverAPIResultCode { get; set; }
        public string updateDriverAPIResultCode { get; set; }
        /// <summary>
        /// Both elapsed-time fields are plain ints, so a missing measurement is marked by the
        /// placeholder, not by null.
        /// </summary>
        public int installDriverAPITimeElapsed { get; set; }
        public int updateDriverAPITimeElapsed { get; set; }
        public string printerFriendlyName { get; set; }
        public string printQueueType { get; set; }
        public string isDefaultQueue { get; set; }
        public string isSharedQueue { get; set; }
        public string dxpModelName { get; set; }
        public string hardwareId { get; set; }
        public string driverName { get; set; }
        public string portName { get; set; }
        public string ipAddress { get; set; }
        public string uuid { get; set; }
        public string networkCategory { get; set; }
        public string apiFailureErrorContext { get; set; }

        public DriverInfo()
        {
            eventTriggerReason = "unknown";
            installDriverAPIResultCode = "unknown";
            updateDriverAPIResultCode = "unknown";
            installDriverAPITimeElapsed = NumberConstants._NEG_1;
            updateDriverAPITimeElapsed = NumberConstants._NEG_1;
            printerFriendlyName = "unknown";
            printQueueType = "unknown";
            isDefaultQueue = "unknown";
            isSharedQueue = "unknown";
            dxpModelName = "unknown";
            hardwareId = "unknown";
            driverName = "unknown";
            portName = "unknown";
            ipAddress = "0.0.0.0";
            uuid = "00000000-0000-0000-0000-000000000000";
            networkCategory = "unknown";
            apiFailureErrorContext = "unknown"; 
        }
    }
}
