using System;

namespace Ixvevo.PrintScanDoctor.Enums
{
    /// <summary>
    /// The passphrase of the connected Wi-Fi. Result and Message follow the network category
    /// responses, whose error mapping covers the same wireless failures.
    /// </summary>
    public class PsdrGetWiFiPassphraseResponse : PsdrNwCategoryResponse
    {
        public String Passphrase { get; set; }

        public PsdrGetWiFiPassphraseResponse() : base()
        {
            this.Passphrase = "";
        }

        internal void UpdateGetWiFiPassphraseResponse(String passphrase, PsdrNetworkCategoryResult result, String message = "")
        {
            this.Passphrase = passphrase;
            this.UpdateNwCategoryResponse(result, message);
        }

        internal void UpdateResponse(Exception ex)
        {
            this.UpdateNwCategoryResponse(ex);
        }
    }
}
