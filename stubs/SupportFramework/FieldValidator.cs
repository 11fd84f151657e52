// Stand-in for the support framework's input checks (HP.SupportFramework.Common.Security.FieldValidator), called
// by SelvoNia.AWS on every URL before a request is made.
using System;

namespace HP.SupportFramework.Common.Security
{
    /// <summary>
    /// Checks that a string is a well-formed web address.
    /// </summary>
    public static class FieldValidator
    {
        /// <summary>
        /// True for an absolute http(s) URL with a valid host name, no query and no fragment.
        /// </summary>
        public static bool IsValidURL(string url)
        {
            return TryParse(url, out Uri uri) && uri.Query.Length == 0;
        }

        /// <summary>
        /// True for an absolute http(s) URL with a valid host name and a query string, no fragment.
        /// </summary>
        public static bool IsValidURLWithQuery(string url)
        {
            return TryParse(url, out Uri uri) && uri.Query.Length > 1;
        }

        private static bool TryParse(string url, out Uri uri)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
                && Uri.CheckHostName(uri.Host) != UriHostNameType.Unknown
                && uri.Fragment.Length == 0;
        }
    }
}
