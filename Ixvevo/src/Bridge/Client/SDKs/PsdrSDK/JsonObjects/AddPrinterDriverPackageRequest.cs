/*
 * Carries three strings, the inf path, the driver name and the OS architecture, serialized under
 * the JSON keys given in the attributes. The constructor checks them in that order and throws on
 * the first one that is null or empty, so a caller learns of one failing field at a time and no
 * half-filled object escapes.
 */
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    /// <summary>
    /// Add a printer driver package
    /// </summary>
    public sealed class AddPrinterDriverPackageRequest
    {
        /// <summary>
        /// The printer driver source inf file path
        /// </summary>
        [JsonProperty(PropertyName = "sourceInfFileName")]
        public string SourceInfFileName { get; set; }

        /// <summary>
        /// The driver name
        /// </summary>
        [JsonProperty(PropertyName = "driverName")]
        public string DriverName { get; set; }

        /// <summary>
        /// The OS architecture
        /// </summary>
        [JsonProperty(PropertyName = "oSArchitecture")]
        public string OSArchitecture { get; set; }

        /// <summary> 
        /// Constructor for AddPrinterDriverPackageRequest
        /// </summary>
        public AddPrinterDriverPackageRequest(string inSourceInfFileName, string inDriverName, string inOSArchitecture)
        {
            string objectName = "AddPrinterDriverPackageRequest";
            // A new helper is built on each construction with the system-information log and the
            // service error table. It is used only to turn a failed check into the exception that
            // is thrown.
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            if (string.IsNullOrEmpty(inSourceInfFileName))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("SourceInfFileName");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }

            // This is assigned before the remaining checks run, but if a later check throws, the
            // constructor never returns, so the partly set object cannot be reached.
            this.SourceInfFileName = inSourceInfFileName;

            if (string.IsNullOrEmpty(inDriverName))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("DriverName");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            else
            {
                    this.DriverName = inDriverName;
            }

            // Example: ("a.inf", "drv", "") passes the first two checks and throws here, with
            // OSArchitecture as the parameter name in the message.
            if (string.IsNullOrEmpty(inOSArchitecture))
            {
                ArgumentNullException argumentNullException = new ArgumentNullException("OSArchitecture");
                throw utilHelper.GenerateException(objectName, argumentNullException.Message, argumentNullException);
            }
            this.OSArchitecture = inOSArchitecture;
        }
    }
}
