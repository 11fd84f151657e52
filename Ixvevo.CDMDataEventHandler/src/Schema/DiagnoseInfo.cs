/*
 * Data classes for one diagnostic run: the queue and container being checked, a report per issue,
 * and snapshots of print queues, the print subsystem and the print health monitor. DiagnoseInfo's
 * constructor pre-builds the queue and subsystem arrays through InitializeArray, each element with
 * its own "unknown"-filled defaults. The report and health-monitor arrays stay null until a caller
 * supplies them.
 */
namespace Ixvevo.CDMDataEventHandler.Schema
{
    public class DiagnoseInfo
    {
        public string id { get; set; }
        public string version { get; set; }
        public string eventTriggerReason { get; set; }
        public string printQueueType { get; set; }
        public string printQueueContainerId { get; set; }
        /// <summary>
        /// Nullable so that an unset counter stays null, kept apart from a real count of 0.
        /// </summary>
        public int? diagnoseSuccessCounter { get; set; }
        /// <summary>
        /// The constructor never assigns this, so it stays null; unlike printQueueInfo it has no
        /// pre-built entries.
        /// </summary>
        public Diagnosereport[] diagnoseReport { get; set; }
        public Printqueueinfo[] printQueueInfo { get; set; }
        public Printsubsysteminfo[] printSubSystemInfo { get; set; }
        public PrintHealthMonitorInfo[] printHealthMonitorInfo { get; set; }

        public DiagnoseInfo()
        {
            // Builds NumberConstants._2 separate Printqueueinfo objects. Each index holds its own
            // instance, so changing one entry leaves the others at their defaults.
            printQueueInfo = InitializeArray<Printqueueinfo>(NumberConstants._2);
            // A caller must assign a whole array here, for example from
            // InitializeReportArray<PrintHealthMonitorInfo>(n), before setting entries.
            printHealthMonitorInfo = null;
            printSubSystemInfo = InitializeArray<Printsubsysteminfo>(NumberConstants._2);
            eventTriggerReason = "unknown";
            printQueueContainerId = "00000000-0000-0000-0000-000000000000";
            printQueueType = "unknown";
            diagnoseSuccessCounter = null;
        }

        /// <summary>
        /// The type parameter is not tied to Diagnosereport: this method builds any type with a
        /// public parameterless constructor, not only reports.
        /// </summary>
        public static ReportType[] InitializeReportArray<ReportType>(int length) where ReportType : new()
        {
            ReportType[] array = new ReportType[length];
            for (int i = 0; i < length; ++i)
            {
                array[i] = new ReportType();
            }
            return array;
        }

        /// <summary>
        /// Instance twin of InitializeReportArray with the same loop; the constructor uses this
        /// one. A length of 0 returns an empty array, and a negative length throws
        /// OverflowException at the allocation.
        /// </summary>
        public ArrayType[] InitializeArray<ArrayType>(int length) where ArrayType : new()
        {
            ArrayType[] array = new ArrayType[length];
            for (int i = 0; i < length; ++i)
            {
                array[i] = new ArrayType();
            }
            return array;
        }
    }

    public class Diagnosereport
    {
        public int issueId { get; set; }
        public string issueName { get; set; }
        public string diagnoseResult { get; set; }
        public int diagnosticsAPITimeElapsed { get; set; }
        public string resolutionDetails { get; set; }
        public string fixResult { get; set; }
        public string diagnoseApiFailureErrorContext { get; set; }
        public string fixApiFailureErrorContext { get; set; }

        /// <summary>
        /// The int fields start at 0, while the four result and error-context strings start null
        /// rather than "unknown".
        /// </summary>
        public Diagnosereport()
        {
            issueId = 0;
            issueName = "unknown";
            diagnoseResult = "unknown";
            diagnosticsAPITimeElapsed = 0;
            resolutionDetails = null;
            fixResult = null;
            diagnoseApiFailureErrorContext = null;
            fixApiFailureErrorContext = null;
        }
    }

    public class Printqueueinfo
    {
        /// <summary>
        /// The constructor gives printQueueState no default, so it stays null, unlike the other
        /// strings of this class.
        /// </summary>
        public string printQueueState { get; set; }
        public string friendlyName { get; set; }
        public string isDefault { get; set; }
        public string isShared { get; set; }
        public string dxpModelName { get; set; }
        public string instanceId { get; set; }
        public string hardwareId { get; set; }
        public string driverName { get; set; }
        public string portName { get; set; }
        public string creationTimePortName { get; set; }
        public string pingStatus { get; set; }
        public string isPrinterPaused { get; set; }
        public string printQueueStatus { get; set; }
        public string portIpAddress { get; set; }
        public int numOfJobStuckInQueue { get; set; }
        public string printerOfflineFixPortName { get; set; }

        public Printqueueinfo()
        {
            friendlyName = "unknown";
            isDefault = "unknown";
            isShared = "unknown";
            dxpModelName = "unknown";
            instanceId = "unknown";
            hardwareId = "unknown";
            driverName = "unknown";
            portName = "unknown";
            creationTimePortName = "unknown";
            pingStatus = "unknown";
            isPrinterPaused = "unknown";
            printQueueStatus = "unknown";
            portIpAddress = "unknown";
            // Defaults to NumberConstants._NEG_1 rather than 0, so an untouched entry does not
            // read as a queue with zero stuck jobs.
            numOfJobStuckInQueue = NumberConstants._NEG_1;
            printerOfflineFixPortName = "unknown";

        }
    }

    public class Printsubsysteminfo
    {
        /// <summary>
        /// The constructor leaves printSubSystemState null; every other string here starts as
        /// "unknown".
        /// </summary>
        public string printSubSystemState { get; set; }
        public string spoolerState { get; set; }
        public string spoolerServiceStartUpType { get; set; }
        public string devMgrPrintQueueNodeStatus { get; set; }
        public string devMgrPrinterNodeStatus { get; set; }
        public string printerState { get; set; }
        public string foundPortMismatch { get; set; }
        public string isPrinterStatusOffline { get; set; }
        public string isPrinterAttributeOffline { get; set; }
        public Printsubsysteminfo()
        {
            spoolerState = "unknown";
            spoolerServiceStartUpType = "unknown";
            devMgrPrintQueueNodeStatus = "unknown";
            devMgrPrinterNodeStatus = "unknown";
            printerState = "unknown";
            foundPortMismatch = "unknown";
            isPrinterAttributeOffline = "unknown";
            isPrinterStatusOffline = "unknown";
        }
    }

    public class PrintHealthMonitorInfo
    {
        /// <summary>
        /// The constructor never sets state. The other strings default to null and the interval to
        /// 0, so nothing here carries the "unknown" placeholder.
        /// </summary>
        public string state { get; set; }
        public string phmTaskState { get; set; }
        public string monitorTimeTriggerState { get; set; }
        public int monitorTimeTriggerInterval { get; set; }
        public string monitorNetworkConnectTriggerState { get; set; }
        public string monitorPortChangeTriggerState { get; set; }
        public string phmLogonTaskState { get; set; }
        public string monitorLogonIdleTriggerState { get; set; }

        public PrintHealthMonitorInfo()
        {
            phmTaskState = null;
            monitorTimeTriggerState = null;
            monitorTimeTriggerInterval = 0;
            monitorNetworkConnectTriggerState = null;
            monitorPortChangeTriggerState = null;
            phmLogonTaskState = null;
            monitorLogonIdleTriggerState = null;
        }
    }
}
