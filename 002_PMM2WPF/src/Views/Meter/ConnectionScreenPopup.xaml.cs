/*
 * Lists meters found by a UDP broadcast search in a modal window, lets the user pick one, and
 * connects to it through the app's MeterController, with optional automatic reconnection to the
 * last used serial number. The UdpDeviceDetecter raises NewDeviceDetected for each reply, which
 * UpdateDisplay adds to the view model and turns into buttons, and DeviceDetectionCompleted when a
 * search ends. Autoconnect, those two handlers and DiscoverDevices share the waiting and completed
 * flags and take _DeviceUpdateSemaphore around them, so a device seen during or after the initial
 * scan can still trigger the connection. A successful connection stops the listener, pushes
 * configuration, remembers the serial number and compares the meter firmware with the newest .LDR
 * file on storage. The window refuses to close until a connection has succeeded.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Views.Popups;
using PmmDriver;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace PMM2.WPF.Views.Meter
{
    public partial class ConnectionScreenPopup : Window
    {
        private App _App;

        /// <summary>
        /// Created once in the constructor and reused for every search; it is reconfigured in place
        /// when the BF switch changes.
        /// </summary>
        private UdpDeviceDetecter _DeviceDetecter;
        /// <summary>
        /// Set by ConnectToInstrument after each attempt; Window_Closing cancels closing while it
        /// is false.
        /// </summary>
        public bool IsConnected;
        /// <summary>
        /// True while Autoconnect has not found the saved serial number in the list and the search
        /// is still running; UpdateDisplay then connects when that serial number arrives, and the
        /// completion handler shows the window if it never connects.
        /// </summary>
        private bool _AutoConnectWaitingForResponse;
        /// <summary>
        /// Cleared when DiscoverDevices starts a search and set by the completion handler;
        /// Autoconnect reads it to decide whether waiting can still succeed.
        /// </summary>
        private bool _DiscoverDevicesCompleted;

        public bool IsOpenedFromFirmwareUpdateProcess { get; set; }
        public ConnectionScreenViewModel ConnectionScreenVM { get; set; }
        public DeviceInfo SelectedDevice { get; set; }

        /// <summary>
        /// Receives the StatusData text of the last connected meter, written only when the hardware
        /// flag on App is set.
        /// </summary>
        private string ConnectionInfoFile = System.IO.Path.Combine(ConstantsCollection.ConfigFolder, "LastConnectionToInsterment.txt");

        /// <summary>
        /// Count of one, so it acts as a lock shared by the async handlers, Autoconnect and
        /// DiscoverDevices; unlike a lock statement it can be held across an await.
        /// </summary>
        private SemaphoreSlim _DeviceUpdateSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The window is not shown here; callers then use Autoconnect or ShowConWindow. Search time
        /// and ports go to the detector, and searchForBFDevice also seeds the view model switch.
        /// </summary>
        public ConnectionScreenPopup(Window owner, int maxSearchTime = 1000, bool searchForBFDevice = false, int broadcastTxPort = 8002, int broadcastRxPort = 8001)
        {
            _App = (App)Application.Current;

            Owner = owner;

            SelectedDevice = null;

            InitializeComponent();

            ConnectionScreenVM = new ConnectionScreenViewModel();
            DataContext = ConnectionScreenVM;

            ConnectionScreenVM.SearchForBFDevices = searchForBFDevice;

            IsConnected = false;
            _AutoConnectWaitingForResponse = false;
            _DiscoverDevicesCompleted = false;

            LogHelper.LogInfo(string.Format("{0:G} => Connection screen setup (Not yet visible). Starting UDP device detector.", DateTime.Now));
            _DeviceDetecter = new UdpDeviceDetecter(maxSearchTime, searchForBFDevice, broadcastTxPort, broadcastRxPort, "");
            // Each reply is routed to UpdateDisplay, which keeps one entry per serial number and
            // may complete a pending auto-connect.
            _DeviceDetecter.NewDeviceDetected += (updateSender, detectedDevice) => UpdateDisplay(detectedDevice);
            _DeviceDetecter.DeviceDetectionCompleted += _DeviceDetecter_DeviceDetectionCompleted;

            IsOpenedFromFirmwareUpdateProcess = false;

            SetAllLabeling();
            // Runs on the fresh view model after the labels are set, so the panel starts with
            // either buttons for the list contents or the no-devices label.
            SetAllData();

            // The counter lives in the shared CommonCollections, so it counts openings across
            // windows: the first opening keeps the simulator button's XAML visibility and every
            // later one shows it.
            _App.CommonCollections.ConnectionScreenOpenedCount++;
            if (_App.CommonCollections.ConnectionScreenOpenedCount > 1)
            {
                SetSimulatorVisibility(true);
            }

            LogHelper.LogInfo(string.Format("{0:G} => ConnectionScreenPopup ctor finished.", DateTime.Now));
        }

        public void SetSimulatorVisibility(bool visible)
        {
            // With the hardware flag set the button is Hidden, which keeps its layout space,
            // whatever visible says; otherwise Collapsed removes it from layout entirely.
            if (_App.ThisIsDallenoHardware)
            {
                SimulatorButton.Visibility = Visibility.Hidden;
            }
            else
            {
                SimulatorButton.Visibility = (visible) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void SetAllLabeling()
        {
            DetectedInstrumentsLabel.Content = AppResources.ConnectionScreenPopup_DetectedInstruments_Label;
            RefreshButton.Content = AppResources.ConnectionScreenPopup_Refresh_SfButton;
            ConnectButton.Content = AppResources.ConnectionScreenPopup_Connect_SfButton;
        }

        /// <summary>
        /// Rebuilds the device panel from DetectedInstruments; UpdateDisplay calls it after every
        /// list change.
        /// </summary>
        private void SetAllData()
        {
            // Child 0 is kept and everything after it is dropped, e.g. 4 children gives
            // RemoveRange(1, 3) leaving one; with fewer than 2 there is nothing to remove.
            if (DisplayPanel.Children.Count >= 2)
            {
                DisplayPanel.Children.RemoveRange(1, DisplayPanel.Children.Count - 1);
            }

            Label NoDevicesFoundLabel;
            int iDevice;
            Button DeviceButton;
            if (ConnectionScreenVM.DetectedInstruments.Count > 0)
            {
                for (iDevice = 0; iDevice < ConnectionScreenVM.DetectedInstruments.Count; iDevice++)
                {
                    DeviceButton = new Button();
                    // The button text is the DeviceId, which DeviceSelectedButton_Click later uses
                    // to find the item again.
                    DeviceButton.Content = ConnectionScreenVM.DetectedInstruments[iDevice].DeviceId;
                    DeviceButton.Click += DeviceSelectedButton_Click;
                    DisplayPanel.Children.Add(DeviceButton);
                }
            }
            else
            {
                NoDevicesFoundLabel = new Label();
                NoDevicesFoundLabel.Content = AppResources.ConnectionScreenPopup_NODevicesFound;
                NoDevicesFoundLabel.Background = System.Windows.Media.Brushes.LightGray;
                NoDevicesFoundLabel.FontWeight = FontWeights.Bold;
                NoDevicesFoundLabel.FontSize = 18;
                NoDevicesFoundLabel.Padding = new Thickness(left: 10, top: 2, bottom: 2, right: 2);
                DisplayPanel.Children.Add(NoDevicesFoundLabel);
            }
        }

        /// <summary>
        /// Runs when a search ends. The flags are read and changed under the semaphore so this
        /// cannot interleave with Autoconnect's scan or UpdateDisplay's connect attempt.
        /// </summary>
        private async void _DeviceDetecter_DeviceDetectionCompleted(object sender, List<DeviceInfo> e)
        {
            await _DeviceUpdateSemaphore.WaitAsync();

            bool wasWaiting = _AutoConnectWaitingForResponse;
            _AutoConnectWaitingForResponse = false;
            _DiscoverDevicesCompleted = true;

            // Released before showing the window because ShowDialog blocks until it closes, and
            // holding the semaphore that long would stall UpdateDisplay and DiscoverDevices.
            _DeviceUpdateSemaphore.Release();

            // The window is shown now only when auto-connect was still waiting, meaning the search
            // finished without the saved serial number connecting.
            if (wasWaiting)
            {
                await Dispatcher.BeginInvoke(
                    new Action(() => { ShowConWindow(refresh: false); }),
                    DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// connectedToInstrument stays null until the saved serial number is found in the list,
        /// which tells "not seen yet" apart from "seen but failed". Auto-connect is only tried on
        /// Dalleno hardware with a saved serial number; otherwise the window is shown straight
        /// away.
        /// </summary>
        public async void Autoconnect()
        {
            bool? connectedToInstrument = null;

            if (!connectedToInstrument.GetValueOrDefault())
            {
                // The search starts before the list is read, and DiscoverDevices resets
                // _DiscoverDevicesCompleted, so this search's completion can still be awaited
                // below.
                DiscoverDevices();
                string lastSerialNumber = Properties.Settings.Default.LastSerialNumber;

                if (!string.IsNullOrEmpty(lastSerialNumber) && _App.ThisIsDallenoHardware)
                {
                    // Holding the semaphore while scanning and setting the flag means a reply
                    // handled by UpdateDisplay comes either before the scan, and is found here, or
                    // after the flag is set, and connects there.
                    await _DeviceUpdateSemaphore.WaitAsync();

                    foreach (ConnectionScreenViewModel.DetectedInstrumentGridItem detectedInstrument
                        in ConnectionScreenVM.DetectedInstruments)
                    {
                        if (detectedInstrument.Instrument.SN == lastSerialNumber)
                        {
                            connectedToInstrument = ConnectToInstrument(detectedInstrument.Instrument);
                            break;
                        }
                    }

                    if (!connectedToInstrument.HasValue)
                    {
                        // Waits only while the search is still running; if it already completed
                        // without the serial number, no further reply would come, so the window is
                        // shown below instead.
                        _AutoConnectWaitingForResponse = !_DiscoverDevicesCompleted;
                    }
                    else
                    {
                        _AutoConnectWaitingForResponse = false;
                    }

                    _DeviceUpdateSemaphore.Release();
                }
                else
                {
                    connectedToInstrument = false;
                    _AutoConnectWaitingForResponse = false;
                }

                // Shows the picker when no connection happened and nothing is pending, e.g. no
                // saved serial number, a failed connect, or a search that ended without a match;
                // when waiting, the completion handler or UpdateDisplay takes over.
                if (!connectedToInstrument.GetValueOrDefault() && !_AutoConnectWaitingForResponse)
                {
                    ShowConWindow(refresh: false);
                }
            }
        }
        /// <summary>
        /// With refresh true a new search starts unless one is already running, then the window
        /// opens modally and this call blocks until it closes.
        /// </summary>
        public void ShowConWindow(bool refresh = true)
        {
            if (refresh && !_DeviceDetecter.IsDetectDevicesRunning)
            {
                DiscoverDevices();
            }
            ShowDialog();
        }

        /// <summary>
        /// Handles each detected reply. The whole body holds the semaphore, and awaiting
        /// BeginInvoke means the list and panel are updated on the UI thread before the
        /// auto-connect check.
        /// </summary>
        private async void UpdateDisplay(DeviceInfo detectedDevice)
        {
            await _DeviceUpdateSemaphore.WaitAsync();
            try
            {
                ConnectionScreenViewModel.DetectedInstrumentGridItem detectedInstrumentGridItem
                    = new ConnectionScreenViewModel.DetectedInstrumentGridItem(detectedDevice);

                await Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        // Adds only when no item with this serial number exists: FirstOrDefault
                        // yields null for a new SN and its index is then negative, so repeated
                        // replies from one meter keep a single entry.
                        if (ConnectionScreenVM.DetectedInstruments.IndexOf
                            (ConnectionScreenVM.DetectedInstruments.Where(i => i.Instrument.SN.Equals(detectedDevice.SN)).FirstOrDefault())
                            < 0)
                        {
                            ConnectionScreenVM.DetectedInstruments.Add(detectedInstrumentGridItem);
                        }

                        SetAllData();
                    }));

                // Uses the grid item just built, so a matching reply that arrives after
                // Autoconnect's scan still triggers the connection here.
                if (_AutoConnectWaitingForResponse)
                {
                    string lastSerialNumber = Properties.Settings.Default.LastSerialNumber;
                    if (!string.IsNullOrEmpty(lastSerialNumber)
                        && (detectedInstrumentGridItem.Instrument.SN == lastSerialNumber)
                        && _App.ThisIsDallenoHardware)
                    {
                        // A failed connect keeps the flag set, so a later reply with the same
                        // serial number can try again.
                        _AutoConnectWaitingForResponse = !ConnectToInstrument(detectedInstrumentGridItem.Instrument);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError($"UpdateConnectionScreenDisplay: Failed adding detected device to list and updating view.", ex);
            }

            // Released outside the try so an error while adding still frees it for the next reply.
            _DeviceUpdateSemaphore.Release();
        }

        private void DiscoverDevices()
        {
            // Polls every 25 ms on the calling thread until the previous search finishes. On the
            // UI thread pending dispatcher work is processed between polls.
            while (_DeviceDetecter.IsDetectDevicesRunning)
            {
                Thread.Sleep(25);
                PumpDispatcherIfOnUiThread();
            }

            // Then takes the semaphore with 25 ms timeouts, pumping between tries, so an
            // UpdateDisplay holding it while waiting on a UI-thread BeginInvoke can finish and
            // release it instead of deadlocking against this thread.
            while (!_DeviceUpdateSemaphore.Wait(25))
            {
                PumpDispatcherIfOnUiThread();
            }
            // Reset under the semaphore before the search starts so that only this search's
            // completion sets it again.
            _DiscoverDevicesCompleted = false;
            _DeviceDetecter.SafeDetectDevices();
            _DeviceUpdateSemaphore.Release();
        }

        /// <summary>
        /// A synchronous Invoke of an empty action at Background priority from the UI thread lets
        /// queued dispatcher work of higher priority run first; on other threads nothing happens.
        /// </summary>
        private void PumpDispatcherIfOnUiThread()
        {
            if (Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(() => { }), DispatcherPriority.Background);
            }
        }

        private void DeviceSelectedButton_Click(object sender, RoutedEventArgs e)
        {
            // The button text set in SetAllData is the lookup key; if two items share a DeviceId
            // the first one is chosen.
            string DeviceIdOfSelected = (string)(sender as System.Windows.Controls.Button).Content;
            var deviceInfo = ConnectionScreenVM.DetectedInstruments.Where(x => x.DeviceId.Equals(DeviceIdOfSelected)).FirstOrDefault();

            if(deviceInfo!=null)
            {
                (sender as System.Windows.Controls.Button).Background = System.Windows.Media.Brushes.LightGreen;
                // Connect is enabled here once a listed device has been picked.
                ConnectButton.IsEnabled = true;
                ConnectionScreenVM.SelectedInstrument = deviceInfo;
            }
            
        }

        /// <summary>
        /// Clears the list and runs a fresh search; the panel is redrawn as replies arrive through
        /// UpdateDisplay.
        /// </summary>
        private void RefreshButton_Clicked(object sender, EventArgs e)
        {
            ConnectionScreenVM.DetectedInstruments.Clear();
            DiscoverDevices();
        }

        private void ConnectButton_Clicked(object sender, EventArgs e)
        {
            bool connectedSuccess = false;

            try
            {
                // In BF mode the button offers to install the newest .LDR firmware on the selected
                // device instead of connecting, so connectedSuccess stays false and the window
                // stays open.
                if(ConnectionScreenVM.SearchForBFDevices)
                {
                    FileInfo _FileToUpdate = GetNewestFile(ConstantsCollection.PmmStorageFileFolder, ConstantsCollection.FirmwareFileFolder);
                    if (_FileToUpdate != null && _FileToUpdate.Exists)
                    {
                        YesNoDlg _YesNoDlg = new YesNoDlg(_App.MainWindow, "Do you want to Install " + _FileToUpdate.Name + " on this device?", "Yes", "No", false);
                        _YesNoDlg.ShowDialog();
                        if (_YesNoDlg.IsYes)
                        {
                            // The meter controller is pointed at the selected device before the
                            // updater dialog runs.
                            _App.CommonCollections.MeterController.SetInstrument(ConnectionScreenVM.SelectedInstrument.Instrument);
                            FirmwareUpdaterProcess _FirmwareUpdaterProcess = new FirmwareUpdaterProcess(_FileToUpdate.FullName);
                            _FirmwareUpdaterProcess.ShowDialog();
                        }
                    }
                }
                else if (ConnectionScreenVM.SelectedInstrument != null)
                {
                    connectedSuccess = ConnectToInstrument(ConnectionScreenVM.SelectedInstrument.Instrument);
                }
            }
            catch (Exception)
            {
            }
            // On success the chosen device is exposed through SelectedDevice, and Close goes
            // through because ConnectToInstrument set IsConnected.
            if (connectedSuccess)
            {
                SelectedDevice = ConnectionScreenVM.SelectedInstrument.Instrument;
                Close();
            }
        }
        /// <summary>
        /// Connects through MeterController and on success runs the post-connect sequence; the
        /// result is stored in IsConnected whether true or false.
        /// </summary>
        private bool ConnectToInstrument(DeviceInfo deviceInfo)
        {
            LogHelper.LogInfo("Connecting to device with SN: " + deviceInfo.SN);
            bool connectedSuccess = _App.CommonCollections.MeterController.SetInstrument(deviceInfo);
            if (connectedSuccess)
            {
                // The search listener is stopped first; then packet reading starts and class
                // configs update before the full config is pushed.
                _DeviceDetecter.StopListener();
                _App.CommonCollections.MeterController.StartPacketReader();
                _App.CommonCollections.MeterController.UpdatePmmClassConfigs();

                // Invoke on the application dispatcher runs the push synchronously on the UI
                // thread, so it is finished before the serial number is saved, whichever thread
                // this method runs on.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    PushConfigToMeter();
                }));

                // Saved so the next Autoconnect looks for this meter.
                Properties.Settings.Default.LastSerialNumber = deviceInfo.SN;
                _App.CommonCollections.SaveSettingsAndProfiles();

                if (_App.ThisIsDallenoHardware)
                {
                    try
                    {
                        // The StatusData text, not the serial number, goes into
                        // ConnectionInfoFile; a write failure is logged and does not undo the
                        // connection.
                        string meterName = deviceInfo.StatusData;

                        _App.Storage.LocalFileWriteAllText(ConnectionInfoFile, meterName);
                    }

                    catch (Exception ex)
                    {
                        LogHelper.LogError(msg: "Issue saving last connected instrment", exception: ex);
                    }
                }
                // The firmware check may start an update or shut the application down, and runs
                // before the main window's simulator indicator is set.
                CheckForFirmware();
                // Simulator state is inferred from the controller's serial number containing
                // "Simulator".
                _App.MainWindow.SetSimOnButton(_App.CommonCollections.MeterController.SerialNumber.Contains("Simulator"));
            }

            IsConnected = connectedSuccess;
            return (connectedSuccess);
        }
        /// <summary>
        /// Returns the .LDR file, extension matched case-insensitively, with the latest
        /// CreationTime in DataPath/Folder. A later file must be strictly newer, so among equal
        /// times the first in list order wins; no match or an exception returns null.
        /// </summary>
        private FileInfo GetNewestFile(string DataPath, string Folder)
        {
            FileInfo _FileInfo = null;
            try
            {
                DateTime dateTime = DateTime.MinValue;
                List<FileInfo> _FileInfoList = _App.Storage.GetExternalStorageFiles(System.IO.Path.Combine(DataPath, Folder));
                for (int i = 0; i < _FileInfoList.Count; i++)
                {
                    if (_FileInfoList[i].Exists && _FileInfoList[i].Extension.Equals(".LDR", StringComparison.OrdinalIgnoreCase))
                    {
                        DateTime dt = _FileInfoList[i].CreationTime;
                        if (dt > dateTime)
                        {
                            dateTime = dt;
                            _FileInfo = _FileInfoList[i];
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                LogHelper.LogError("Issue getting Newest File. Search code 92618.", Ex);
            }
            return _FileInfo;
        }
        private void CheckForFirmware()
        {
            try
            {
                // The two versions are compared as text after FileHelper.GetVersionNumbers, so any
                // difference at all counts as a mismatch.
                string meterVersionNumber = FileHelper.GetVersionNumbers(_App.CommonCollections.MeterController.FirmwareVersion);
                FileInfo _FileToUpdate;

                _FileToUpdate = GetNewestFile(ConstantsCollection.PmmStorageFileFolder, ConstantsCollection.FirmwareFileFolder);
                // The version is taken from the name after the first underscore, so names without
                // one are logged and rejected.
                if (_FileToUpdate != null && !_FileToUpdate.Name.Contains("_"))
                {
                    LogHelper.LogError("LDR File " + _FileToUpdate.Name + " Does not have _ separating Name from Version Number.", null);
                    _FileToUpdate = null;
                }
                if (_FileToUpdate != null && _FileToUpdate.Exists)
                {
                    // Example: Meter_1.2.3.LDR splits into Meter and 1.2.3.LDR, and removing the
                    // extension leaves 1.2.3; with A_B_C.LDR only B is used.
                    string fileVersionNumber = FileHelper.GetVersionNumbers(
                                            Path.GetFileNameWithoutExtension(_FileToUpdate.Name
                                            .Split('_')[1]));
                    if (!meterVersionNumber.Equals(fileVersionNumber))
                    {
                        string Message = AppResources.ConnectionScreenPopup_DifferentFirmwareDetected + Environment.NewLine
                        + AppResources.ConnectionScreenPopup_CurrentFirmwareVersion + " " + meterVersionNumber + Environment.NewLine + AppResources.ConnectionScreenPopup_DetectedFirmwareVersion + " " + fileVersionNumber;
                        // A simulator only gets an informational box; for a real meter the user
                        // must either update or the application exits.
                        if (_App.CommonCollections.MeterController.SerialNumber.Contains("Simulator"))
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new Action(() =>
                            {
                                MessageBox.Show(AppResources.ConnectionScreenPopup_SimFirmwareNoMatch);
                            }));
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new Action(() =>
                            {
                                YesNoDlg _YesNoDlg = new YesNoDlg(_App.MainWindow, Message, AppResources.ConnectionScreenPopup_Continue, AppResources.ConnectionScreenPopup_Exit, _App.ThisIsDallenoHardware);
                                _YesNoDlg.ShowDialog();
                                if (_YesNoDlg.IsYes)
                                {
                                    LogHelper.LogInfo("Updating firmware to file " + _FileToUpdate.FullName + ".");
                                    FirmwareUpdaterProcess _FirmwareUpdaterProcess = new FirmwareUpdaterProcess(_FileToUpdate.FullName);
                                    _FirmwareUpdaterProcess.ShowDialog();
                                }
                                else
                                {
                                    // Choosing Exit ends the whole application, not just this
                                    // window.
                                    Application.Current.Shutdown();
                                }
                            }));
                        }
                    }

                }
            }
            catch (Exception Ex)
            {
                LogHelper.LogError("Issue getting Firmware files and Comparing versions to instrment.", Ex);
            }

        }

        private void SwitchSearchForBFDevice_Checked(object sender, RoutedEventArgs e)
        {
            SwitchSearchForBFDevice_StateChanged();
        }
        /// <summary>
        /// Reconfigures the detector for the mode shown by the switch and starts a new search. The
        /// old search is stopped and waited for up to 2500 ms, polling every 25 ms; on timeout the
        /// listener is stopped again and the code moves on.
        /// </summary>
        private void SwitchSearchForBFDevice_StateChanged()
        {
            ConnectionScreenVM.SelectedInstrument = null;
            _DeviceDetecter.StopListener();
            ConnectionScreenVM.DetectedInstruments.Clear();
            Stopwatch stopwatch = new Stopwatch();

            stopwatch.Start();
            while (_DeviceDetecter.IsDetectDevicesRunning)
            {
                Thread.Sleep(25);
                if (stopwatch.ElapsedMilliseconds > 2500)
                {
                    _DeviceDetecter.StopListener();
                    break;
                }
            }
            stopwatch.Reset();


            // Search time is reset to 1000 ms whatever the constructor received; BF mode changes
            // only the transmit port, and the receive port is the same in both modes.
            _DeviceDetecter.MaxSearchTime = 1000;
            _DeviceDetecter.IsSearchForBF = ConnectionScreenVM.SearchForBFDevices;
            _DeviceDetecter.BroadcastTxPort = ConnectionScreenVM.SearchForBFDevices ? g.m_BroadcastTxPortBF : g.m_BroadcastTxPort;
            _DeviceDetecter.BroadcastRxPort = g.m_BroadcastRxPort;
            _DeviceDetecter.SafeDetectDevices();
        }

        /// <summary>
        /// Set true here and false in SfPopupLayout_Closed, so the view model reflects whether the
        /// popup is open.
        /// </summary>
        private void SfPopupLayout_Opened(object sender, EventArgs e)
        {
            ConnectionScreenVM.IsConnectionScreenOpen = true;
        }

        private void SfPopupLayout_Closed(object sender, EventArgs e)
        {
            ConnectionScreenVM.IsConnectionScreenOpen = false;
        }

        /// <summary>
        /// Closing is refused until a connection has succeeded, so the picker cannot be dismissed
        /// without a meter.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!IsConnected)
            {
                e.Cancel = true;
            }
        }
        public void PushConfigToMeter()
        {
            _App.CommonCollections.MeterController.UpdateAllConfigs();
        }

        /// <summary>
        /// Close still passes through Window_Closing, so it only takes effect after a connection.
        /// </summary>
        private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Starts the bundled simulator only when the program's common app-data folder exists, then
        /// refreshes the list in either case.
        /// </summary>
        private async void SimulatorButton_Click(object sender, RoutedEventArgs e)
        {
            var localAppfolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dalleno\\PMM2");

            if (System.IO.Directory.Exists(localAppfolder))
            {
                string fileName = "Pmm2Sim.exe";
                string simWriteFolder = System.IO.Path.Combine(localAppfolder, "Simulator");
                // The embedded executable is written to a Simulator subfolder before it is
                // launched from there.
                string filePath = GetEmbeddedFileAndWriteOut(simWriteFolder, fileName);
                Process p1 = new Process();
                p1.StartInfo.FileName = filePath;
                // Once the stand-in exits, searches go to broadcast again.
                p1.EnableRaisingEvents = true;
                p1.Exited += (exitSender, exitArgs) => g.m_BroadcastAddress = System.Net.IPAddress.Broadcast;
                p1.Start();
                // The stand-in answers on 127.0.0.1 only, which a broadcast does not reach: the
                // searches go to this machine until it exits.
                g.m_BroadcastAddress = System.Net.IPAddress.Loopback;
                // Short pause before the refresh, which then searches the loopback address set
                // above.
                await Task.Delay(600);
            }
            // Called with null arguments, which RefreshButton_Clicked never reads.
            RefreshButton_Clicked(null, null);
        }

        /// <summary>
        /// Writes the first manifest resource whose name ends with fileName into dirPath; resource
        /// names carry a namespace prefix, so only the suffix is compared. The combined path is
        /// returned in every case, even when no resource matched or writing failed and was logged.
        /// </summary>
        private string GetEmbeddedFileAndWriteOut(string dirPath, string fileName)
        {
            var filePath = System.IO.Path.Combine(dirPath, fileName);
            try
            {
                _App.Storage.CreateFolderOnDevice(dirPath);

                var assembly = Assembly.GetExecutingAssembly();

                foreach (string name in assembly.GetManifestResourceNames())
                {
                    if (name.EndsWith(fileName))
                    {
                        // The resource is buffered in memory because the storage helper takes a
                        // byte array.
                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (Stream resFilestream = assembly.GetManifestResourceStream(name))
                            {
                                resFilestream.CopyTo(ms);
                                _App.Storage.LocalFileWriteAllBytes(filePath, ms.ToArray());
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                LogHelper.LogDriverError("Issue gettng embedded:" + filePath, Ex);
            }
            return filePath;
        }
    }
}
