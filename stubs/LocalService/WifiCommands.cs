// Stand-in for the local privileged service: the PsdrService Wi-Fi commands (network category of
// the connected network, its passphrase), done on the machine file's "wifi" object:
// {"interfaces": [{name, description}], "networks": [{ssid, ..., connected, category, passphrase}]}.
using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Newtonsoft.Json.Linq;
using Standin.Machine;
using System.Collections.Generic;
using System.Linq;

namespace Standin.LocalService
{
    /// <summary>
    /// Wi-Fi commands of PsdrService.
    /// </summary>
    public static class WifiCommands
    {
        public static void Register()
        {
            ServiceHost.Add(PrintQueueCommands.PsdrService, 9, p => ConnectedNetwork(MachineFile.Load())["category"]);
            ServiceHost.Add(PrintQueueCommands.PsdrService, 10, p => PrintQueueCommands.Change(m =>
            {
                int category = (int)p["wifiNetworkCategory"];
                if (category == (int)WifiNetworkCategory.DomainAuthenticated || category < 0 || category > 2)
                {
                    // Only a domain controller puts a network in the domain category.
                    throw new ServiceError(PsdrServiceErrors.InternalError, "the category cannot be set to " + category);
                }
                ConnectedNetwork(m)["category"] = category;
            }));
            ServiceHost.Add(PrintQueueCommands.PsdrService, 11, p =>
            {
                JToken passphrase = ConnectedNetwork(MachineFile.Load())["passphrase"];
                if (string.IsNullOrEmpty((string)passphrase))
                {
                    throw new ServiceError(PsdrServiceErrors.WirelessProfileNoEncryption);
                }
                return passphrase;
            });
        }

        /// <summary>
        /// The one network a wireless interface is connected to, or the WLAN error that says why
        /// there is none.
        /// </summary>
        private static JObject ConnectedNetwork(JObject machine)
        {
            JObject wifi = machine["wifi"] as JObject ?? new JObject();
            if (!(wifi["interfaces"] is JArray interfaces) || interfaces.Count == 0)
            {
                throw new ServiceError(PsdrServiceErrors.WlanNoInterfaceFound);
            }
            List<JObject> connected = (wifi["networks"] as JArray ?? new JArray()).OfType<JObject>().Where(n => (bool?)n["connected"] == true).ToList();
            if (connected.Count == 0)
            {
                throw new ServiceError(PsdrServiceErrors.WlanNotConnected);
            }
            if (connected.Count > 1)
            {
                throw new ServiceError(PsdrServiceErrors.MultipleWlansConnected);
            }
            return connected[0];
        }
    }
}
