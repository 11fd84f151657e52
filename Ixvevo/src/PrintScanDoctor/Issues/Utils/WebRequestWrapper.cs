namespace Ixvevo.PrintScanDoctor.Issues.Utils
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// class to implement web request wrapper.
    /// </summary>
    public static class WebRequestWrapper
    {
        private const int DEFAULT_WEB_SERVER_TIMEOUT = 15000; //timeout for SWLS request

        /// <summary>
        /// Gets or sets the static value to be used for OutputStatus.
        /// </summary>
        public static string OutputStatus { get; private set; }

        /// <summary>
        /// Proxy-enabled method to execute Web GET Request asynchronously and return response string.
        /// </summary>
        /// <param name="address">Address URL.</param>
        /// <param name="returnResponseUri">Not used; the response stream is always read.</param>
        /// <param name="userAgent">Not used; the default user agent is always used.</param>
        /// <param name="timeoutMs">Not used; the default timeout is always used.</param>
        /// <returns>Web response string.</returns>
        public static async Task<string> WebGetRequestAsync(
                                            Uri address,
                                            bool returnResponseUri,
                                            string userAgent,
                                            int timeoutMs)
        {
            string output = null;
            // OutputStatus is static and shared, so concurrent calls overwrite each other's
            // status. It is reset to empty at the start of every call.
            OutputStatus = string.Empty;

            try
            {
                var request = WebRequest.Create(address);
                // Uses the system default proxy so that requests work on networks that need one.
                request.Proxy = WebRequest.DefaultWebProxy;
                request.Method = "GET";

                // No timeout is set on the request, so DEFAULT_WEB_SERVER_TIMEOUT and timeoutMs
                // have no effect here. The response object is not disposed; only the stream is
                // closed, by the reader.
                Stream resultStream = (await request.GetResponseAsync()).GetResponseStream();
                if (resultStream != null)
                {
                    // The body is always decoded as UTF-8, whatever charset the response declares.
                    using (StreamReader sr = new StreamReader(resultStream, Encoding.UTF8))
                    {
                        output = sr.ReadToEnd();
                    }
                }
            }
            catch (WebException wex)
            {
                // All failures return null rather than throwing, so callers must check for null.
                // OutputStatus records the WebException status, such as a timeout or name
                // resolution failure.
                output = null;
                OutputStatus = "WebException=" + wex.Status;
                LoggerUtil.LogError("WebException caught: " + wex.Status + ", Request address: " + address + " - " + wex.Message + address, wex.Message);
                LoggerUtil.LogError("WebGetRequestError=" + OutputStatus + "; address = " + address, "WebGetRequestAsync");
            }
            catch (Exception e)
            {
                output = null;
                // For other exceptions, OutputStatus holds the full type name of the exception.
                OutputStatus = e.GetType().ToString();
                LoggerUtil.LogError("Exception caught: " + e.GetType() + ", Request address: " + address + address, e.Message);
                LoggerUtil.LogError("WebGetRequestError=" + OutputStatus + "; address = " + address, "WebGetRequestAsync");
            }

            return output;
        }
    }
}
