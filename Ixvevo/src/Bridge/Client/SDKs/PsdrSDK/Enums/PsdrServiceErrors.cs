/*
 * Defines the Psdr service's error codes and a lookup from each failure code to a readable
 * message. Each code comes from ErrorParser.ServiceApplicationErrorCode applied to an index from 0
 * to 17, and ErrorMessages is keyed by those computed values, not by the indexes. The request
 * classes in JsonObjects hand ErrorMessages to UtilHelper when they build exceptions for invalid
 * input.
 */
using Ixvevo.Bridge.Client.Error;
using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.SDKs.PsdrSDK.Enums
{
    /// <summary>
    /// All members are static fields. The codes are not compile-time constants, so a switch must
    /// compare them through when clauses or if statements rather than plain case labels.
    /// </summary>
    public sealed class PsdrServiceErrors
    {
        /// <summary>
        /// Index 0 has no entry in ErrorMessages, so looking this code up with the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        public static int HpHsaSuccess = ErrorParser.ServiceApplicationErrorCode(0);

        /// <summary>
        /// Indexes 1 through 17 each have exactly one message in ErrorMessages.
        /// </summary>
        public static int FunctionNotFoundError = ErrorParser.ServiceApplicationErrorCode(1);

        public static int InternalError = ErrorParser.ServiceApplicationErrorCode(2);

        public static int InvalidPrinterName = ErrorParser.ServiceApplicationErrorCode(3);

        /// <summary>
        /// Index 4 is listed after index 5 in ErrorMessages, and dictionary order has no effect on
        /// lookup.
        /// </summary>
        public static int PortNameAlreadyExists = ErrorParser.ServiceApplicationErrorCode(4);

        public static int PrintQueueNameAlreadyExists = ErrorParser.ServiceApplicationErrorCode(5);

        public static int InstallTimeoutError = ErrorParser.ServiceApplicationErrorCode(6);

        public static int NoUpdatesAvailable = ErrorParser.ServiceApplicationErrorCode(7);

        public static int WlanNoInterfaceFound = ErrorParser.ServiceApplicationErrorCode(8);

        public static int WirelessProfileNoEncryption = ErrorParser.ServiceApplicationErrorCode(9);

        public static int WlanNotConnected = ErrorParser.ServiceApplicationErrorCode(10);

        public static int MultipleWlansConnected = ErrorParser.ServiceApplicationErrorCode(11);

        public static int AccessDenied = ErrorParser.ServiceApplicationErrorCode(12);

        public static int TaskDoesNotExist = ErrorParser.ServiceApplicationErrorCode(13);

        public static int TaskAlreadyExist = ErrorParser.ServiceApplicationErrorCode(14);    
        
        /// <summary>
        /// Index 15 is listed last in ErrorMessages, after 16 and 17.
        /// </summary>
        public static int InvalidMetadataPackageStructure = ErrorParser.ServiceApplicationErrorCode(15);

        public static int TaskAlreadyDisabled = ErrorParser.ServiceApplicationErrorCode(16);

        /// <summary>
        /// These fields must stay above ErrorMessages, because static initializers run in textual
        /// order. A code declared below the dictionary would still be 0 when the dictionary is
        /// built. The initializer adds its keys with Add, so two indexes that give the same code
        /// would make the type initializer throw.
        /// </summary>
        public static int TaskAlreadyEnabled = ErrorParser.ServiceApplicationErrorCode(17);


        // Dictionary<ErrorCode, ErrorMessage>
        public static Dictionary<int, string> ErrorMessages = new Dictionary<int, string>()
        {
            {
                FunctionNotFoundError,
                "Requested function not supported in HSA service"
            },

            {
                InternalError,
                "Internal service error"
            },

            {
                InvalidPrinterName,
                "OpenPrinter API call failed due to wrong print queue name"
            },

            {
                PrintQueueNameAlreadyExists,
                "Print queue with this name already exists."
            },

            {
                PortNameAlreadyExists,
                "Port with this name already exists."
            },

            {
                InstallTimeoutError,
                "Driver install failed due to timeout"
            },
            {
                NoUpdatesAvailable,
                "No windows updates available"
            },

            {
                WlanNoInterfaceFound,
                "No Wireless Interfaces Found"
            },

            {
                WirelessProfileNoEncryption,
                "Wireless Profile has no password "
            },

            {
                WlanNotConnected,
                "System is not connected to any wireless profile"
            },

            {
                MultipleWlansConnected,
                "System is connected to more than one Wlan interfaces"
            },

            {
                AccessDenied,
                "Access Denied"
            },

            {
                TaskDoesNotExist,
                "The Task does not exist."
            },

            {
                TaskAlreadyExist,
                "The Task already exist."
            },

            {
                TaskAlreadyDisabled,
                "The Task already Disabled."
            },

            {
                TaskAlreadyEnabled,
                "The Task already Enabled."
            },   
            
            {
                InvalidMetadataPackageStructure,
                "The structure of source metadata package is invalid."
            }
        };
    }
}
