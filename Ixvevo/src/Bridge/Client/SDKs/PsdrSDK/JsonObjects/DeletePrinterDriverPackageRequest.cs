using Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums;
using Ixvevo.Bridge.Client.Utils;

using Ixvevo.Bridge.Logging;

using Newtonsoft.Json;

using System;
using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.JsonObjects
{
    ///<summary>
    ///
    /// This enables forceful uninstallation of a third-party driver package.
    /// This API shall be used very carefully, otherwise it may break any exisiting print scheduling or device scan services.
    ///
    /// This api does not enumerate devices or printer, so there is no impact expected by this api call.
    ///
    /// This api is capable of handling package directory which contains one or more driver .inf files.
    ///
    /// Error e no1 -HSA_ERROR_INVALID_METADATA_PACKAGE_STRUCTURE(If the given package has multiple directories with different INFs)
    /// Error e no2 -HSA_ERROR_DRIVER_INF_NOT_FOUND(If the given path does not contain any INF file)
    ///
    ///
    /// The driver metadata source path passed to this api, will be deleted if the uninstall call is successfull.
    ///
    /// The driver shall be extracted in a path and that same path shall be given a source path to this api.
    ///
    /// This api expects the source package folder to follow a specific pattern below to deduce correct driver .inf name.
    ///
    /// Ex .:
    /// srcPackageDirectory	's folder structure pattern expecting following names and structure inside.If multiple .inf files are found, than the given package is likely to be incorrect.
    ///Device_IPtrnt.inf,
    ///Device_IPtrnt.sys,
    ///Device_IPtrnt.cat,
    ///
    /// </summary>
    public sealed class DeletePrinterDriverPackageRequest
    {
        /// <summary>/// Represents driver store location e g. /SOURCE_DIR/HP_LJ_100_150_spChvV5316481-3c2m/ /// </summary>
        [JsonProperty(PropertyName = "driverStoreLocation")]
        public string DriverStoreLocation { get; set; }
        /// <summary>
        /// Rejects a null or empty store location before any object exists, so a serialized request
        /// always carries a non-empty driverStoreLocation.
        /// </summary>
        public DeletePrinterDriverPackageRequest(string inDriverStoreLocation)
        {
            // nameof on the constructor gives the class name, which GenerateException takes as the
            // reporting function name.
            string funcName = nameof(DeletePrinterDriverPackageRequest);
            // Verify if the inDriverStoreLocation parameter is null or empty
            UtilHelper utilHelper = new UtilHelper(SystemInformationEventSource.Log, PsdrServiceErrors.ErrorMessages);
            if (string.IsNullOrEmpty(inDriverStoreLocation))
            {
                // Throw an Exception
                ArgumentNullException nullException = new ArgumentNullException(nameof(DriverStoreLocation));
                // The null-argument exception is wrapped by GenerateException and the wrapped
                // result is thrown, so callers see that type at Warning level with error code 0,
                // not a bare ArgumentNullException.
                throw utilHelper.GenerateException(funcName, nullException.Message, nullException, default(int), EventLevel.Warning);
            }
            this.DriverStoreLocation = inDriverStoreLocation;
        }
    }
}
