using Ixvevo.PrintScanDoctor.Enums;
using System;

namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    /// <summary>
    /// Smart driver package info and file downloads.
    /// </summary>
    internal static class SmartDriverUtil
    {
        /// <summary>
        /// Downloads and parses the SmartDriverPackageInfo XML (element names as the
        /// SmartDriverPackageInfo constants).
        /// </summary>
        internal static SmartDriverPackageInfo DownloadAndParseSmartDriverPackageInfoXml(string url)
        {
            throw new NotImplementedException("issue 9");
        }

        /// <summary>
        /// Downloads the file to localPath (a path of its own choosing when empty) and returns the
        /// path; throws on failure.
        /// </summary>
        internal static string DownloadFile(string url, string localPath)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
