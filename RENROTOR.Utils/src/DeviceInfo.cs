/*
 * Holds the data kept for one printer device as plain auto-properties with no logic of their own,
 * so any validation, defaulting or consistency between properties is left to the code that fills
 * and reads an instance.
 */
using System;

namespace RENROTOR.Utils
{
    /// <summary>
    /// With no initializers, a new instance has every bool false, every string null, PIDSRetryCount
    /// zero and IsDefaultPrinter null.
    /// </summary>
    class DeviceInfo
    {
        /// <summary>
        /// Unlike every other member, PIDRetry is internal, so only code in the same assembly can
        /// read or set it.
        /// </summary>
        internal bool PIDRetry { get; set; }

        // flag for active device
        public bool Active { get; set; }

        public string AfterEOS { get; set; }
        public string DetectMethod { get; set; }

        public bool DeviceNotified { get; set; }

        // Type of printer 
        public string DeviceType { get; set; }
        public string Dynamic { get; set; }
        public string ExtendWarrantyPw { get; set; }
        public string EOSDate { get; set; }

        /// <summary>
        /// FullSerialNumber, SerialNumber and the UseFullSerial flag are independent properties,
        /// and nothing here keeps them consistent with each other.
        /// </summary>
        public string FullSerialNumber { get; set; }

        public string IdMethod { get; set; }

        public string IpAddress { get; set; }

        /// <summary>
        /// Being nullable, it has a third state, null, which is distinct from an explicit false and
        /// is the value of a new instance.
        /// </summary>
        public bool? IsDefaultPrinter { get; set; }

        public bool IsHPSAInstalled { get; set; }

        // flag for removed device.
        public bool IsRemoved { get; set; }

        public bool IsRemovedProfile { get; set; }

        public string ImageLink { get; set; }
        public string ManualLink { get; set; }

        public String Masl { get; set; }
        public String NickName { get; set; }

        public String NickProfile { get; set; }

        public string ProductAudience { get; set; }
        public string ProductBigSeriesOid { get; set; }

        public string ProductImageFilePath { get; set; }

        public string ProductLineCode { get; set; }

        public string ProductLineGroup { get; set; }

        public string ProductName { get; set; }
        public string ProductNameOid { get; set; }

        public string ProductNumber { get; set; }

        public string ProductNumberOid { get; set; }

        public string ProductSeriesOid { get; set; }
        public string ProductType { get; set; }
        public string SamsungSerial { get; set; }

        public string SpecFilePath { get; set; }
        public string SerialNumber { get; set; }

        public string SoftwareLink { get; set; }
        public string SupportLink { get; set; }

        public string SupportNameOid { get; set; }
        public string SupportSubcategoryOid { get; set; }
        public bool UseFullSerial { get; set; }

        // the value to identify a printer device
        public string UUID { get; set; }

        public string UUIDSrc { get; set; }

        public string VidPid { get; set; }

        public string WarrantyNoCarepaq { get; set; }

        public string FaqLink { get; set; }

        /// <summary>
        /// Nothing here bounds this count or ties it to PIDRetry; the two are set independently.
        /// </summary>
        public int PIDSRetryCount { get; set; }
    }
}
