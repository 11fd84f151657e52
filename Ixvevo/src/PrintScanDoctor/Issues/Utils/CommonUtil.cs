/*
 * Static helpers for the print/scan diagnostic code: they read per-queue values from the spooler
 * registry, list installed print queues through Windows device enumeration and add PnP device and
 * container properties to them, pull model numbers, host names and IPv6 text out of device names,
 * match model strings against queue data, manage temp-folder files and driver-package downloads
 * and extraction, format exception details, and map printer status strings to enum values. Queue
 * data flows from GetInstalledPrintQueuesList into PnPGetInstalledPrintQueuesList and
 * GetDeviceContainerProperties, which write more fields onto the same PrintQueue objects that the
 * model-matching methods later read. Each async WinRT or SDK call is started with Task.Run and
 * then blocked on with Wait, so every method here is synchronous. No state is kept between calls,
 * and many methods log failures and return empty, null or false instead of throwing.
 */
using Ixvevo.PrintScanDoctor;
using Ixvevo.PrintScanDoctor.Issues.Shared;
using Ixvevo.PrintScanDoctor.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Windows.Devices.Enumeration;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.SDKs;
using System.Net;
using Ixvevo.PrintScanDoctor.Issues;
using Windows.Devices.Enumeration.Pnp;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Contains helper functions to work with print queue(s) on the system.
    /// </summary>
    static class CommonUtil
    {
        /// <summary>
        /// Reads one value from the PnPData subkey under the spooler key of the named queue. A null
        /// or empty name returns an empty string before any registry access. A missing value (null
        /// from RegistryUtil) and any exception also give an empty string, so a caller cannot tell
        /// "absent" from "failed" except through the log.
        /// </summary>
        internal static string ReadRegistryPnpData(string strPrinterName, string key)
        {
            LoggerUtil.LogEntry("strPrinterName=" + strPrinterName + ", key=" + key);
            string registryValue = string.Empty;
            if (string.IsNullOrEmpty(strPrinterName))
            {
                return registryValue;
            }

            // The queue name is appended directly after RegistryPrinterPath with no separator
            // added, so for queue "Q" the key is RegistryPrinterPath + "Q\PnPData".
            string rootSpoolerKeyPath = Enums.RegistryConstants.RegistryPrinterPath + strPrinterName + @"\PnPData";
            try
            {
                // The ?? turns a missing value into an empty string, so the method never hands
                // null back to its callers.
                registryValue = RegistryUtil.GetRegistryValue(rootSpoolerKeyPath, key) ?? string.Empty;
            }
            catch (System.Exception ex)
            {
                // The exception is logged and swallowed; registryValue keeps its empty initial
                // value.
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
            return registryValue;
        }

        /// <summary>
        /// For queues that PrintQueueHelper.IsStandardOSPrintQueue reports as standard, this
        /// returns an empty string without touching the registry. For any other queue it returns
        /// the HardwareID value from PnPData, which is also empty when absent or unreadable.
        /// </summary>
        internal static string GetHardwareId(string strPrinterName)
        {
            string hardwareId = "";
            if (!PrintQueueHelper.IsStandardOSPrintQueue(strPrinterName))
            {
                hardwareId = ReadRegistryPnpData(strPrinterName, Enums.RegistryConstants.HardwareID);
            }

            return hardwareId;
        }

        /// <summary>
        /// Same PnPData lookup as GetHardwareId, but for the device instance id and without the
        /// standard-queue check, so standard queues are looked up too.
        /// </summary>
        internal static string GetDeviceInstanceId(string strPrinterName)
        {
            return ReadRegistryPnpData(strPrinterName, Enums.RegistryConstants.DeviceInstanceId);
        }

        /// <summary>
        /// Same flow and fallbacks as ReadRegistryPnpData, but the value is read straight from the
        /// queue's own key instead of its PnPData subkey; for queue "Q" the key is
        /// RegistryPrinterPath + "Q".
        /// </summary>
        internal static string ReadPrintersRegistryData(string strPrinterName, string key)
        {
            LoggerUtil.LogEntry("strPrinterName=" + strPrinterName + ", key=" + key);
            string registryValue = string.Empty;
            if (string.IsNullOrEmpty(strPrinterName))
            {
                return registryValue;
            }

            string rootSpoolerKeyPath = Enums.RegistryConstants.RegistryPrinterPath + strPrinterName;
            try
            {
                registryValue = RegistryUtil.GetRegistryValue(rootSpoolerKeyPath, key) ?? string.Empty;
            }
            catch (System.Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit();
            return registryValue;
        }

        /// <summary>
        /// The "Printer Driver" value lives on the queue key itself, not in its PnPData subkey,
        /// so it goes through ReadPrintersRegistryData.
        /// </summary>
        internal static string GetPrinterDriverFromRegistry(string strPrinterName)
        {
            return ReadPrintersRegistryData(strPrinterName, Enums.RegistryConstants.PrinterDriver);
        }

        /// <summary>
        /// A missing key or a null value gives an empty string, and any other value is turned into
        /// text with ToString. There is no try block here, so an exception from the property map
        /// reaches the caller.
        /// </summary>
        internal static string ReadDeviceInfoPropertyStringValue(DeviceInformation deviceInfo, string key)
        {
            String displayValue = string.Empty;
            // TryGetValue leaves keyValue null when the key is absent, which is why the null check
            // alone covers both the absent and the null-valued case.
            deviceInfo.Properties.TryGetValue(key, out object keyValue);
            if (keyValue != null)
            {
                displayValue = keyValue.ToString();
            }

            return displayValue;
        }

        /// <summary>
        /// Same lookup as ReadDeviceInfoPropertyStringValue, but for a PnpObject, and any failure
        /// is logged and then thrown again. PnPGetInstalledPrintQueuesList therefore stops
        /// enriching at the first failing read, and GetDeviceContainerProperties, which has no
        /// catch, passes the error on to its caller.
        /// </summary>
        internal static string ReadPnpInfoPropertyStringValue(PnpObject pnpObj, string key)
        {
            String displayValue = string.Empty;
            try
            {
                pnpObj.Properties.TryGetValue(key, out object keyValue);
                if (keyValue != null)
                {
                    displayValue = keyValue.ToString();
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                throw ex;
            }

            return displayValue;
        }

        /// <summary>
        /// Joins a string-array property into one text with a comma after every element, including
        /// the last: {"A","B"} gives "A,B,". An empty array or a missing key gives an empty string.
        /// Failures are logged and thrown again, as in ReadPnpInfoPropertyStringValue.
        /// </summary>
        internal static string ReadPnpInfoPropertyStringValueArray(PnpObject pnpObj, string key)
        {
            String displayValue = string.Empty;
            try
            {
                pnpObj.Properties.TryGetValue(key, out object keyValue);
                if (keyValue != null)
                {
                    string[] keyValueArray = keyValue as string[];
                    foreach (var keyValueData in keyValueArray)
                    {
                        displayValue += keyValueData.ToString() + ",";
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                throw ex;
            }

            return displayValue;
        }

        /// <summary>
        /// Reduces the queue list from GetInstalledPrintQueuesList to queue names, in enumeration
        /// order. The result is null, not an empty list, when there are no queues or the
        /// enumeration failed, because the list is only created when the first queue arrives.
        /// </summary>
        internal static List<string> GetInstalledPrintQueues()
        {
            List<string> installedPrinterList = null;
            // Get list of installed print queue(s).
            IEnumerable<PrintQueue> queueList = GetInstalledPrintQueuesList();
            // The ?? guard lets a null list from a failed enumeration fall through to the null
            // return without an exception.
            foreach (PrintQueue qData in queueList ?? Enumerable.Empty<PrintQueue>())
            {
                installedPrinterList ??= new List<string>();
                installedPrinterList.Add(qData.QueueName);
            }

            return installedPrinterList;
        }

        /// <summary>
        /// Creates and returns the list of installed print queue(s) on the
        /// current user's machine.
        /// </summary>
        /// <returns>Collection of installed print queue(s) on the machine.</returns>
        internal static List<PrintQueue> GetInstalledPrintQueuesList()
        {
            // Stays null until the first device is seen, so a null return means either no matching
            // device or a failure before the first one was read.
            List<PrintQueue> queueDataList = null;
            try
            {
                // FindAllAsync runs on a thread-pool task and is then waited on. The selector
                // limits results to device interfaces of one interface class, and the
                // requested-properties list asks for extra properties to be filled on each result;
                // a property that the query does not return later reads as an empty string.
                Task<DeviceInformationCollection> printQueueTask = Task.Run(async () =>
                {
                    IEnumerable<string> requestedProperties = Enums.DeviceInfoVocabulary.RequestedPrintQueueAdditionalProperties;
                    DeviceInformationCollection collection
                    = await DeviceInformation.FindAllAsync(
                        "System.Devices.InterfaceClassGuid:=\"{0ecef634-6ef0-472a-8085-5ad023ecbccd}\"",
                        requestedProperties);
                    return collection;
                });
                // Causes the current thread to wait until the task is completed.
                // This will ensure we don't move forward until the task is done.
                printQueueTask.Wait();
                // Wait has already thrown if the task faulted, as an AggregateException caught
                // below, so Result here only runs for a completed task.
                IEnumerable<DeviceInformation> deviceInformationCollection = printQueueTask.Result;
                foreach (DeviceInformation tempDeviceInfo in deviceInformationCollection ?? Enumerable.Empty<DeviceInformation>())
                {
                    queueDataList ??= new List<PrintQueue>();
                    // Each key is read through ReadDeviceInfoPropertyStringValue, so a missing
                    // property becomes an empty string rather than null in the PrintQueue fields.
                    string queueInstanceId = ReadDeviceInfoPropertyStringValue(tempDeviceInfo, "System.Devices.DeviceInstanceId");
                    string containerId = ReadDeviceInfoPropertyStringValue(tempDeviceInfo, "System.Devices.ContainerId");
                    string queueName = ReadDeviceInfoPropertyStringValue(tempDeviceInfo, "System.ItemNameDisplay");
                    string driverName = ReadDeviceInfoPropertyStringValue(tempDeviceInfo, "System.DeviceInterface.PrinterDriverName");
                    string portName = ReadDeviceInfoPropertyStringValue(tempDeviceInfo, "System.DeviceInterface.PrinterPortName");

                    // IsDefault comes straight from DeviceInformation, not from the property map.
                    queueDataList.Add(new PrintQueue()
                    {
                        QueueInstanceId = queueInstanceId,
                        QueueContainerId = containerId,
                        QueueName = queueName,
                        DriverName = driverName,
                        PortName = portName,
                        IsDefault = tempDeviceInfo.IsDefault
                    });
                }
            }
            catch (Exception ex)
            {
                // An exception thrown partway through the loop still returns the queues already
                // added, so the list can be partial.
                LoggerUtil.LogException(ex);
            }

            return queueDataList;
        }

        /// <summary>
        /// Creates and returns the list of installed print queue(s) on the
        /// current user's machine.
        /// </summary>
        /// <returns>Collection of installed print queue(s) on the machine.</returns>
        internal static List<PrintQueue> PnPGetInstalledPrintQueuesList()
        {
            // Builds on the list from GetInstalledPrintQueuesList and writes extra PnP device
            // fields onto its PrintQueue objects; the same objects are returned.
            List<PrintQueue> queueDataList = null;
            try
            {
                queueDataList = GetInstalledPrintQueuesList();
                // When the base enumeration found nothing or failed, the PnP query is skipped and
                // null is returned.
                if (queueDataList == null)
                {
                    LoggerUtil.LogInfo("GetInstalledPrintQueuesList return null list");
                    return queueDataList;
                }

                // Queries PnP device objects whose System.Devices.Parent value contains "Print"
                // (the AQS ~~ operator is a contains test), with a second requested-properties
                // list. The task is waited on just like in the base enumeration.
                Task<PnpObjectCollection> printQueueTask = Task.Run(async () =>
                {
                    IEnumerable<string> requestedProperties = Enums.DeviceInfoVocabulary.RequestedPrintQueuePnPAdditionalProperties;
                    PnpObjectCollection collection
                    = await PnpObject.FindAllAsync(
                        PnpObjectType.Device,
                        requestedProperties,
                        "System.Devices.Parent:~~\"Print\"");
                    return collection;
                });
                // Causes the current thread to wait until the task is completed.
                // This will ensure we don't move forward until the task is done.
                printQueueTask.Wait();
                IEnumerable<PnpObject> pnpDeviceInfoCollection = printQueueTask.Result;
                foreach (PnpObject pnpDeviceInfo in pnpDeviceInfoCollection ?? Enumerable.Empty<PnpObject>())
                {
                    string queueName = string.Empty;
                    // The text of this property is the join key to the base list. It must equal a
                    // PrintQueue.QueueName exactly, since the comparison below uses ==. A device
                    // that lacks the property gets an empty name and can only match a queue whose
                    // QueueName is empty.
                    pnpDeviceInfo.Properties.TryGetValue("{A45C254E-DF1C-4EFD-8020-67D146A850E0},14", out object keyValue);
                    if (keyValue != null)
                    {
                        queueName = keyValue.ToString();
                    }
                    // FirstOrDefault means that when queue names repeat, only the first queue is
                    // enriched. Devices with no matching queue are skipped, and queues with no
                    // matching device keep these fields unset.
                    PrintQueue qData = queueDataList.FirstOrDefault(qData => qData.QueueName == queueName);
                    if (qData != null)
                    {
                        // Every read here rethrows on failure, which jumps to the outer catch and
                        // leaves this queue and all later ones partly or fully unenriched.
                        qData.Parent = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "System.Devices.Parent");
                        qData.IsNetworkConnected = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "System.Devices.IsNetworkConnected");
                        // Category goes through the array reader, so it holds comma-terminated
                        // joined text such as "a,b,".
                        qData.Category = ReadPnpInfoPropertyStringValueArray(pnpDeviceInfo, "System.Devices.CategoryIds");
                        qData.Manufacturer = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A45C254E-DF1C-4EFD-8020-67D146A850E0},13");
                        qData.DriverDate = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},2");
                        qData.DriverVersion = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},3");
                        qData.DriverDesc = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},4");
                        qData.DriverProvider = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},9");
                        qData.DeviceClass = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A45C254E-DF1C-4EFD-8020-67D146A850E0},9");
                        qData.InstallState = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A45C254E-DF1C-4EFD-8020-67D146A850E0},36");
                        qData.DeviceHasProblem = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "System.Devices.DeviceHasProblem");
                        qData.NotWorkingProperly = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "System.Devices.NotWorkingProperly");
                        qData.PrinterDriverDirectory = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "System.DeviceInterface.PrinterDriverDirectory");
                        qData.DriverInfName = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},5");
                        // Addind MatchingDeviceId for Smart Driver
                        qData.MatchingDeviceId = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A8B865DD-2E3D-4094-AD97-E593A70C75D6},8");
                        qData.DeviceClassGuid = ReadPnpInfoPropertyStringValue(pnpDeviceInfo, "{A45C254E-DF1C-4EFD-8020-67D146A850E0},10");
                    }
                }
            }
            catch (Exception ex)
            {
                // queueDataList already holds the base list at this point, so a failure during
                // enrichment still returns all queues, some of them only partly filled.
                LoggerUtil.LogException(ex);
            }

            return queueDataList;
        }

        /// <summary>
        /// To get device container related known properties such as 
        /// Model name, Model number.
        /// </summary>
        /// <param name="printQueueName">Print queue name</param>
        /// <returns></returns>
        internal static PrintQueue GetDeviceContainerProperties(string printQueueName, List<PrintQueue> printQueueList = null)
        {
            // A caller that already holds a list can pass it in to avoid a second device
            // enumeration; only QueueName and QueueContainerId are read from it.
            printQueueList ??= GetInstalledPrintQueuesList();
            // Exact, case-sensitive name match. When no queue matches, null is returned and no
            // container lookup is made.
            PrintQueue printQueueData = printQueueList.FirstOrDefault(qData => qData.QueueName == printQueueName);
            if (printQueueData != null)
            {
                // Looks up the device container by the queue's container id with the requested
                // container properties. There is no try block, so a failure surfaces from Wait as
                // an AggregateException to the caller.
                Task<PnpObject> printQueueTask = Task.Run(async () =>
                {
                    PnpObject collection
                    = await PnpObject.CreateFromIdAsync(
                    PnpObjectType.DeviceContainer,
                    printQueueData.QueueContainerId,
                        Enums.DeviceInfoVocabulary.RequestedContainerPnpProperties);
                    return collection;
                });
                printQueueTask.Wait();
                PnpObject containerDeviceInfo = printQueueTask.Result;
                if (containerDeviceInfo != null)
                {
                    // These fields are written onto the PrintQueue object inside printQueueList,
                    // so a list passed in by the caller sees the change as well. When the
                    // container object is null, the fields are left unset.
                    printQueueData.DxpModelName = ReadPnpInfoPropertyStringValue(containerDeviceInfo, "System.Devices.ModelName");
                    printQueueData.DxpModelNumber = ReadPnpInfoPropertyStringValue(containerDeviceInfo, "System.Devices.ModelNumber");
                }
            }

            return printQueueData;
        }

        /// <summary>
        /// Extract Model Number from Model Name
        /// </summary>
        /// <param name="modelName">Model Name</param>
        /// <param name="excludeAlphaChars">Exclude alphabetical characters</param>
        /// <returns></returns>
        internal static string ExtractModelNumber(string modelName, bool excludeAlphaChars = false, bool isUSBDevice = false)
        {
            // Example with default flags: "Printer (XY 200-A1 series)" is cut down to "XY 200-A1
            // series", and its first space-separated token with at least two digits, "200-A1", is
            // returned. With excludeAlphaChars the result is "200". Null or empty input gives an
            // empty string.
            string modelNumber = string.Empty;
            if (string.IsNullOrEmpty(modelName))
            {
                return modelNumber;
            }

            string modelNamePart = modelName;
            // Remove open close parenthesis contents if any
            if (!isUSBDevice && modelNamePart.Contains("(") && modelNamePart.Contains(")"))
            {
                char[] delimiters = { '(', ')' };
                var splitresult = modelNamePart.Split(delimiters);
                modelNamePart = splitresult[1];
            }

            // Tokens are split on single spaces, and the first one that IsModelNumber accepts
            // wins. When no token qualifies, modelNumber stays empty.
            string[] splittedParts = modelNamePart.Split(' ');
            foreach (string parts in splittedParts)
            {
                if (IsModelNumber(parts))
                {
                    modelNumber = parts;
                    break;
                }
            }

            // Keeps only the digits of the part before the first hyphen: "200-A1" gives "200" and
            // "X2B3-9" gives "23". An empty model number stays empty.
            if (excludeAlphaChars)
            {
                string modelNumberDigits = "";
                modelNumber = modelNumber.Split('-')[0];
                string[] modelParts = modelNumber.Split('-');
                foreach (var modelDigit in modelParts[0])
                {
                    if (char.IsDigit(modelDigit))
                    {
                        modelNumberDigits += modelDigit.ToString();
                    }
                }

                modelNumber = modelNumberDigits;
            }

            LoggerUtil.LogInfo("modelName=" + modelName + ", modelNumber=" + modelNumber);
            return modelNumber;
        }

        /// <summary>
        /// Returns true as soon as two digit characters have been counted anywhere in the token,
        /// not necessarily next to each other: "A1B2" is true, "A1" and "" are false.
        /// </summary>
        private static bool IsModelNumber(string substring)
        {
            if (string.IsNullOrEmpty(substring))
            {
                return false;
            }

            int digitcounter = 0;
            foreach (char c in substring)
            {
                if (char.IsDigit(c))
                {
                    digitcounter++;
                }

                if (digitcounter >= 2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// To check whether the given model name matches with print queue data or not?
        /// </summary>
        /// <param name="queueData">PrintQueue</param>
        /// <param name="modelNameOrNumber">Model Name</param>
        /// <returns></returns>
        internal static bool IsModelMatchingWithPrintQueueData(PrintQueue queueData, string modelNameOrNumber)
        {
            // Contains here is an ordinal, case-sensitive substring test, so "20" also matches a
            // queue named "Queue 200". An empty or null model string always gives false. QueueName
            // and DriverName must be non-null, since Contains is called on them directly.
            if (!string.IsNullOrEmpty(modelNameOrNumber) && (queueData.QueueName.Contains(modelNameOrNumber) || queueData.DriverName.Contains(modelNameOrNumber)))
            {
                LoggerUtil.LogInfo("Queue name/Driver name matching with Model name. modelNameOrNumber=" + modelNameOrNumber);
                return true;
            }

            LoggerUtil.LogInfo("Queue name/Driver name not matching with model name. modelNameOrNumber=" + modelNameOrNumber);
            return false;
        }

        /// <summary>
        /// Uses ExtractModelNumber with default flags, so text inside parentheses is favoured and
        /// letters and hyphens stay in the number. DxpModelNumber must be non-null, for example
        /// after GetDeviceContainerProperties has filled it, because Contains is called on it
        /// directly.
        /// </summary>
        internal static bool IsModelNumberMatchingWithDxpModelName(PrintQueue queueData, string modelName)
        {
            // Only extracting Model number for now
            string modelNumber = ExtractModelNumber(modelName);
            if (!string.IsNullOrEmpty(modelNumber) && queueData.DxpModelNumber.Contains(modelNumber))
            {
                LoggerUtil.LogInfo("Print Queue Dxp Model number matching with model number. modelNumber=" + modelNumber);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The digits-only model number is tested against the queue name, driver name and
        /// DxpModelNumber. Example: "Model (XY 200-A1)" trims to "200", which matches a queue named
        /// "Queue 2001" as well, since this is a plain substring test. All three fields must be
        /// non-null.
        /// </summary>
        internal static bool IsTrimmedModelNumberMatchingWithPrintQueueData(PrintQueue queueData, string modelName)
        {
            // Get the cleaned up model number
            string modelNumber = ExtractModelNumber(modelName, true);
            if (!string.IsNullOrEmpty(modelNumber) && (queueData.QueueName.Contains(modelNumber) || queueData.DriverName.Contains(modelNumber) || queueData.DxpModelNumber.Contains(modelNumber)))
            {
                LoggerUtil.LogInfo("Trimmed model number matching with Queue data. trimmedModelNumber=" + modelNumber);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes everything before the first '[', everything after the first ']' and any '%' zone
        /// suffix, then puts brackets back on. Example: "[addr%zone]:port" gives "[addr]", and a
        /// bare "addr" gives "[addr]". A null input throws.
        /// </summary>
        internal static string GetFormattedIpv6Address(string rawIpv6Address)
        {
            if (rawIpv6Address.Contains('['))
            {
                rawIpv6Address = rawIpv6Address.Split('[')[1];
            }
            if (rawIpv6Address.Contains(']'))
            {
                rawIpv6Address = rawIpv6Address.Split(']')[0];
            }
            if (rawIpv6Address.Contains('%'))
            {
                rawIpv6Address = rawIpv6Address.Split('%')[0];
            }
            return "[" + rawIpv6Address + "]";
        }

        /// <summary>
        /// Splits a discovered device name into a model name and a host name. With parentheses, the
        /// longer of the two parts is taken as the model; with square brackets, the text before
        /// them is the model and the text inside is the mDNS host name. Input with neither, or null
        /// or empty input, returns empty strings for all three results.
        /// </summary>
        internal static string ExtractModelNameAndHostName(string deviceFullName, out string hostname, out string mdnsHostname)
        {
            string modelName = "";
            hostname = "";
            mdnsHostname = "";
            if (string.IsNullOrEmpty(deviceFullName))
            {
                return modelName;
            }

            if (deviceFullName.Contains("("))
            {
                char[] delimiters = { '(', ')' };

                //Sometimes the modelName and hostname are the other way around, so extract both
                //modelName will ALWAYS be bigger
                string[] substringsArray = deviceFullName.Split(delimiters);
                try
                {
                    hostname = substringsArray[0].Trim().Split('.')[0];
                    modelName = substringsArray[1].Trim();
                    // Swaps only when the host part is strictly longer, so two parts of equal
                    // length keep their order. hostname was already cut at its first dot, so the
                    // length check compares that cut text.
                    if (hostname.Length > modelName.Length)
                    {
                        //swap modelName and hostname
                        string temp = hostname;
                        hostname = modelName;
                        modelName = temp;
                    }
                }
                catch (Exception ex)
                {
                    // Index errors from an unexpected shape are logged, and whatever was assigned
                    // before the failure is kept.
                    LoggerUtil.LogException(ex);
                }

            }
            else if (deviceFullName.Contains("["))
            {
                // Should be IPv6 address
                char[] delimiters = { '[', ']' };
                // Example: "Model X [name]" gives modelName "Model X" and mdnsHostname "name";
                // hostname stays empty in this branch.
                string[] splitInfo = deviceFullName.Split(delimiters);
                try
                {
                    modelName = splitInfo[0].Trim();
                    mdnsHostname = splitInfo[1].Trim();
                }
                catch (Exception ex)
                {
                    LoggerUtil.LogException(ex);
                }
            }

            return modelName;
        }

        /// <summary>
        /// Seeks an installed queue that holds the name given within parentheses.
        /// </summary>
        /// <param name="queueName">Name of the print queue.</param>
        /// <returns></returns>
        internal static string GetMatchingMopriaQueue(string queueName)
        {
            // Returns null when the name has no parentheses or no installed queue contains the
            // inner text.
            string matchingMopriaQueue = null;
            char openParenthesis = '(', closeParenthesis = ')';
            // The installed list is fetched before the try block, so only failures after it, such
            // as a null queueName or a null list, are caught and turned into a null return.
            var printQueuesList = PrintScanDoctor.GetInstalledPrintQueues();
            try
            {
                if (queueName.Contains(openParenthesis) && queueName.Contains(closeParenthesis))
                {
                    char[] delimiters = { openParenthesis, closeParenthesis };
                    // Example: "Name (Office Queue)" yields "Office Queue", and the first
                    // installed queue whose name contains that text, case-sensitive, is returned.
                    // List order therefore decides which queue wins when several match.
                    string bareQueueName = queueName.Split(delimiters)[1].Trim();
                    foreach (var queueEntry in printQueuesList)
                    {
                        if (queueEntry.Contains(bareQueueName))
                        {
                            matchingMopriaQueue = queueEntry;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            return matchingMopriaQueue;
        }

        /// <summary>
        /// return true if requested queue name is an installed print queue
        /// </summary>
        /// <param name="requestedQueueName"></param>
        /// <returns></returns>
        internal static bool IsValidPrintQueue(string requestedQueueName)
        {
            // Exact, ordinal and case-sensitive comparison against the installed queue names. A
            // null or empty name, or a null list, gives false.
            bool returnStatus = false;
            if (string.IsNullOrEmpty(requestedQueueName))
            {
                return returnStatus;
            }

            var installedPrinterList = PrintScanDoctor.GetInstalledPrintQueues();
            foreach (string queueName in installedPrinterList ?? Enumerable.Empty<string>())
            {
                if (queueName.Equals(requestedQueueName))
                {
                    returnStatus = true;
                    break;
                }
            }

            return returnStatus;
        }

        /// <summary>
        /// First tries an exact match, then the parenthesis-based lookup in GetMatchingMopriaQueue.
        /// When the fallback succeeds, the request's PrintQueueName is overwritten so that later
        /// steps use the installed name. A null request gives a null name, which fails both checks,
        /// so false is returned and the request is never touched.
        /// </summary>
        internal static bool IsValidPrintQueue(Enums.PsdrTestRequest psdrTestRequest)
        {
            string requestedQueueName = psdrTestRequest?.PrintQueueName;

            if (IsValidPrintQueue(requestedQueueName))
            {
                return true;
            }

            // request queueName is not a valid print queue
            string matchingMopriaQueue = GetMatchingMopriaQueue(requestedQueueName);
            if (matchingMopriaQueue != null)
            {
                LoggerUtil.LogInfo("Updating print queue name in the request from " + psdrTestRequest.PrintQueueName + " to " + matchingMopriaQueue);
                psdrTestRequest.PrintQueueName = matchingMopriaQueue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// a hacky function to extract hostname from ModelName
        /// </summary>
        /// <param name="modelName">Device name holding the host name</param>
        /// <returns></returns>
        internal static string ExtractHostNameFromModelName(string modelName)
        {
            // Parenthesis case: the first token before any space or dot, so "host.domain (Model)"
            // gives "host"; this assumes the host comes first. Square-bracket case: the text
            // inside the first brackets, so "Model [host]" gives "host". Anything else gives an
            // empty string.
            LoggerUtil.LogEntry("modelName=" + modelName);
            string hostName = string.Empty;
            if (string.IsNullOrEmpty(modelName))
            {
                return hostName;
            }

            if (modelName.Contains("(") && modelName.Contains(")"))
            {
                // Non-Mopria case
                char[] delimiters = { ' ', '.' };
                hostName = modelName.Split(delimiters)[0].Trim();
            }
            else if (modelName.Contains("[") && modelName.Contains("]"))
            {
                char[] delimiters = { '[', ']' };
                hostName = modelName.Split(delimiters)[1].Trim();
            }

            LoggerUtil.LogExit("hostName=" + hostName);
            return hostName;
        }
        /// <summary>
        /// Attempts to delete the folder from the Temp folder
        /// </summary>
        /// <param name="folderName">Name of the folder which needs to be deleted from the Temp Directory</param>
        internal static void TryDeleteFolderFromTempDirectory(string folderName)
        {
            // folderName is appended directly to the temp path, which Path.GetTempPath returns
            // with a trailing separator. Deletion is recursive. An absent folder is logged as
            // false without error, and exceptions are logged and swallowed.
            LoggerUtil.LogEntry();
            bool isDeleteSuccess = false;
            try
            {
                string folderPath = Path.GetTempPath() + folderName;

                if (Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                    isDeleteSuccess = true;
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"Folder delete operation was { isDeleteSuccess}");
        }

        /// <summary>
        /// fileName is deleted as given, so it must be a full path; it is not joined with the temp
        /// directory. File.Delete does not throw when the file itself is absent, so a missing file
        /// is still logged as a success. Null or whitespace input returns at once.
        /// </summary>
        internal static void TryDeleteFileFromTempDirectory(string fileName)
        {
            LoggerUtil.LogEntry();
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            bool isDeleteSuccess = false;
            try
            {
                File.Delete(fileName);
                isDeleteSuccess = true;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit($"File delete operation was {isDeleteSuccess} for {fileName}");
        }

        /// <summary>
        /// Extracts into a temp folder named after the archive file without its extension:
        /// "pkg.zip" goes into the temp path + "pkg". An archive path with no file name leaves
        /// destinationFolder empty, extracts nothing and still returns true.
        /// </summary>
        internal static bool ExtractArchive(string archiveFileName, out string destinationFolder)
        {
            LoggerUtil.LogEntry();

            bool isExtracted = true;
            destinationFolder = string.Empty;
            try
            {
                string platformId = Path.GetFileNameWithoutExtension(archiveFileName);

                if (!string.IsNullOrEmpty(platformId))
                {
                    // Remove all existing files from temp folder before staring new Extraction operation
                    TryDeleteFolderFromTempDirectory(platformId);
                    destinationFolder = GetTempFolderPath() + platformId;
                    System.IO.Compression.ZipFile.ExtractToDirectory(archiveFileName, destinationFolder);
                }
            }
            catch (Exception ex)
            {
                isExtracted = false;
                // The exception always leaves through this throw, so the method never actually
                // returns false; callers see a failed extraction as an exception.
                throw LoggerUtil.AddErrorContext(ex);
            }

            LoggerUtil.LogExit($"isExtracted :  {isExtracted}");

            return isExtracted;
        }

        /// <summary>
        /// Single place that supplies the temp root used for downloads and extraction; the value
        /// ends with a separator, so names are appended by plain concatenation.
        /// </summary>
        internal static string GetTempFolderPath()
        {
            return Path.GetTempPath();
        }
        /// <summary>
        /// Returns the formatted internal error string
        /// </summary>
        /// <param name="e"> Target exception object</param>
        /// <returns>Formatted internal error string</returns>
        internal static string _GetInternalErrorString(Exception e, string internalErrorKey)
        {
            // Takes the value of the last Data entry whose key text equals internalErrorKey (the
            // loop has no break), then appends "[0x<HResult in hex>:<Message>]". Example: value
            // "E12" with HResult 0x80004005 and message "m" gives "E12[0x80004005:m]". With no
            // matching key the result starts directly with "[".
            string deviceError = "";

            if (e.Data.Count > 0)
            {
                foreach (DictionaryEntry d in e.Data)
                {
                    if (d.Key.ToString().Equals(internalErrorKey))
                    {
                        deviceError = d.Value.ToString();
                    }
                }
            }

            // ToString("X") prints a negative HResult as its eight-digit two's-complement hex
            // form, so failure codes keep their usual look.
            deviceError = deviceError + "[0x" + e.HResult.ToString("X") + ":" + e.Message + "]";

            return deviceError;
        }

        /// <summary>
        /// Extracts error code from the exception object and returns the same
        /// </summary>
        /// <param name="ex">Target exception object</param>
        /// <returns>The error code delivered by Bridge</returns>
        internal static string GetInternalErrorString(Exception ex, string internalErrorKey)
        {
            // An AggregateException is flattened so that nested aggregates contribute their leaf
            // exceptions. The per-exception strings are concatenated with no separator, for
            // example "A[0x1:m1]B[0x2:m2]". Any other exception is formatted directly.
            LoggerUtil.LogEntry();

            string result = "";

            if (ex is AggregateException)
            {
                var aggregateException = ex as System.AggregateException;

                foreach (var innerException in aggregateException.Flatten().InnerExceptions)
                {
                    result += _GetInternalErrorString(innerException, internalErrorKey);
                }
            }
            else
            {
                result += _GetInternalErrorString(ex, internalErrorKey);
            }

            LoggerUtil.LogExit("Return Value : " + result);

            return result;
        }


        /// <summary>
        /// Returns the text between the first startString and the first endString, for example
        /// "key=val;" with "key=" and ";" gives "val". endString is searched from the start of
        /// fullString, so it must first occur after startString. Any exception, such as a negative
        /// length, gives an empty string.
        /// </summary>
        internal static string TryGetSubstring(string fullString, string startString, string endString)
        {
            string result = "";
            try
            {
                int startIndex = fullString.IndexOf(startString) + startString.Length;
                int endIndex = fullString.IndexOf(endString);
                result = fullString.Substring(startIndex, endIndex - startIndex);
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Runs the SDK's WMI query on a thread-pool task and blocks on it. There is no catch, so
        /// failures reach the caller as an AggregateException from Wait; the two system readers
        /// below catch them.
        /// </summary>
        public static string ReadWMIPropertyValue(string propertyValue, string wmiQuery)
        {
            LoggerUtil.LogEntry();
            String result = "";

            Task<string> task = Task.Run(async () =>
            {
                return await Bridge.Client.SDKs.PsdrSDK.PsdrHelper.GetWMIPropertyValue(propertyValue, wmiQuery);
            });

            task.Wait();
            result = task.Result;
            LoggerUtil.LogExit("result=" + result);
            return result;
        }

        /// <summary>
        /// Falls back to "unknown" on any failure; a successful query returns whatever text the SDK
        /// gives back.
        /// </summary>
        internal static string ReadSystemUUID()
        {
            LoggerUtil.LogEntry();
            string result = "unknown";
            try
            {
                result = CommonUtil.ReadWMIPropertyValue("UUID", "SELECT * FROM Win32_ComputerSystemProduct");
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
                result = "unknown";
            }

            LoggerUtil.LogExit();
            return result;
        }

        /// <summary>
        /// Reads the Caption of Win32_OperatingSystem, with the same "unknown" fallback as
        /// ReadSystemUUID.
        /// </summary>
        internal static string ReadSystemOSName()
        {
            LoggerUtil.LogEntry();
            string result = "unknown";
            try
            {
                result = CommonUtil.ReadWMIPropertyValue("Caption", "SELECT * FROM Win32_OperatingSystem");
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
                result = "unknown";
            }

            LoggerUtil.LogExit();
            return result;
        }

        ///<summary>
        ///Finds the text between the start and end parameters.
        ///</summary>
        ///<param name="source">The source.</param>
        ///<param name="begin">The begin.</param>
        ///<param name="end">The end.</param>
        ///<returns></returns>
        internal static string StringSlice(string source, string begin, string end)
        {
            // Unlike TryGetSubstring, a missing begin or end marker gives null instead of an empty
            // string. Both markers are located from the start of source, so end must first occur
            // after begin: "<a>x</a>" with "<a>" and "</a>" gives "x". A null source or a bad
            // range is logged and also gives null.
            LoggerUtil.LogEntry();

            String result = null;
            try
            {
                int beginIdx = source.IndexOf(begin);
                int endIdx = source.IndexOf(end);

                if ((-1 == beginIdx) || (-1 == endIdx))
                {
                    LoggerUtil.LogInfo("Index not found");
                }
                else
                {
                    beginIdx += begin.Length;
                    result = source.Substring(beginIdx, endIdx - beginIdx);
                }
            }
            catch (Exception e)
            {
                LoggerUtil.LogException(e);
            }

            LoggerUtil.LogExit();

            return result;
        }

        /// <summary>
        /// Exact, case-sensitive match of a status token to the enum. A null or unknown token falls
        /// to unknown through the default branch. Several tokens are aliases that map onto another
        /// member instead of one of their own.
        /// </summary>
        internal static Enums.PrinterStatus PsdrGetPrinterStatusEnum(string printerStatus)
        {
            Enums.PrinterStatus result = Enums.PrinterStatus.unknown;
            switch (printerStatus)
            {
                case "ready":
                    result = Enums.PrinterStatus.ready;
                    break;
                case "inPowerSave":
                    result = Enums.PrinterStatus.inPowerSave;
                    break;
                case "deviceInteraction":
                    result = Enums.PrinterStatus.deviceInteraction;
                    break;
                case "processing":
                    result = Enums.PrinterStatus.processing;
                    break;
                case "shuttingDown":
                    result = Enums.PrinterStatus.shuttingDown;
                    break;
                case "cancelJob":
                    result = Enums.PrinterStatus.cancelJob;
                    break;
                case "unknown":
                    result = Enums.PrinterStatus.unknown;
                    break;
                case "mediaDryTimeWait":
                    result = Enums.PrinterStatus.mediaDryTimeWait;
                    break;
                case "closeDoorOrCover":
                    result = Enums.PrinterStatus.closeDoorOrCover;
                    break;
                case "trayEmptyOrOpen":
                    result = Enums.PrinterStatus.trayEmptyOrOpen;
                    break;
                case "trayEmpty":
                    result = Enums.PrinterStatus.trayEmpty;
                    break;
                case "unexpectedTypeInTray":
                    result = Enums.PrinterStatus.unexpectedTypeInTray;
                    break;
                case "BBCMediaDuplexNotSupported": //bbc: 3916
                    result = Enums.PrinterStatus.BBCMediaDuplexNotSupported;
                    break;
                case "mediaTooShortToAutoDuplex":
                    result = Enums.PrinterStatus.mediaTooShortToAutoDuplex;
                    break;
                case "jamInPrinter":
                    result = Enums.PrinterStatus.jamInPrinter;
                    break;
                case "carriageJam":
                    result = Enums.PrinterStatus.carriageJam;
                    break;
                case "cartridgeFailure":
                    result = Enums.PrinterStatus.cartridgeFailure;
                    break;
                // Alias: this token shares the closeDoorOrCover value rather than having a member
                // of its own.
                case "closePrintheadLatchDoor":
                    result = Enums.PrinterStatus.closeDoorOrCover;
                    break;
                case "outputBinFull":
                    result = Enums.PrinterStatus.outputBinFull;
                    break;
                case "unexpectedSizeInTray":
                    result = Enums.PrinterStatus.unexpectedSizeInTray;
                    break;
                case "cartridgeInWrongOrder":
                    result = Enums.PrinterStatus.cartridgeInWrongOrder;
                    break;
                case "cartridgeEmpty":
                    result = Enums.PrinterStatus.cartridgeEmpty;
                    break;
                case "inkTooLowToPrime":
                    result = Enums.PrinterStatus.inkTooLowToPrime;
                    break;
                case "inkSystemFailed":
                    result = Enums.PrinterStatus.inkSystemFailed;
                    break;
                case "insertOrCloseTray2": // In some alerts this constant is appear as insertOrCloseTray2 with an additional 2
                    result = Enums.PrinterStatus.insertOrCloseTray;
                    break;
                case "badDuplexerConnection":
                    result = Enums.PrinterStatus.badDuplexerConnection;
                    break;
                case "outputBinClosed":
                    result = Enums.PrinterStatus.outputBinClosed;
                    break;
                case "nonHPSupplyDetected":
                    result = Enums.PrinterStatus.nonHPSupplyDetected;
                    break;
                case "sizeMismatchInTray":
                    result = Enums.PrinterStatus.sizeMismatchInTray;
                    break;
                case "pickMotorStalled":
                    result = Enums.PrinterStatus.pickMotorStalled;
                    break;
                case "initializing":
                    result = Enums.PrinterStatus.initializing;
                    break;
                case "mediaUpsideDown":
                    result = Enums.PrinterStatus.mediaUpsideDown;
                    break;
                case "massStorageFilesFound":
                    result = Enums.PrinterStatus.massStorageFilesFound;
                    break;
                case "inputTrayFailedToDisengage":
                    result = Enums.PrinterStatus.inputTrayFailedToDisengage;
                    break;
                case "inputTrayFailedToEngage":
                    result = Enums.PrinterStatus.inputTrayFailedToEngage;
                    break;
                case "printFailure": //ODD printer did not send the right status for paper jam even though it was a jam
                    result = Enums.PrinterStatus.printFailure;
                    break;
                case "calibrating":
                    result = Enums.PrinterStatus.calibrating;
                    break;
                case "cartridgeAltered":
                    result = Enums.PrinterStatus.cartridgeAltered;
                    break;
                case "cartridgeCounterfeit":
                    result = Enums.PrinterStatus.cartridgeCounterfeit;
                    break;
                case "cartridgeCounterfeitQuestion":
                    result = Enums.PrinterStatus.cartridgeCounterfeitQuestion;
                    break;
                case "cartridgeExpired":
                    result = Enums.PrinterStatus.cartridgeExpired;
                    break;
                case "cartridgeMissing":
                    result = Enums.PrinterStatus.cartridgeMissing;
                    break;
                case "cartridgeMissingOrJam":
                    result = Enums.PrinterStatus.cartridgeMissingOrJam;
                    break;
                case "cartridgeRefilled":
                    result = Enums.PrinterStatus.cartridgeRefilled;
                    break;
                case "cartridgeVeryLow":
                    result = Enums.PrinterStatus.cartridgeVeryLow;
                    break;
                case "cartridgeLow":
                    result = Enums.PrinterStatus.cartridgeLow;
                    break;
                case "connectingToWeb":
                    result = Enums.PrinterStatus.connectingToWeb;
                    break;
                case "copying":
                    result = Enums.PrinterStatus.copying;
                    break;
                case "copyJobError":
                    result = Enums.PrinterStatus.copyJobError;
                    break;
                case "downloadingFromWeb":
                    result = Enums.PrinterStatus.downloadingFromWeb;
                    break;
                case "failedPrintHead":
                    result = Enums.PrinterStatus.failedPrintHead;
                    break;
                case "faxBusy":
                    result = Enums.PrinterStatus.faxBusy;
                    break;
                case "faxConnecting":
                    result = Enums.PrinterStatus.faxConnecting;
                    break;
                case "faxDialing":
                    result = Enums.PrinterStatus.faxDialing;
                    break;
                case "faxProcessing":
                    result = Enums.PrinterStatus.faxProcessing;
                    break;
                case "genuineHP":
                    result = Enums.PrinterStatus.genuineHP;
                    break;
                case "incompatibleConsumable":
                    result = Enums.PrinterStatus.incompatibleConsumable;
                    break;
                case "incompatiblePrintHead":
                    result = Enums.PrinterStatus.incompatiblePrintHead;
                    break;
                case "incorrectCartridge":
                    result = Enums.PrinterStatus.incorrectCartridge;
                    break;
                // Alias: this token maps to incompatiblePrintHead, the same value as
                // "incompatiblePrintHead".
                case "incorrectPrintHead":
                    result = Enums.PrinterStatus.incompatiblePrintHead;
                    break;
                case "missingPrintHead":
                    result = Enums.PrinterStatus.missingPrintHead;
                    break;
                case "misprint":
                    result = Enums.PrinterStatus.misprint;
                    break;
                case "replaceCartridgeOut":
                    result = Enums.PrinterStatus.replaceCartridgeOut;
                    break;
                case "singleCartridgeMode":
                    result = Enums.PrinterStatus.singleCartridgeMode;
                    break;
                case "unsupportedCartridge":
                    result = Enums.PrinterStatus.unsupportedCartridge;
                    break;
                case "upgrading":
                    result = Enums.PrinterStatus.upgrading;
                    break;
                case "usedConsumable":
                    result = Enums.PrinterStatus.usedConsumable;
                    break;
                case "scannerAdfDoorOpen":
                    result = Enums.PrinterStatus.scannerAdfDoorOpen;
                    break;
                case "scannerAdfEmpty":
                    result = Enums.PrinterStatus.scannerAdfEmpty;
                    break;
                case "scannerAdfJam":
                    result = Enums.PrinterStatus.scannerAdfJam;
                    break;
                case "supplyForwardIncompatible":
                    result = Enums.PrinterStatus.supplyForwardIncompatible;
                    break;
                case "calibrationRequired":
                    result = Enums.PrinterStatus.calibrationRequired;
                    break;
                case "leftDoorOpen":
                    result = Enums.PrinterStatus.leftDoorOpen;
                    break;
                // Both "insertOrCloseTray" and "insertOrCloseTray2" map to this value.
                case "insertOrCloseTray":
                    result = Enums.PrinterStatus.insertOrCloseTray;
                    break;
                case "antiTheftEnabledSupplyDetected":
                    result = Enums.PrinterStatus.antiTheftEnabledSupplyDetected;
                    break;
                case "printerError":
                    result = Enums.PrinterStatus.printerError;
                    break;
                case "scannerError":
                    result = Enums.PrinterStatus.scannerError;
                    break;
                case "defectiveMemory":
                    result = Enums.PrinterStatus.defectiveMemory;
                    break;
                case "insufficientMemory":
                    result = Enums.PrinterStatus.insufficientMemory;
                    break;
                case "memoryCardError":
                    result = Enums.PrinterStatus.memoryCardError;
                    break;
                case "memoryCardPhotosNotFound":
                    result = Enums.PrinterStatus.memoryCardPhotosNotFound;
                    break;
                case "upgradeFailed":
                    result = Enums.PrinterStatus.upgradeFailed;
                    break;
                case "faxBlocking":
                    result = Enums.PrinterStatus.faxBlocking;
                    break;
                case "faxSendError":
                    result = Enums.PrinterStatus.faxSendError;
                    break;
                case "faxT30CommError":
                    result = Enums.PrinterStatus.faxT30CommError;
                    break;
                case "faxErrorStorageFull":
                    result = Enums.PrinterStatus.faxErrorStorageFull;
                    break;
                case "faxReceiveError":
                    result = Enums.PrinterStatus.faxReceiveError;
                    break;
                case "scannerAdfMispick":
                    result = Enums.PrinterStatus.scannerAdfMispick;
                    break;
                case "tonerSealInPlace":
                    result = Enums.PrinterStatus.tonerSealInPlace;
                    break;
                case "rearShippingMaterialInPlace":
                    result = Enums.PrinterStatus.rearShippingMaterialInPlace;
                    break;
                case "scanToDestinationNotSet":
                    result = Enums.PrinterStatus.scanToDestinationNotSet;
                    break;
                case "printerMispick":
                    result = Enums.PrinterStatus.printerMispick;
                    break;
                case "installFuser":
                    result = Enums.PrinterStatus.installFuser;
                    break;
                case "replacePickRoller":
                    result = Enums.PrinterStatus.replacePickRoller;
                    break;
                default:
                    result = Enums.PrinterStatus.unknown;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Exact, case-sensitive match; other casings, null and unknown names all give
        /// StatusSeverity.unknown.
        /// </summary>
        internal static Enums.StatusSeverity PsdrGetPrinterStatusSeverityEnum(string severity)
        {
            Enums.StatusSeverity result = Enums.StatusSeverity.unknown;
            switch (severity)
            {
                case "Info":
                    result = Enums.StatusSeverity.Info;
                    break;
                case "Warning":
                    result = Enums.StatusSeverity.Warning;
                    break;
                case "StrictWarning":
                    result = Enums.StatusSeverity.StrictWarning;
                    break;
                case "Error":
                    result = Enums.StatusSeverity.Error;
                    break;
                default:
                    result = Enums.StatusSeverity.unknown;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Walks the table looking for keys "ProductStatusAlertID1", "ProductStatusAlertID2" and so
        /// on, and returns the number n of the first one whose value equals statusCategoryValue.
        /// index is 0 when nothing matches.
        /// </summary>
        internal static bool IsStatusCategoryInAlertID(string statusCategoryValue, Dictionary<string, string> printerStatusTable, out int index)
        {
            bool isMatch = false;
            int indexVal = 0;
            int alertIndex = 1;

            foreach (KeyValuePair<string, string> printerStatusEntry in printerStatusTable)
            {
                // alertIndex only moves forward when the key for the current n is seen, so the
                // alert keys must be enumerated in ascending order; a "ProductStatusAlertID2" seen
                // before "ProductStatusAlertID1" is skipped.
                if (printerStatusEntry.Key == "ProductStatusAlertID" + alertIndex)
                {
                    if (statusCategoryValue == printerStatusEntry.Value)
                    {
                        indexVal = alertIndex;
                        // A match needs "Severity<n>" and "AlertPriority<n>" in the table as well;
                        // the indexer throws KeyNotFoundException when either is missing, and
                        // nothing here catches it.
                        string severity = printerStatusTable["Severity" + alertIndex];
                        string alertPriority = printerStatusTable["AlertPriority" + alertIndex];
                        isMatch = true;
                        break;
                    }

                    alertIndex++;
                }
            }

            index = indexVal;
            return isMatch;
        }

        /// <summary>
        /// Accepts only text in four-part dotted form or containing a colon that IPAddress.TryParse
        /// also accepts. Null, empty or whitespace input gives false, and surrounding whitespace is
        /// trimmed before the checks.
        /// </summary>
        internal static bool ValidateIPAddress(String ipAddress)
        {
            LoggerUtil.LogEntry();

            bool result = false;

            if (!String.IsNullOrWhiteSpace(ipAddress))
            {
                ipAddress = ipAddress.Trim();
                IPAddress address = IPAddress.None;

                String[] ipParts = ipAddress.Split('.');
                // There ia a possibility to have duplicates for NIC as different adaptaper type and ip connection method(i.e static, dynamic)
                if (4 == ipParts.Length || ipAddress.Contains(":"))
                {
                    // The part-count guard comes first because TryParse also accepts shortened
                    // IPv4 forms such as "12" or "1.2"; without the guard those would pass as
                    // valid.
                    result = IPAddress.TryParse(ipAddress, out address);
                }
            }

            LoggerUtil.LogExit("result=" + result);

            return result;
        }

        /// <summary>
        /// Downloads the Driver Package
        /// </summary>
        /// <returns> true/false</returns>
        internal static bool DownloadDriverPackage(string driverPackageDownloadLink, out string downloadedArchiveName)
        {
            // Tries the download up to three times and stops at the first success.
            LoggerUtil.LogEntry();
            bool isArchiveDownloaded = false;
            downloadedArchiveName = string.Empty;
            try
            {
                // The attempts run back to back with no delay, and each one rewrites
                // downloadedArchiveName.
                for (int i = 1; i <= 3; ++i)
                {
                    isArchiveDownloaded = TryDownloadDriverPackage(driverPackageDownloadLink, out downloadedArchiveName);
                    if (isArchiveDownloaded)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
                // Clears the name only when an exception reaches this level;
                // TryDownloadDriverPackage catches its own failures.
                downloadedArchiveName = string.Empty;
            }

            LoggerUtil.LogInfo($"Download result = {isArchiveDownloaded}");
            LoggerUtil.LogExit();
            // After three failed attempts downloadedArchiveName can still hold the last target
            // path, so callers must check the return value rather than the name.
            return isArchiveDownloaded;
        }

        internal static bool TryDownloadDriverPackage(string driverPackageDownloadLink, out string downloadedArchiveName)
        {
            LoggerUtil.LogEntry();
            downloadedArchiveName = "";
            bool isArchiveDownloaded = false;
            try
            {
                // The local name is the last path segment of the link placed in the temp root: a
                // link ending in "/pkg.zip" is saved as the temp path + "pkg.zip". Any existing
                // file of that name is replaced or rejected according to
                // SmartDriverUtil.DownloadFile.
                downloadedArchiveName = GetTempFolderPath() + Path.GetFileName(driverPackageDownloadLink).Split('/').Last();
                SmartDriverUtil.DownloadFile(driverPackageDownloadLink, downloadedArchiveName);
                // Success is set only after DownloadFile returns without throwing; a throw leaves
                // false, with the computed path still in downloadedArchiveName.
                isArchiveDownloaded = true;
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit("downloadedArchiveName : " + downloadedArchiveName);

            return isArchiveDownloaded;
        }


        /// <summary>
        /// Fetch model name and product number 
        /// </summary>
        /// <param name="ipAddress"></param>
        internal static void FetchModelNameAndProductNumber(string ipAddress, out string modelname, out string productNumber)
        {
            // Queries the device at ipAddress through PrinterInfo. On failure both outputs stay
            // empty, unless the model name was already read before the product-number call threw,
            // in which case only productNumber is empty.
            LoggerUtil.LogEntry();
            modelname = string.Empty;
            productNumber = string.Empty;

            try
            {
                Ixvevo.DataCollection.PrinterInfo printerInfo = new Ixvevo.DataCollection.PrinterInfo(ipAddress);
                modelname = printerInfo.GetFamilyModelName();
                productNumber = printerInfo.GetProductNumber();
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex);
            }

            LoggerUtil.LogExit("modelName = " + modelname + ", productNumber = " + productNumber);
        }
    }
}
