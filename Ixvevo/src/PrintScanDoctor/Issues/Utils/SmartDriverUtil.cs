using Ixvevo.PrintScanDoctor.Enums;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Smart driver package info and file downloads.
    /// </summary>
    internal static class SmartDriverUtil
    {
        /// <summary>
        /// Downloads and parses the SmartDriverPackageInfo XML (element names as the
        /// SmartDriverPackageInfo constants): each DriverInfo element carries its package type
        /// (attribute or child "type"); the driver_rqueue entry gives the driver's version, INF, name,
        /// queue, port and download link, the DXP entry the metadata package's download link. Throws
        /// when the document cannot be had or holds no driver entry.
        /// </summary>
        internal static SmartDriverPackageInfo DownloadAndParseSmartDriverPackageInfoXml(string url)
        {
            LoggerUtil.LogEntry("url=" + url);

            string xml;
            using (WebClient client = new WebClient())
            {
                client.Proxy = WebRequest.DefaultWebProxy;
                xml = client.DownloadString(url);
            }

            SmartDriverPackageInfo packageInfo = new SmartDriverPackageInfo();
            bool driverFound = false;
            foreach (XElement driverInfo in XDocument.Parse(xml).Descendants().Where(e => e.Name.LocalName == SmartDriverPackageInfo.DriverInfo))
            {
                string type = Value(driverInfo, SmartDriverPackageInfo.Type);
                if (string.Equals(type, Constants.DriverPackageType, StringComparison.OrdinalIgnoreCase))
                {
                    packageInfo.DriverVersion = Value(driverInfo, SmartDriverPackageInfo.Version);
                    packageInfo.DriverInfFileName = Value(driverInfo, SmartDriverPackageInfo.Inf);
                    packageInfo.DriverName = Value(driverInfo, SmartDriverPackageInfo.Name);
                    packageInfo.RQueueName = Value(driverInfo, SmartDriverPackageInfo.Queue);
                    packageInfo.RQueuePortName = Value(driverInfo, SmartDriverPackageInfo.Port);
                    packageInfo.DriverPackageDownloadLink = Value(driverInfo, SmartDriverPackageInfo.Download);
                    driverFound = true;
                }
                else if (string.Equals(type, Constants.DxpPackageType, StringComparison.OrdinalIgnoreCase))
                {
                    packageInfo.DXPPackageDownloadLink = Value(driverInfo, SmartDriverPackageInfo.Download);
                }
            }

            if (!driverFound)
            {
                throw new InvalidDataException("No " + Constants.DriverPackageType + " package in " + url);
            }

            LoggerUtil.LogExit($"DriverName={packageInfo.DriverName}, DriverVersion={packageInfo.DriverVersion}, Queue={packageInfo.RQueueName}, Port={packageInfo.RQueuePortName}");
            return packageInfo;
        }

        /// <summary>
        /// Downloads the file to localPath (a path of its own choosing when empty) and returns the
        /// path; throws on failure.
        /// </summary>
        internal static string DownloadFile(string url, string localPath)
        {
            LoggerUtil.LogEntry("url=" + url);

            if (string.IsNullOrEmpty(localPath))
            {
                localPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).AbsolutePath));
            }

            using (WebClient client = new WebClient())
            {
                client.Proxy = WebRequest.DefaultWebProxy;
                client.DownloadFile(url, localPath);
            }

            LoggerUtil.LogExit("localPath=" + localPath);
            return localPath;
        }

        /// <summary>
        /// The value of an attribute or child element of that name (case ignored); "" when absent.
        /// </summary>
        private static string Value(XElement element, string name)
        {
            XAttribute attribute = element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            XElement child = element.Elements().FirstOrDefault(e => string.Equals(e.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            return (attribute?.Value ?? child?.Value ?? string.Empty).Trim();
        }
    }
}
