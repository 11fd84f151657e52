// Stand-in for the support framework's TLS certificate policy
// (HP.SupportFramework.Common.Security.ServerCertificateValidationScope), called by SelvoNia.AWS on each request.
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace HP.SupportFramework.Common.Security
{
    /// <summary>
    /// Decides whether a server's certificate is accepted.
    /// </summary>
    public class ServerCertificateValidationScope
    {
        /// <summary>
        /// Accepts a certificate only when it names the host and its chain builds to a trusted root without errors.
        /// </summary>
        public bool ValidateSSLCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return certificate != null && sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
