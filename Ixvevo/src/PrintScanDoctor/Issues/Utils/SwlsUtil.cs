/*
 * Looks up a driver-only software package from the SWLS service by product number or by model
 * name. Both public queries build a request Uri through SwlsHelper and pass it to
 * SearchForDriverOnlyPackage. That method repeats QueryAndParseDriverPackageInfo up to
 * Constants.SERVER_RETRY_COUNT times, with a blocking delay between tries. Each try fetches JSON
 * through WebRequestWrapper, deserializes it into SoftwareLookupPackageData entries, converts each
 * with CreateSoftwarePackage and keeps the first V4DriverOnly one. A try counts as successful as
 * soon as the response parses, even when it holds no driver-only package.
 */
namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net;
    using System.Threading.Tasks;
    using Ixvevo.PrintScanDoctor.Enums;
    using Ixvevo.PrintScanDoctor.Helpers;
    /// <summary>
    /// class to implement SWLS utility functions.
    /// </summary>
    public class SwlsUtil
    {
        /// <summary>
        /// Method to get the SoftwarePackage Object by querying SWLS With Product Number.
        /// </summary>
        /// <param name="productNumber">Product Number</param>
        /// <returns>The SoftwarePackage object.</returns>
        public static SoftwarePackage QuerySwlsWithProductNumber(string productNumber)
        {
            // The product number goes in the third argument with the first two left null; the
            // result is null when no V4DriverOnly package is found or every attempt fails.
            Uri address = SwlsHelper.ConstructSwlsQueryUri(null, null, productNumber, true);
            return SearchForDriverOnlyPackage(address);
        }

        /// <summary>
        /// Method to get the SoftwarePackage Object by querying SWLS With Model Name.
        /// </summary>
        /// <param name="modelname">Modelname</param>
        /// <returns>The SoftwarePackage object.</returns>
        public static SoftwarePackage QuerySwlsWithModelname(string modelname)
        {
            // Same flow as the product-number query, but the model name goes in the first
            // argument.
            Uri address = SwlsHelper.ConstructSwlsQueryUri(modelname, null, null, true);
            return SearchForDriverOnlyPackage(address);
        }

        /// <summary>
        /// SWLS GC-DN Safety: Method to create a Driver Packet Software Package and call SWLS to fetch results.
        /// </summary>
        /// <param name="address">The constructed SWLS Uri (based on product number, family or other identifiers).</param>
        /// <returns>The SoftwarePackage. Else, null.</returns>
        private static SoftwarePackage SearchForDriverOnlyPackage(Uri address)
        {
            SoftwarePackage driverOnlyPackage = null;

            int attempt = 0;
            bool success = false;

            LoggerUtil.LogEntry();
            // success only reports that a response was parsed into a list, not that a package was
            // found, so a parsed list without a driver-only entry ends the loop.
            while (!success)
            {
                attempt++;
                LoggerUtil.LogInfo(string.Format("Attempt {0} to Get the Software Package List From SWLS", attempt));
                success = QueryAndParseDriverPackageInfo(address, out driverOnlyPackage);
                // The cap is checked after the query and before the delay, so the last attempt
                // never waits; with a count of 3, attempts 1 and 2 are each followed by a delay
                // and attempt 3 breaks out whatever its outcome.
                if (attempt >= Constants.SERVER_RETRY_COUNT)
                {
                    LoggerUtil.LogInfo(string.Format("Stopping SWLS query as retry count reached {0}", Constants.SERVER_RETRY_COUNT));
                    break;
                }

                // Blocks the calling thread for the whole delay rather than awaiting it.
                Task.Delay(Constants.SERVER_RETRY_DELAY).Wait();
            }

            // Null here covers both exhausted retries and a parsed list that had no V4DriverOnly
            // entry.
            if (driverOnlyPackage == null)
            {
                LoggerUtil.LogInfo("Could not obtain driver only package from SWLS. Either SWLS query failed or no package is available");
            }

            LoggerUtil.LogExit();
            return driverOnlyPackage;
        }

        /// <summary>
        /// Create Software Package
        /// </summary>
        /// <param name="swlsPkg">swlsPkg.</param>
        internal static SoftwarePackage CreateSoftwarePackage(SoftwareLookupPackageData swlsPkg)
        {
            SoftwarePackage package = null;

            try
            {
                // FtpURL and Type are the only required fields; a null swlsPkg throws here and is
                // caught below, which also yields null.
                if (string.IsNullOrEmpty(swlsPkg.FtpURL) || string.IsNullOrEmpty(swlsPkg.Type))
                {
                    LoggerUtil.LogInfo("Insufficient data received from SWLS.  Package object not created.");
                    return null;
                }

                SoftwarePackageType swPkgType = SwlsHelper.MapSoftwarePackageType(swlsPkg.Type);
                string swPkgDescription = string.Empty;
                if (!string.IsNullOrEmpty(swlsPkg.Description))
                {
                    // Decodes HTML entities in the description, so "&amp;" becomes "&".
                    swPkgDescription = WebUtility.HtmlDecode(swlsPkg.Description);
                }

                string swPkgVersion = string.Empty;
                if (!string.IsNullOrEmpty(swlsPkg.Version))
                {
                    swPkgVersion = swlsPkg.Version;
                }

                // A relative or malformed URL makes the Uri constructor throw; the catch below
                // logs the message and null is returned instead of a package.
                Uri swPkgFtpUrl = new Uri(swlsPkg.FtpURL);
                Uri swPkgHelpUrl = null;
                if (!string.IsNullOrEmpty(swlsPkg.HelpURL))
                {
                    swPkgHelpUrl = new Uri(swlsPkg.HelpURL);
                }

                string swPkgIdentifier = string.Empty;
                if (!string.IsNullOrEmpty(swlsPkg.Identifier))
                {
                    swPkgIdentifier = swlsPkg.Identifier;
                }

                // SWLS data supplies no file size here, so every package is created with 0.
                double fileSize = 0;
                string pid = swlsPkg.PID;
                string modelname = swlsPkg.ModelName;
                package = new SoftwarePackage(swlsPkg.Title, swPkgType, string.Empty, swPkgDescription, swPkgVersion, swPkgFtpUrl, swPkgHelpUrl, fileSize, pid, modelname, swPkgIdentifier);
            }
            catch(Exception ex)
            {
                LoggerUtil.LogError("Exception caught reading software package data.", ex.Message);
            }

            return package;
        }

        /// <summary>
        /// Makes SWLS Query (GET) for Driver Only Package List and returns the V4DriverOnly package
        /// </summary>
        /// <param name="address">address.</param>
        /// <param name="driverOnlyPackage">driverOnlyPackage. Out param</param>
        /// <returns>True, if the package list was queried from SWLS. Else, false.</returns>
        private static bool QueryAndParseDriverPackageInfo(Uri address, out SoftwarePackage driverOnlyPackage)
        {
            driverOnlyPackage = null;
            bool success = false;

            LoggerUtil.LogEntry();

            //stopwatch for getting swls data
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            //start the swls query task
            Task<string> ret= WebRequestWrapper.WebGetRequestAsync(address, false, null, 0);
            // Timing ends once WebGetRequestAsync hands back its task; waiting for the response
            // itself happens later, when ret.Result is read.
            stopwatch.Stop();
            LoggerUtil.LogInfo("Elapsed time (msec) for request to SWLS: " + stopwatch.Elapsed.TotalMilliseconds);
            //deserialize from SWLS returned information
            List<SoftwareLookupPackageData> swlsPkgList = null;
            if (ret!=null)
            {
                try
                {
                    // Reading Result blocks until the request finishes; WebGetRequestAsync yields
                    // a null string on failure, which makes DeserializeObject throw, so a failed
                    // request lands in the catch and the attempt counts as unsuccessful.
                    swlsPkgList = JsonConvert.DeserializeObject<List<SoftwareLookupPackageData>>(ret.Result);
                }
                catch (Exception e)
                {
                    LoggerUtil.LogError("Exception caught deserializing software package JSON."+e.Message, e.Message);
                    swlsPkgList = null;
                }
            }

            if (swlsPkgList != null)
            {
                // An empty array still counts as success, so the caller stops retrying and returns
                // null.
                success = true;
                foreach (SoftwareLookupPackageData swlsPkg in swlsPkgList)
                {
                    LoggerUtil.LogInfo("Package modelname = " + swlsPkg.ModelName + ", Package Type = " + swlsPkg.Type +
                                   ", Package Title = " + swlsPkg.Title + ", Package FTP Url = " + swlsPkg.FtpURL);

                    SoftwarePackage package = SwlsUtil.CreateSoftwarePackage(swlsPkg);
                    // Entries that fail conversion are skipped; only the first V4DriverOnly entry
                    // is kept and later ones are ignored.
                    if (package != null && package.PackageType == SoftwarePackageType.V4DriverOnly)
                    {
                        LoggerUtil.LogInfo(package.PackageType + " package found for " + swlsPkg.ModelName);
                        LoggerUtil.LogInfo(package.ToString());
                        driverOnlyPackage = package;
                        LoggerUtil.LogInfo("V4DriverOnly Package found in SWLS query response.");
                        break;
                    }
                }
            }

            LoggerUtil.LogExit();
            return success;
        }
    }
}
