/*
 * Reads printer properties for a single IP address. Each querying getter first asks
 * PrinterInfoCDMHelper and asks PrinterInfoLedmHelper for the same value only when that call
 * returns false. The constructor runs a support check once and stores the result in a static flag
 * on PrinterInfoLedmHelper, so that flag is shared by every PrinterInfo and reflects whichever
 * instance was constructed last. Getters share only the stored address and may be called in any
 * order after construction. Each catches and logs exceptions instead of letting them escape, and
 * returns its initial default, or whatever a helper had already written, when a call throws.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Net.NetworkInformation;
using Ixvevo.DataCollection.Enums;
using Ixvevo.DataCollection.Utils;
using System.Xml.Schema;

namespace Ixvevo.DataCollection
{
    /// <summary>
    /// Handles Printer info acquisition.
    /// </summary>
    public class PrinterInfo
    {
        /// <summary>
        /// Target printer address, set once in the constructor and passed unchanged to every helper
        /// call.
        /// </summary>
        private string ipAddress;

        public PrinterInfo(string _ipAddress)
        {

            ipAddress = _ipAddress;
            // The check runs during construction, so creating an instance always performs it for
            // this address. Its outcome goes into a static field, replacing any value left by an
            // earlier instance for a different address.
            bool isLedmSupported = PrinterInfoLedmHelper.IsLedmUriSupported(ipAddress);
            // Both branches mirror isLedmSupported exactly, so the shared flag ends up equal to
            // the check result.
            if (isLedmSupported)
            {
                PrinterInfoLedmHelper.isPrinterLedmSupported = true;
            }
            else
            {
                PrinterInfoLedmHelper.isPrinterLedmSupported = false;
            }


        }

        public string GetFirmwareVersion()
        {
            LoggerUtil.LogEntry();

            string strFWVersion = string.Empty;
            try
            {
                // The Ledm helper's return value is ignored. After a CDM failure the result is
                // whatever that helper wrote to the out value, even if it also failed.
                if(!PrinterInfoCDMHelper.GetFirmwareVersion(ipAddress, out strFWVersion))
                {
                    PrinterInfoLedmHelper.GetFirmwareVersion(ipAddress, out strFWVersion);
                } 

            }
            catch (Exception ex)
            {
                // Unlike the other getters, the catch resets the result, so a partial value
                // written before the throw is not returned; the caller sees an empty string.
                strFWVersion = "";
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return strFWVersion;
        }

        public string IsAutoFWUpdateEnabled()
        {
            LoggerUtil.LogEntry();

            // Both helpers must assign their out argument before returning normally, so "unknown"
            // reaches the caller only when a helper throws before writing it.
            string isAutoUpdateEnabled = "unknown";
            try
            {
                if(!PrinterInfoCDMHelper.IsAutoFirmwareUpdateEnabled(ipAddress, out isAutoUpdateEnabled))
                {
                    PrinterInfoLedmHelper.IsAutoFirmwareUpdateEnabled(ipAddress, out isAutoUpdateEnabled);
                }
               

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return isAutoUpdateEnabled;
        }

        public string GetConnectionState()
        {
            LoggerUtil.LogEntry();

            // As with auto-update, "unknown" survives only if a helper throws before assigning the
            // out value.
            string connectionState = "unknown";
            try
            {
                if(!PrinterInfoCDMHelper.GetConnectionState(ipAddress, out connectionState))
                {
                    PrinterInfoLedmHelper.GetConnectionState(ipAddress, out connectionState);
                }
                

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return connectionState;
        }

        public string GetPrinterConnectionType()
        {
            LoggerUtil.LogEntry();
            // The Ledm helper is asked only when the CDM helper returns false, and its answer is
            // taken as-is.
            string connectionType = "unknown";
            try
            {
                if(!PrinterInfoCDMHelper.GetPrinterConnectionType(ipAddress, out connectionType))
                {
                    PrinterInfoLedmHelper.GetPrinterConnectionType(ipAddress, out connectionType);
                }
               
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }


            LoggerUtil.LogExit();
            return connectionType;
        }

        public string GetSSID()
        {
            LoggerUtil.LogEntry();
            // An empty string is returned only when a helper throws before writing the SSID.
            string strSSID = "";
            try
            {
                if(!PrinterInfoCDMHelper.GetSSID(ipAddress, out strSSID))
                {
                    PrinterInfoLedmHelper.GetSSID(ipAddress, out strSSID);

                }
                
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return strSSID;
        }


        public string GetBSSID()
        {
            LoggerUtil.LogEntry();
            // Same pattern as GetSSID: CDM first, Ledm on a false return, empty string on an early
            // exception.
            string strBSSID = "";
            try
            {
                if(!PrinterInfoCDMHelper.GetBSSID(ipAddress, out strBSSID))
                {
                    PrinterInfoLedmHelper.GetBSSID(ipAddress, out strBSSID);
                }                

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return strBSSID;
        }

        public int GetChannel()
        {
            LoggerUtil.LogEntry();

            string strlChannel = "";
            int intChannel = 0;
            // Unlike the string getters, the Ledm result is kept in success, so the text is parsed
            // only when one helper reported success.
            bool success = false;


            try
            {
                success = PrinterInfoCDMHelper.GetChannel(ipAddress, out strlChannel);
                if(!success)
                {
                    success = PrinterInfoLedmHelper.GetChannel(ipAddress, out strlChannel);
                }
               
                // Convert.ToInt32 accepts a plain signed integer such as "6" or "149". Text such
                // as "6 (2.4GHz)" throws FormatException, which the catch logs, leaving 0. A 0
                // therefore stands for failure of both helpers, empty text, or unparsable text.
                if(success && !string.IsNullOrEmpty(strlChannel))
                intChannel = Convert.ToInt32(strlChannel);
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return intChannel;

        }

        public string GetFrequencyBand()
        {
            LoggerUtil.LogEntry();

            // "unknown" is returned only when a helper throws before writing the band.
            string frequenceyBand = "unknown";
            try
            {
                if (!PrinterInfoCDMHelper.GetFrequencyBand(ipAddress, out frequenceyBand))
                {
                    PrinterInfoLedmHelper.GetFrequencyBand(ipAddress, out frequenceyBand);
                }
                    

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }


            LoggerUtil.LogExit();
            return frequenceyBand;
        }

        public int GetSignalStrength()
        {
            LoggerUtil.LogEntry();

            string strSignalStrength = string.Empty;
            int signalStrength = 0;
            // The text is parsed exactly as in GetChannel. "-45" becomes -45, while empty text,
            // failure of both helpers, or text such as "-45dBm" all yield 0.
            bool success=false;

            try
            {
                success=PrinterInfoCDMHelper.GetSignalStrength(ipAddress, out strSignalStrength);
                if (!success)
                {
                    success=PrinterInfoLedmHelper.GetSignalStrength(ipAddress, out strSignalStrength);
                }

                if (success && !string.IsNullOrEmpty(strSignalStrength))
                    signalStrength = Convert.ToInt32(strSignalStrength);

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return signalStrength;
        }

        public string GetNetworkInterfaceName()
        {
            LoggerUtil.LogEntry();

            // Starts as null, so a throw before either helper assigns the name returns null rather
            // than an empty string.
            string networkInterfaceName = null;
            try
            {
                if (!PrinterInfoCDMHelper.GetNetworkInterfaceName(ipAddress, out networkInterfaceName))
                {
                    PrinterInfoLedmHelper.GetNetworkInterfaceName(ipAddress, out networkInterfaceName);
                }
                   
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return networkInterfaceName;
        }

        public string GetNetworkInterfaceType()
        {
            LoggerUtil.LogEntry();

            // Null on an early exception, otherwise the value from whichever helper answered last.
            string intfType = null;
            try
            {
                if (!PrinterInfoCDMHelper.GetNetworkInterfaceType(ipAddress, out intfType))
                {
                    PrinterInfoLedmHelper.GetNetworkInterfaceType(ipAddress, out intfType);
                }
                    
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            LoggerUtil.LogExit();
            return intfType;
        }

        public string CheckforIPV4EnabledStatus()
        {
            LoggerUtil.LogEntry();

            string ipv4EnabledStatus = null;

            try
            {
                // The fallback here goes through a shared protocol check selected by
                // Constants.ipv4. CheckforIPV6EnabledStatus makes the same call with
                // Constants.ipv6.
                if(!PrinterInfoCDMHelper.GetIPV4Status(ipAddress, out ipv4EnabledStatus))
                {
                    PrinterInfoLedmHelper.CheckInternetProtocolStatus(ipAddress, Constants.ipv4, out ipv4EnabledStatus);
                }
                
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }



            return ipv4EnabledStatus;
        }

        public string CheckforIPV6EnabledStatus()
        {
            LoggerUtil.LogEntry();

            string ipv6EnabledStatus = null;

            try
            {
                // The CDM side has a dedicated IPv6 call, while the Ledm side reuses the protocol
                // check with the ipv6 selector.
                if(!PrinterInfoCDMHelper.GetIPV6Status(ipAddress, out ipv6EnabledStatus))
                {
                    PrinterInfoLedmHelper.CheckInternetProtocolStatus(ipAddress, Constants.ipv6, out ipv6EnabledStatus);
                }
                

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }



            return ipv6EnabledStatus;
        }

        public string GetSerialNumber()
        {
            LoggerUtil.LogEntry();

            // Returns null only if a helper throws before assigning the serial number.
            string serialNumber = null;
            try
            {
                if(!PrinterInfoCDMHelper.GetSerialNumber(ipAddress, out serialNumber))
                {
                    PrinterInfoLedmHelper.GetSerialNumber(ipAddress, out serialNumber);
                }
                

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return serialNumber;
        }

        public string GetFamilyModelName()
        {
            LoggerUtil.LogEntry();

            // CDM is tried first, then Ledm on a false return; null is returned on an early
            // exception.
            string famModelName = null;
            try
            {
                if(!PrinterInfoCDMHelper.GetFamilyModelName(ipAddress, out famModelName))
                {
                    PrinterInfoLedmHelper.GetFamilyModelName(ipAddress, out famModelName);
                }
                

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return famModelName;
        }

        public string GetProductNumber()
        {
            LoggerUtil.LogEntry();

            // Returns null only if a helper throws before assigning the product number.
            string productNumber = null;
            try
            {
                if(!PrinterInfoCDMHelper.GetProductNumber(ipAddress, out productNumber))
                {
                    PrinterInfoLedmHelper.GetProductNumber(ipAddress, out productNumber);
                }
                   

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return productNumber;
        }

        public string GetPrinterUuid()
        {
            LoggerUtil.LogEntry();

            // Returns null only if a helper throws before assigning the UUID.
            string uuid = null;
            try
            {
                if(!PrinterInfoCDMHelper.GetPrinterUuid(ipAddress, out uuid))
                {
                    PrinterInfoLedmHelper.GetPrinterUuid(ipAddress, out uuid);
                }
                   

            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return uuid;
        }


        public string GetHostName()
        {
            LoggerUtil.LogEntry();

            string hostname = null;
            try
            {
                // The CDM and Ledm helpers spell this method differently, but both fill the same
                // out value, which is null only on an early exception.
                if(!PrinterInfoCDMHelper.GetHostname(ipAddress, out hostname))
                {
                    PrinterInfoLedmHelper.GetHostName(ipAddress, out hostname);
                }                
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return hostname;
        }

        public bool GetIsConnectedToGuestNetwork()
        {
            LoggerUtil.LogEntry();

            // false is also the result when a helper throws first, so a caller cannot tell a
            // non-guest network from a failed query.
            bool isGuestNetworkOnPrinter = false;
            try
            {
                if(!PrinterInfoCDMHelper.IsConnectedToGuestNetwork(ipAddress, out isGuestNetworkOnPrinter))
                {
                    PrinterInfoLedmHelper.IsConnectedToGuestNetwork(ipAddress, out isGuestNetworkOnPrinter);
                }
                
            }
            catch (Exception ex)
            {
                LoggerUtil.LogException(ex, "");
            }

            return isGuestNetworkOnPrinter;
        }

        /// <summary>
        /// Returns a constant empty string without consulting either helper or logging.
        /// </summary>
        public string GetNoise()
        {
            return "";
        }

        /// <summary>
        /// Like GetNoise, this always returns an empty string, and no helper is asked.
        /// </summary>
        public string GetRouterModelname()
        {
            return "";
        }
    
        


    }
}
