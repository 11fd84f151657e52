/*
 * Runs printer detection and returns a status string for it. When CommonUtils.IsRENROTOR9 is
 * false, StartDeviceDetection hands off to DeviceDetectionSSF with an adjusted timeout and reports
 * "OK" without any registry writes. Otherwise it awaits DeviceDetectionByHSA, which races the
 * detection SDK call against a timer and records the outcome in _productsDetectionStatus. The
 * detected list is logged, passed through default-printer selection and then given to
 * HPSADeviceUtils for the registry, even when detection failed or timed out. Both methods write
 * the status field, so StartDeviceDetection reads it only after DeviceDetectionByHSA has returned
 * or thrown.
 */
using Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK;
using Ixvevo.Bridge.Client.SDKs.DeviceDetectionSDK.JsonObjects;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using DebugLog = HP.SupportFramework.Common.Utilities.DebugLog;

namespace RENROTOR.Utils
{
    /// <summary>
    /// The device detection module for HSA devices.
    /// </summary>
    class DeviceDetectionHSA : DeviceDetection
    {
        /// <summary>
        /// Holds the status that StartDeviceDetection returns on the HSA path. DeviceDetectionByHSA
        /// sets it to "OK", "Error", "Timeout", "HPPC_NoDevices" or "NonHP_NoDevices", and the
        /// general catch in StartDeviceDetection sets "Error". It starts as "OK" and is not reset
        /// for each call, but every HSA path through a call assigns it.
        /// </summary>
        private string _productsDetectionStatus = "OK";

        /// <summary>
        /// Do device detection.
        /// Versions below 9 use the SSF device detection, the others use the device detection API of HSA.
        /// </summary>
        /// <param name="timeout">The detection timeout in seconds.</param>
        /// <returns>The products detection status.</returns>
        public override async Task<string> StartDeviceDetection(int timeout)
        {
            if (DebugLog.IsDebug)
            {
                DebugLog.LogDebugMessage("DeviceDetectionHSA - StartDeviceDetection() - ENTRY", DebugLog.IndentType.None);
            }

            // Used only for the SSF path. Timeouts from 20 to 120 seconds give 5 and anything
            // outside that range gives 30, so 60 yields 5 while 10 or 150 yields 30. The HSA path
            // below receives the caller's timeout unchanged.
            int adjustedDeviceDetectionTimeoutSeconds = 5;
            if (timeout < 20 || timeout > 120)
            {
                adjustedDeviceDetectionTimeoutSeconds = 30;
            }

            //RENROTOR 9.4 and below directly call SSF to do device detection when HPSSF is installed.
            if (CommonUtils.IsRENROTOR9 == false)
            {
                if (DebugLog.IsDebug)
                {
                    DebugLog.LogDebugMessage("DeviceDetectionHSA - StartDeviceDetection() - Do SSF device detection since HPSSF is installed.", DebugLog.IndentType.None);
                }

                // Returns before the HSA scan and before the registry writes at the end, and
                // reports "OK" without looking at the SSF outcome.
                DeviceDetectionSSF(adjustedDeviceDetectionTimeoutSeconds);
                return "OK";
            }

            //Scan devices by HSA
            List<DeviceDetectionObjects> detectedDeviceList = null;
            // A TimeoutException from DeviceDetectionByHSA keeps the "Timeout" status it already
            // set. Any other exception, including one from the SDK task or from SetDefaultPrinter,
            // switches the status to "Error". In both cases execution goes on to the registry
            // writes with whatever list was assigned, which is null if DeviceDetectionByHSA threw.
            try
            {
                if (DebugLog.IsDebug)
                {
                    DebugLog.LogDebugMessage("DeviceDetectionHSA - StartDeviceDetection() - Do HSA device detection.", DebugLog.IndentType.None);
                }

                detectedDeviceList = await DeviceDetectionByHSA(timeout);
                if (detectedDeviceList != null && detectedDeviceList.Count > 0)
                {
                    // The summary is built whenever devices exist, even with debug logging off.
                    // For two devices it holds a count line plus lines [0] and [1], each with
                    // serial, model number and model name.
                    StringBuilder strBuilder = new StringBuilder();
                    strBuilder.AppendLine("DeviceDetectionHSA - StartDeviceDetection() - HSA detected printer count: " + detectedDeviceList.Count.ToString());
                    for (int i = 0; i < detectedDeviceList.Count; i++)
                    {
                        strBuilder.AppendLine("DeviceDetectionHSA - StartDeviceDetection() - HSA detected printer [" + i.ToString() + "] " + detectedDeviceList[i].SerialNumber + ", " + detectedDeviceList[i].ModelNumber + ", " + detectedDeviceList[i].ModelName);

                    }

                    if (DebugLog.IsDebug)
                    {
                        DebugLog.LogDebugMessage(strBuilder.ToString(), DebugLog.IndentType.None);
                    }

                    // The list returned by SetDefaultPrinter replaces the detected list and is the
                    // one saved below.
                    detectedDeviceList = new DefaultPrinterUtil().SetDefaultPrinter(detectedDeviceList);
                }
                else
                {
                    if (DebugLog.IsDebug)
                    {
                        DebugLog.LogDebugMessage("DeviceDetectionHSA - StartDeviceDetection() - 0 device was detection!", DebugLog.IndentType.None);
                    }
                }
            }
            catch (TimeoutException ex)
            {
                if (DebugLog.IsDebug)
                {
                    DebugLog.LogDebugMessage("DeviceDetection - StartDeviceDetection() - Timeout exception is catched: " + ex.Message, DebugLog.IndentType.None);
                }
            }
            catch (Exception ex)
            {
                _productsDetectionStatus = "Error";
                if (DebugLog.IsDebug)
                {
                    DebugLog.LogDebugMessage("DeviceDetection - StartDeviceDetection() - HSA device detection exception: " + ex.Message, DebugLog.IndentType.None);
                }
            }


            // Runs on every HSA outcome, so the list given here may be null, empty or the
            // default-printer-adjusted list. HSA values are saved before PID values.
            HPSADeviceUtils hsaDeviceUtils = new HPSADeviceUtils(detectedDeviceList);
            hsaDeviceUtils.SaveHSAValuesToRegistry();
            hsaDeviceUtils.GetAndSavePIDValuesToRegistry();

            return _productsDetectionStatus;
        }


        /// <summary>
        /// Device detection by HSA.
        /// </summary>
        /// <returns>The HSA detected printer list</returns>
        private async Task<List<DeviceDetectionObjects>> DeviceDetectionByHSA(int timeout)
        {
            if (DebugLog.IsDebug)
            {
                DebugLog.LogDebugMessage("DeviceDetectionHSA - DeviceDetectionByHSA() - ENTRY", DebugLog.IndentType.None);
            }

            DeviceDetectionRequestParameters parameters = new DeviceDetectionRequestParameters();
            parameters.enableSLP = true;
            parameters.enableSNMP = true;
            parameters.enableUSB = true;
            parameters.enableWSD = true;
          
            // The SDK call starts before the timer is created, and only the WhenAny below bounds
            // how long this method waits for it.
            Task<DeviceDetectionResult> detectionTask = DeviceDetectionHelper.DeviceDetectionAsync(parameters);
            using (CancellationTokenSource timeoutCTS = new CancellationTokenSource())
            {
                // Task.WhenAny completes with whichever task finishes first. The timeout is in
                // seconds, so 30 becomes a 30000 ms delay. If detection wins, the delay is
                // cancelled to release its timer. If the delay wins, the status becomes "Timeout"
                // and a TimeoutException is thrown for StartDeviceDetection to catch.
                if (await Task.WhenAny(detectionTask, Task.Delay(timeout * 1000, timeoutCTS.Token)) == detectionTask)
                {
                    timeoutCTS.Cancel();
                    // Awaiting the already completed task yields its result or rethrows the
                    // exception it ended with, which StartDeviceDetection turns into "Error".
                    DeviceDetectionResult detectionResult = await detectionTask;
                    if (detectionResult == null)
                    {
                        _productsDetectionStatus = "Error";
                        if (DebugLog.IsDebug)
                        {
                            DebugLog.LogDebugMessage("DeviceDetectionHSA - DeviceDetectionByHSA() - HSA API DeviceDetectionAsync returnes null! Set ProductsDetection status to Error.", DebugLog.IndentType.None);
                        }

                        return null;
                    }

                    // A null and an empty DeviceObject both count as no devices, and the status
                    // then depends on SysInfo.IsHPMachine.
                    if (detectionResult.DeviceObject != null && detectionResult.DeviceObject.Count > 0)
                    {
                        if (DebugLog.IsDebug)
                        {
                            DebugLog.LogDebugMessage(String.Format("DeviceDetectionHSA - DeviceDetectionByHSA() - {0} devices are detected. Set ProductsDetection status to OK.", detectionResult.DeviceObject.Count), DebugLog.IndentType.None);
                        }

                        _productsDetectionStatus = "OK";
                    }
                    else
                    {
                        if (SysInfo.IsHPMachine)
                        {
                            if (DebugLog.IsDebug)
                            {
                                DebugLog.LogDebugMessage("DeviceDetectionHSA - DeviceDetectionByHSA() - 0 device was detected. For HP PC, set ProductsDetection status to HPPC_NoDevices.", DebugLog.IndentType.None);
                            }

                            _productsDetectionStatus = "HPPC_NoDevices";
                        }
                        else
                        {
                            if (DebugLog.IsDebug)
                            {
                                DebugLog.LogDebugMessage("DeviceDetectionHSA - DeviceDetectionByHSA() - 0 device was detected. For Non-HP PC, set ProductsDetection status to NonHP_NoDevices.", DebugLog.IndentType.None);                            }

                            _productsDetectionStatus = "NonHP_NoDevices";
                        }
                    }
                    
                    // The scan date is recorded for both found and empty results. A failure here
                    // is only logged and changes neither the status nor the returned list.
                    try
                    {
                        SetDevicesScanned();
                    }
                    catch (Exception ex)
                    {
                        if (DebugLog.IsDebug)
                        {
                            DebugLog.LogDebugMessage("DeviceDetectionHSA - DeviceDetectionByHSA() - SetDevicesScanned Exception: " + ex.Message, DebugLog.IndentType.None);
                        }
                    }
                    
                    // May be null when the SDK result carries no device list, which
                    // StartDeviceDetection treats the same as zero devices.
                    return detectionResult.DeviceObject;
                }
                else
                {
                    _productsDetectionStatus = "Timeout";
                    if (DebugLog.IsDebug)
                    {
                        DebugLog.LogDebugMessage("DeviceDetectionHSA - DeviceDetectionByHSA() - Call HSA API DeviceDetectionAsync timeout (" + timeout.ToString() + "s)! Set ProductsDetection status to Timeout.", DebugLog.IndentType.None);
                    }

                    throw new TimeoutException("Device detection timeout!");
                }
            }
        }

        /// <summary>
        /// Stores the current local date as an eight-digit year, month, day string under the value
        /// name "DevicesScanned". The invariant culture keeps the digits and calendar independent
        /// of the user's regional settings.
        /// </summary>
        private void SetDevicesScanned()
        {
            RegistryHelper9 regHelper9 = new RegistryHelper9();
            regHelper9.SetValueForDevice(
                String.Empty,
                "DevicesScanned",
                DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }
    }
}
