/*
 * Builds one sysInfoBase event object on first access from SystemInfo probes, with id and version
 * looked up in Constants.EventProperty. Each field follows two steps: a non-empty probe result
 * replaces the inherited default, and then selected fields pass through SchemaUtil checks, either
 * with a pattern or with a length constant. Because the fallback comes first, default values go
 * through the same checks. All the work is in the constructor, and Instance returns the same
 * object on every later read.
 */
using Ixvevo.CDMDataEventHandler.Enums;
using Ixvevo.CDMDataEventHandler.Schema;
using Ixvevo.CDMDataEventHandler.Utils;
using Ixvevo.DataCollection;

namespace Ixvevo.CDMDataEventHandler.Events
{
    public sealed class SysInfoBaseEvent : SysInfoBase
    {
        /// <summary>
        /// Private and set only by Instance here; nothing in this class clears it.
        /// </summary>
        private static SysInfoBase _sysInfoBase;
        public static SysInfoBase Instance
        {
            get
            {
                if (_sysInfoBase == null)
                {
                    _sysInfoBase = new SysInfoBaseEvent();
                }
                return _sysInfoBase;
            }
        }

        private SysInfoBaseEvent()
        {
            LoggerUtil.LogEntry();
            var id = string.Empty;
            Constants.EventProperty.TryGetValue("sysInfoBase_id", out id);
            // The local named id hides the field, which is why the assignment needs this.id.
            this.id = id;
            var sysInfoBaseVersion = string.Empty;
            Constants.EventProperty.TryGetValue("sysInfoBase_version", out sysInfoBaseVersion);
            // The version read from the table is pattern-checked, while the id is stored exactly
            // as found.
            version = SchemaUtil.ValidateDataPatternAndFix(sysInfoBaseVersion, "[^0-9]+\\.[0-9]+\\.[0-9]+",
                0);
            var hpSystemInfo = SystemInfo.GetInstance();

            //osArchitecture
            var osArch = hpSystemInfo.GetOSArchitecture();
            osArchitecture = string.IsNullOrEmpty(osArch) ? osArchitecture : osArch;

            //osCountry
            var country = hpSystemInfo.GetOSCountry();
            osCountry = string.IsNullOrEmpty(country) ? osCountry : country;
            osCountry = SchemaUtil.ValidateDataPatternAndFix(osCountry, "[^A-Z]", 0);

            //osLanguage
            var language = hpSystemInfo.GetOSLanguage();
            osLanguage = string.IsNullOrEmpty(language) ? osLanguage : language;
            //as per new Schema it should not be 'unknown' it should be "un-known"
            if (osLanguage == "unknown")
            {
                // Only the exact lowercase text "unknown" is rewritten; other casings pass through
                // unchanged.
                osLanguage = "un-known";
            }
            //osName
            var name = hpSystemInfo.GetOSName();
            osName = string.IsNullOrEmpty(name) ? osName : name;
            // Called with no pattern and a length constant in place of 0. The OS name and model
            // name use Constants.MAX_LENGTH_64, and the SKU uses Constants.MAX_LENGTH_32.
            osName = SchemaUtil.ValidateDataPatternAndFix(osName, null, Constants.MAX_LENGTH_64);

            //osVersion
            var oSVersion = hpSystemInfo.GetOSVersion();
            osVersion = string.IsNullOrEmpty(oSVersion) ? osVersion : oSVersion;
            osVersion = SchemaUtil.ValidateDataPatternAndFix(osVersion, "[^0-9]+[.][0-9]+[.][0-9]+[.][0-9]+", 0);

            //screenResolution
            var resolution = hpSystemInfo.GetScreenResolution();
            screenResolution = string.IsNullOrEmpty(resolution) ? screenResolution : resolution;
            screenResolution = SchemaUtil.ValidateDataPatternAndFix(screenResolution,
                "[^0-9]+x[0-9]+", 0);

            //sysArchitecture
            var sysArch = hpSystemInfo.GetSystemArchitecture().ToString();
            sysArchitecture = string.IsNullOrEmpty(sysArch) ? sysArchitecture : sysArch;

            //sysBattery
            var battery = hpSystemInfo.GetSystemBattery();
            // The battery, category, manufacturer, touch flag and both architectures are taken as
            // reported, with no schema check.
            sysBattery = string.IsNullOrEmpty(battery) ? sysBattery : battery;

            //sysCategory
            var category = hpSystemInfo.GetSystemCategory();
            sysCategory = string.IsNullOrEmpty(category) ? sysCategory : category;

            //sysManufacturer
            var manufacturer = hpSystemInfo.GetSystemManufacturer();
            sysManufacturer = string.IsNullOrEmpty(manufacturer) ? sysManufacturer : manufacturer;

            //sysModelName
            var modelName = hpSystemInfo.GetSystemModelName();
            sysModelName = string.IsNullOrEmpty(modelName)
                ? sysModelName
                : modelName;
            sysModelName = SchemaUtil.ValidateDataPatternAndFix(sysModelName, null, Constants.MAX_LENGTH_64);

            //sysSKU
            var sku = hpSystemInfo.GetSystemSKU();
            sysSKU = string.IsNullOrEmpty(sku) ? sysSKU : sku;
            sysSKU = SchemaUtil.ValidateDataPatternAndFix(sysSKU, null, Constants.MAX_LENGTH_32);

            //sysTouchEnabled
            var isTouchEnabled = hpSystemInfo.GetTouchEnabled();
            sysTouchEnabled = string.IsNullOrEmpty(isTouchEnabled) ? sysTouchEnabled : isTouchEnabled;

            //sysUUID
            var uuid = hpSystemInfo.GetSystemUUID();
            sysUuid = string.IsNullOrEmpty(uuid) ? sysUuid : uuid;
            // The reported UUID, or the default when it is empty, goes through
            // SchemaUtil.ValidateUUIDAndFix, as in the driver event.
            sysUuid = SchemaUtil.ValidateUUIDAndFix(sysUuid);

            LoggerUtil.LogExit();
        }

        private string GetSystemUuid()
        {
            LoggerUtil.LogEntry();

            LoggerUtil.LogExit();
            return null;
        }
    }
}
