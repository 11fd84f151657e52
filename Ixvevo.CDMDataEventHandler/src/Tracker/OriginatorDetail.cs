/*
 * Builds and reuses a single Originator for uploads. The first GetInstanceInstance call runs the
 * private constructor. It reads id and version from Constants.EventProperty and takes the model
 * number from the system SKU when there is one. It also fixes a new session GUID, appId, sequence
 * number 0 and a truncated UTC activity time. Later calls keep those values and overwrite only the
 * deployed id, the deployed UUID and, when usable, sysUuid.
 */
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Utils;
using Ixvevo.DataCollection;
using System;

namespace Ixvevo.CDMDataEventHandler.Tracker
{
    public sealed class OriginatorDetail : Schema.Originator
    {
        private static Schema.Originator OriginatorInstance = null;

        /// <summary>
        /// Method to fetch singleton instance of OriginatorDetail class
        /// </summary>
        /// <param name="appVersion"></param>
        /// <param name="appDeployedUuid"></param>
        /// <param name="sysUuid"></param>
        /// <returns></returns>
        public static Schema.Originator GetInstanceInstance(string appVersion, string appDeployedUuid, string sysUuid)
        {
            LoggerUtil.LogEntry();

            if (OriginatorInstance == null)
            {
                OriginatorInstance = new OriginatorDetail();
            }
            // An empty or null appVersion gives "mPSDr/5.0"; "6.2.1" gives "mPSDr/6.2.1".
            OriginatorInstance.appDeployedId = "mPSDr/" + (string.IsNullOrEmpty(appVersion) ? "5.0" : appVersion);
            OriginatorInstance.appDeployedUuid = appDeployedUuid;

            // Assign sysUuid value only if valid
            if (!string.IsNullOrEmpty(sysUuid) && sysUuid != "Unknown".ToLower())
            {
                // Stored as given, without the SchemaUtil.ValidateUUIDAndFix step that
                // InitializeTelemetry applies for the sysInfoBase event. A skipped value leaves
                // the zero GUID or the value from an earlier call.
                OriginatorInstance.sysUuid = sysUuid;
            }

            LoggerUtil.LogExit();
            return OriginatorInstance;
        }

        //constructor for producer detail class
        private OriginatorDetail()
        {
            LoggerUtil.LogEntry();
            // Assigning producer values
            string id = string.Empty;
            Constants.EventProperty.TryGetValue("Originator_id", out id);
            this.id = id;
            string version = string.Empty;
            Constants.EventProperty.TryGetValue("Originator_version", out version);
            this.version = version;

            string modelNumber = SystemInfo.GetInstance().GetSystemSKU();
            // The base constructor has already set modelNumber to "unknown", which stays when the
            // SKU is empty.
            if (!string.IsNullOrEmpty(modelNumber))
            {
                this.modelNumber = modelNumber;
            }
            this.appId = "HPPrintScanDr/1.0.debug";
            this.appSessionUuid = Guid.NewGuid().ToString();
            this.sequenceNumber = 0;
            this.activity = new Schema.Activity() { currentDateTime = DateTime.Now.ToUniversalTime() };
            this.activity.currentDateTime = this.activity.currentDateTime.AddTicks(-1 * this.activity.currentDateTime.Ticks % NumberConstants.TEN_THOUSAND);

            LoggerUtil.LogExit();
        }
    }
}
