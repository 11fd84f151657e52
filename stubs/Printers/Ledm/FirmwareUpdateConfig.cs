// Stand-in for the printers: the PUT of /FirmwareUpdate/WebFWUpdate/Config, which turns the
// printer's automatic firmware update on or off (Basic auth as for the product actions).
using Newtonsoft.Json.Linq;
using Standin.Http;
using System;
using System.Linq;
using System.Xml.Linq;
using static Standin.Printers.Ledm.LedmNames;

namespace Standin.Printers.Ledm
{
    /// <summary>
    /// Applies a firmware update config to the entry's autoFirmwareUpdate.
    /// </summary>
    public static class FirmwareUpdateConfig
    {
        public const string Path = "/FirmwareUpdate/WebFWUpdate/Config";

        public static StandinResponse Put(JToken printer, string body)
        {
            XElement update;
            try
            {
                update = XElement.Parse(body.Trim()).Descendants(Fwudyn + "AutomaticUpdate").FirstOrDefault();
            }
            catch (Exception e)
            {
                return StandinResponse.Text(400, e.Message);
            }
            if (update == null)
            {
                return StandinResponse.Text(400, "no AutomaticUpdate in the config");
            }
            printer["autoFirmwareUpdate"] = update.Value.Trim() == "enabled";
            return StandinResponse.Text(200, "");
        }
    }
}
