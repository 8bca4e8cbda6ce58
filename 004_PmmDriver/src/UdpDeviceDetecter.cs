using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PmmDriver.Logging;

namespace PmmDriver
{
    /// <summary>
    /// Sends the discovery datagram "DALLENO" and collects the replies on a BackgroundWorker for
    /// at most MaxSearchTime milliseconds. Each reply becomes a DeviceInfo from "ip  --  reply".
    /// Events are raised on thread-pool tasks, so UI handlers must marshal to the dispatcher
    /// themselves.
    /// </summary>
    public class UdpDeviceDetecter
    {
        #region Variables
        /// <summary>
        /// Static, so across all instances only one search can be in setup at a time.
        /// </summary>
        private static Semaphore _CommSemaphore = new Semaphore(1, 1);
        private UdpClient _BroadcastClient;
        private IPEndPoint _ReceiveEndPoint;
        private IPEndPoint _DestinationEndPoint;
        private BackgroundWorker _UdpDeviceBroadcastListener;
        private List<DeviceInfo> _DetectedDevices;
        private Task _Task;
        #endregion

        #region Events
        public event EventHandler<DeviceInfo> NewDeviceDetected;
        public event EventHandler<List<DeviceInfo>> DeviceDetectionCompleted;
        #endregion

        #region Properties
        public bool IsSearchForBF;
        public bool IsDetectDevicesRunning;
        public int MaxSearchTime;
        public int BroadcastTxPort;
        public int BroadcastRxPort;
        public string DeviceSerialNum;
        #endregion

        #region Constructor
        /// <summary>
        /// The local socket binds BroadcastTxPort (0 picks a free port) and the query goes to
        /// BroadcastRxPort.
        /// </summary>
        public UdpDeviceDetecter(int maxSearchTime = 3000, bool bIsSearchForBF = false, int BroadcastTxPort = 8002, int BroadcastRxPort = 8001, string deviceSerialNum = "")
        {
            this.BroadcastTxPort = BroadcastTxPort;
            this.BroadcastRxPort = BroadcastRxPort;
            MaxSearchTime = maxSearchTime;
            IsSearchForBF = bIsSearchForBF;
            DeviceSerialNum = deviceSerialNum;
            _UdpDeviceBroadcastListener = new BackgroundWorker();
            _DetectedDevices = new List<DeviceInfo>();
            _UdpDeviceBroadcastListener.DoWork += ListenForUdpBroadcasts;
            _UdpDeviceBroadcastListener.RunWorkerCompleted += UdpDeviceBroadcastListener_RunWorkerCompleted;
            _UdpDeviceBroadcastListener.WorkerSupportsCancellation = true;
        }

        private void UdpDeviceBroadcastListener_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IsDetectDevicesRunning = false;
            _Task?.Dispose();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Runs setup on a thread-pool task so the caller never blocks; the query goes to
        /// g.m_BroadcastAddress.
        /// </summary>
        public void SafeDetectDevices()
        {
            IsDetectDevicesRunning = true;
            _Task = Task.Factory.StartNew(() => DetectDevices());
        }

        /// <summary>
        /// Sends the query to broadcastAddress, or to g.m_BroadcastAddress when none is given.
        /// Returns false only when a search is already running.
        /// </summary>
        public bool DetectDevices(IPAddress broadcastAddress = null)
        {
            IsDetectDevicesRunning = true;
            if (_UdpDeviceBroadcastListener.IsBusy || !_CommSemaphore.WaitOne(0))
            {
                // The flag stays set only for this detector's running search, which clears it.
                IsDetectDevicesRunning = _UdpDeviceBroadcastListener.IsBusy;
                return false;
            }

            _DetectedDevices = new List<DeviceInfo>();
            if (broadcastAddress == null)
                broadcastAddress = g.m_BroadcastAddress;
            try
            {
                // The same client sends and receives, so replies must arrive on BroadcastTxPort.
                _BroadcastClient = new UdpClient(BroadcastTxPort);
                _BroadcastClient.EnableBroadcast = true;
                _DestinationEndPoint = new IPEndPoint(broadcastAddress, BroadcastRxPort);
                _ReceiveEndPoint = new IPEndPoint(IPAddress.Any, BroadcastRxPort);
                if (_UdpDeviceBroadcastListener.IsBusy == false && _UdpDeviceBroadcastListener.CancellationPending == false)
                    _UdpDeviceBroadcastListener.RunWorkerAsync();
            }
            catch (SocketException se)
            {
                PmmDriverLogger.LogDriverError("UdpDeviceDetecter:DetectDevices(): Socket exception occurred while setting up broadcast for devices.", se);
                IsDetectDevicesRunning = false;
            }
            catch (Exception e)
            {
                PmmDriverLogger.LogDriverError("UdpDeviceDetecter:DetectDevices(): Error occurred while setting up broadcast for devices.", e);
                IsDetectDevicesRunning = false;
            }
            _CommSemaphore.Release();
            return true;
        }

        public void StopListener()
        {
            if (_UdpDeviceBroadcastListener.IsBusy)
                _UdpDeviceBroadcastListener.CancelAsync();
        }
        #endregion

        #region Private Methods
        private void ListenForUdpBroadcasts(object sender, DoWorkEventArgs e)
        {
            _DetectedDevices = new List<DeviceInfo>();
            bool bSendMeg = true;
            // A running unit answers "PMM - ...", one in its bootloader "BF - ...".
            string nameFlag = IsSearchForBF ? "BF" : "PMM";
            Stopwatch MaxTimeStopWatch = new Stopwatch();
            MaxTimeStopWatch.Start();
            Stopwatch ResendTimer = new Stopwatch();
            ResendTimer.Start();
            // Receive gives up after 1 s, which exits the reply loop so that the resend timer, the
            // time limit and cancellation are checked again.
            _BroadcastClient.Client.ReceiveTimeout = 1000;
            while (!_UdpDeviceBroadcastListener.CancellationPending && MaxTimeStopWatch.ElapsedMilliseconds < MaxSearchTime)
            {
                try
                {
                    if (bSendMeg || ResendTimer.ElapsedMilliseconds > 2000)
                    {
                        byte[] sendBuffer = Encoding.ASCII.GetBytes("DALLENO");
                        _BroadcastClient.Send(sendBuffer, sendBuffer.Length, _DestinationEndPoint);
                        ResendTimer.Restart();
                        bSendMeg = false;
                    }

                    while (MaxTimeStopWatch.ElapsedMilliseconds < MaxSearchTime)
                    {
                        // Receive overwrites _ReceiveEndPoint with the sender's address and port.
                        byte[] receivedBytes = _BroadcastClient.Receive(ref _ReceiveEndPoint);
                        if (receivedBytes.Length == 0)
                            break;

                        string str = Encoding.ASCII.GetString(receivedBytes);
                        if (str.Contains(nameFlag))
                        {
                            string strDeviceIp = _ReceiveEndPoint.Address.ToString();
                            DeviceInfo pmmDevice = new DeviceInfo(strDeviceIp + "  --  " + str);
                            // With a serial number set, only the device whose serial equals it
                            // is reported, once: the search ends at that match (FirmwareLoader
                            // connects to the unit at each report).
                            if (!string.IsNullOrEmpty(DeviceSerialNum))
                            {
                                if (DeviceSerialNum.Equals(pmmDevice.m_SN))
                                {
                                    TriggerNewPmmDevice(pmmDevice);
                                    _DetectedDevices.Add(pmmDevice);
                                    StopListener();
                                    break;
                                }
                            }
                            else if (_DetectedDevices.FindIndex(d => d.m_IPaddress.Equals(pmmDevice.m_IPaddress)) < 0)
                            {
                                // Devices are matched by IP, so replies to resends are reported once.
                                _DetectedDevices.Add(pmmDevice);
                                TriggerNewPmmDevice(pmmDevice);
                            }
                        }
                    }
                }
                catch (SocketException se)
                {
                    if (se.SocketErrorCode == SocketError.TimedOut)
                        PmmDriverLogger.LogDriverInfo("UdpDeviceDetecter:ListenForUdpBroadcasts(): No devices found within the timeout limit.");
                    else
                        PmmDriverLogger.LogDriverError("UdpDeviceDetecter:ListenForUdpBroadcasts(): Socket exception occurred.", se);
                }
                catch (Exception ex)
                {
                    PmmDriverLogger.LogDriverError("UdpDeviceDetecter:ListenForUdpBroadcasts(): Error occurred while searching for devices.", ex);
                }

                if (_UdpDeviceBroadcastListener.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
            }

            // The socket is closed before completion is reported, so a handler can start the next
            // search on the same port.
            _BroadcastClient.Close();
            TriggerDetectionCompleted(_DetectedDevices);
        }

        private void TriggerNewPmmDevice(DeviceInfo pmmDevice)
        {
            Task.Factory.StartNew(() => NewDeviceDetected?.Invoke(this, pmmDevice));
        }

        private void TriggerDetectionCompleted(List<DeviceInfo> pmmDevices)
        {
            Task.Factory.StartNew(() => DeviceDetectionCompleted?.Invoke(this, pmmDevices));
        }
        #endregion
    }
}
