/*
 * Data classes for the computer's own connection, network and Wi-Fi state, together with service
 * and library versions. PSDrSysInfo pairs the address-only PCNetwork.Networkconfig with a
 * Wificonfig, the same Wificonfig type DeviceInfo uses for printers. Several defaults are null
 * rather than text. EventTracker serializes this object with NullValueHandling.Ignore, so those
 * fields drop out of the JSON when left unset.
 */
using Ixvevo.CDMDataEventHandler.Schema.PCNetwork;

namespace Ixvevo.CDMDataEventHandler.Schema
{
    public class PSDrSysInfo
    {
        public string id { get; set; }
        public string version { get; set; }
        public string eventTriggerReason { get; set; }
        public string sysConnectionState { get; set; }
        public string sysConnectionType { get; set; }
        public string sysNetworkCategory { get; set; }
        public string psdrNTServiceVersion { get; set; }
        public string mPSDrLibraryVersion { get; set; }        
        /// <summary>
        /// The using directive makes both Networkconfig classes visible, so the qualifier is needed
        /// to pick the PCNetwork one.
        /// </summary>
        public PCNetwork.Networkconfig networkConfig { get; set; }
        public Wificonfig wifiConfig { get; set; }

        public PSDrSysInfo()
        {
            eventTriggerReason = "unknown";
            sysConnectionState = null;
            sysConnectionType = null;
            sysNetworkCategory = null;
            psdrNTServiceVersion = null;
            mPSDrLibraryVersion = null;
            wifiConfig = new Wificonfig();
            networkConfig = new PCNetwork.Networkconfig();
        }
    }

    public class Wificonfig
    {
        public string ssid { get; set; }
        public string associatedBssid { get; set; }
        public string routerModelname { get; set; }
        public string authentication { get; set; }
        /// <summary>
        /// channel is a nullable int, and so are the signal strength and noise below, so a value
        /// that was never read stays null instead of 0.
        /// </summary>
        public int? channel { get; set; }
        public string band { get; set; }
        public Signalquality signalQuality { get; set; }

        public Wificonfig()
        {
            ssid = "unknown";
            associatedBssid = "00:00:00-00-00:00";
            routerModelname = null;
            authentication = "readError";
            channel = null;
            band = "unknown";
            signalQuality = new Signalquality();
        }
    }

    public class Signalquality
    {
        public int? strengthIndBm { get; set; }
        public int? noiseIndBm { get; set; }

        public Signalquality()
        {
            strengthIndBm = null;
            noiseIndBm = null;
        }
    }
}
