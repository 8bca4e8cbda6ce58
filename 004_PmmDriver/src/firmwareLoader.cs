/*
 * Runs a firmware download to a device over the network and relays the downloader's status and
 * progress through its own events. StartFirmwareLoader creates a UDP detector, but only when the
 * loader's device info is valid. ProgramNewLoaderFile then reconnects and calls StartProgramming,
 * which switches a running unit to its bootloader and searches for a BF device for up to 30
 * seconds. A detection leads to ConnectToBFDevice, which reconnects to that device and downloads
 * the stored .LDR stream in UpdateFirmware. Failures raise FirmwareUpdateInterrupted and often
 * LaunchConnectionScreenEvent so the UI can reconnect.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using PmmDriver.Logging;

namespace PmmDriver
{
    public class FirmwareLoader
    {
        public event EventHandler<string> StatusMessageUpdater;
        public event EventHandler<int> ProgressValueUpdater;
        public event EventHandler<bool> LaunchConnectionScreenEvent;
        public event EventHandler<DeviceInfo> EndFirmwareUpdateProcess;
        public event EventHandler FirmwareUpdateInterrupted;
        public event EventHandler<bool> DisplayMessageWhendone;

        private BlackfinDownloaderLite _Loader;
        private UdpDeviceDetecter _DeviceDetecter;
        private Stream _LdrFileStream;
        private DeviceInfo _PmmDeviceInfo;

        public bool IsBFMode { get; protected set; }
        public bool IsLoaderProcessComplete { get; protected set; }

        /// <summary>
        /// Both arguments must be non-null. The downloader's status and progress are forwarded
        /// through this object's events, so subscribers only need to listen here.
        /// </summary>
        public FirmwareLoader(BlackfinDownloaderLite blackfinDownloaderLite, DeviceInfo deviceInfo)
        {
            _Loader = blackfinDownloaderLite;
            _PmmDeviceInfo = deviceInfo;
            IsBFMode = false;
            IsLoaderProcessComplete = false;

            _Loader.StatusMessageUpdater += (object sender, string msg) =>
            {
                SetStatusMessage(msg);
            };

            _Loader.ProgressValueUpdater += (object sender, int value) =>
            {
                SetProgressValue(value);
            };
        }

        public void InitializeListener()
        {
            // Without a valid device the detector stays null, which makes ProgramNewLoaderFile
            // stop and raise FirmwareUpdateInterrupted.
            if (_Loader.deviceInfo.m_IsValid)
            {
                _DeviceDetecter = new UdpDeviceDetecter(3000, false, g.m_BroadcastTxPort, g.m_BroadcastRxPort, "");
                SetStatusMessage("Ready");
            }
            else
            {
                SetStatusMessage("Device isn't valid. Try reconnecting.");
                PmmDriverLogger.LogDriverError("FirmwareLoader():InitializeListener(): Device is invalid. DeviceInfo = " + _Loader.deviceInfo.m_PmmDeviceInfo + ".", null);
            }
        }

        public void StartFirmwareLoader(Stream ldrFileStream)
        {
            InitializeListener();
            ProgramNewLoaderFile(ldrFileStream);
        }

        public void ProgramNewLoaderFile(Stream ldrFileStream)
        {
            // A null stream only posts a message; it does not raise FirmwareUpdateInterrupted.
            if (ldrFileStream == null)
            {
                SetStatusMessage("Select a valid firmware udpate file (.LDR).");
                return;
            }
            _LdrFileStream = ldrFileStream;

            _Loader.Disconnect();
            _Loader.Connect();

            if (_DeviceDetecter == null)
            {
                TriggerUpdateInterrupted();
                return;
            }

            // Each call adds another pair of subscriptions to the same detector, so a second call
            // makes every detection be handled twice.
            _DeviceDetecter.NewDeviceDetected += DeviceDetector_NewDeviceDetected;
            _DeviceDetecter.DeviceDetectionCompleted += DeviceDetecter_DeviceDetectionCompleted;

            // Programming goes ahead with a connected command socket, or without one when the
            // device already reports BF mode.
            if ((_Loader.rtsSocket != null && _Loader.rtsSocket.Connected) || _Loader.deviceInfo.IsInBFmode)
            {
                StartProgramming();
            }
            else
            {
                SetStatusMessage("Not able to connect. Connect to a unit from the prompt to continue.");
                TriggerUpdateInterrupted();
                LaunchConnectionScreenEvent?.Invoke(this, _Loader.deviceInfo.IsInBFmode);
            }
        }

        private void StartProgramming()
        {
            // Only a unit not yet in BF mode is told to switch to its bootloader.
            if (!_Loader.deviceInfo.IsInBFmode)
            {
                SetStatusMessage("Connected. Switching the device to bootloader mode.");
                _Loader.SwitchToBootloader();
                SetStatusMessage("Looking for the bootloader device. (About 30 seconds)");
            }

            // Setting IsBFMode before the search sends the next detected device to
            // ConnectToBFDevice instead of ConnectToPmmDevice.
            IsBFMode = true;
            _DeviceDetecter.MaxSearchTime = 30000;
            _DeviceDetecter.IsSearchForBF = true;
            _DeviceDetecter.BroadcastTxPort = g.m_BroadcastTxPortBF;
            _DeviceDetecter.BroadcastRxPort = g.m_BroadcastRxPort;
            // The search is narrowed to the stored device's serial, or given an empty string when
            // none is stored.
            _DeviceDetecter.DeviceSerialNum = _PmmDeviceInfo == null ? "" : _PmmDeviceInfo.SN;
            _DeviceDetecter.SafeDetectDevices();
        }

        public void ConnectToBFDevice(DeviceInfo deviceInfo)
        {
            // Only a valid BF device whose serial equals the loader's current serial is accepted.
            // Any other detection just posts a message.
            if (deviceInfo.m_IsValid && deviceInfo.m_DeviceType == "BF" && deviceInfo.m_SN == _Loader.deviceInfo.m_SN)
            {
                _PmmDeviceInfo = deviceInfo;
                // The loader now points at the bootloader's info, so the following Connect targets
                // it.
                _Loader.deviceInfo = deviceInfo;
                _Loader.Disconnect();
                _Loader.Connect();

                if (_Loader.tcpSocket != null && _Loader.tcpSocket.Connected)
                {
                    SetStatusMessage("Bootloader device connected. Beginning firmware update...");
                    UpdateFirmware();
                    return;
                }
                else
                {
                    TriggerUpdateInterrupted();
                    LaunchConnectionScreenEvent?.Invoke(this, deviceInfo.m_DeviceType == "BF");
                    return;
                }
            }
            SetStatusMessage("Could not find a valid device. Check the connection and try again.");
        }

        public void ConnectToPmmDevice(DeviceInfo deviceInfo)
        {
            EndFirmwareUpdateProcess?.Invoke(this, deviceInfo);
        }

        private void UpdateFirmware()
        {
            // Reading Length needs a seekable stream, and the download sends the whole length.
            long fileSize = _LdrFileStream.Length;
            if (_Loader.DownloadSelectedApplication(_LdrFileStream, fileSize))
            {
                IsLoaderProcessComplete = true;
                DisplayMessageWhendone?.Invoke(this, true);
            }
            else
            {
                TriggerUpdateInterrupted();
                // IsBFMode is only ever set true, in StartProgramming, so once a search has
                // started a failed download also asks for the connection screen.
                if (IsBFMode)
                {
                    LaunchConnectionScreenEvent?.Invoke(this, IsBFMode);
                }
            }
        }

        private void ResetPmmDevice()
        {
            _PmmDeviceInfo = null;
        }

        private void SetStatusMessage(string msg)
        {
            StatusMessageUpdater?.Invoke(this, msg);
            // Each message blocks the calling thread for 100 ms, so a run of status updates adds
            // up.
            Thread.Sleep(100);
        }

        private void SetProgressValue(int value)
        {
            ProgressValueUpdater?.Invoke(this, value);
        }

        private void TriggerUpdateInterrupted()
        {
            IsLoaderProcessComplete = false;
            FirmwareUpdateInterrupted?.Invoke(this, null);
        }

        private void DeviceDetector_NewDeviceDetected(object sender, DeviceInfo pmmDevice)
        {
            // Held only during the connect call. ResetPmmDevice clears it afterwards, including
            // the value ConnectToBFDevice stores.
            _PmmDeviceInfo = pmmDevice;
            if (IsBFMode)
            {
                // Blocks this handler's thread for two seconds before connecting.
                Thread.Sleep(2000);
                ConnectToBFDevice(pmmDevice);
            }
            else
            {
                Thread.Sleep(2000);
                ConnectToPmmDevice(pmmDevice);
            }
            ResetPmmDevice();
        }

        private void DeviceDetecter_DeviceDetectionCompleted(object sender, List<DeviceInfo> devices)
        {
            // An empty result asks for the connection screen; a non-empty list is ignored here.
            if (devices.Count == 0)
            {
                LaunchConnectionScreenEvent?.Invoke(this, IsBFMode);
            }
        }
    }
}
