/*
 * Backs the system information page: read-only device and version properties pass through to the
 * shared meter controller and are refreshed in one batch by UpdateSystemInfo, while the firmware
 * update flow is driven from here. UpdateFirmware stops the packet reader, lets the user pick and
 * confirm a file (or takes a given path), and raises ConfirmFirmwareFileEvent, whose handler calls
 * StartFirmwareUpdateProcess. That creates a FirmwareLoader and subscribes to its events, which
 * feed status text, percent progress, page interactability and, when the device must be found
 * again, a connection popup whose selection goes to DeviceSelected. _FirmwareProcessEnded, copied
 * from the loader, decides whether a selected device is simply connected or used to resume the
 * update.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;
using PMM2.WPF.Views;
using PMM2.WPF.Views.Meter;
using PMM2.WPF.Views.Popups;
using PmmDriver;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace PMM2.WPF.ViewModels
{
    public class SystemInfoViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Supplied by the constructor; every pass-through property reads CommonCollections from
        /// it, so the getters throw if it is null.
        /// </summary>
        private App _App;

        /// <summary>
        /// Null until StartFirmwareUpdateProcess creates one; each update replaces it, and the
        /// loader event handlers read it back.
        /// </summary>
        private FirmwareLoader _FirmwareLoader;

        /// <summary>
        /// Restarted from zero by DisplayMessageWhenDone at the moment the done section appears.
        /// </summary>
        public Stopwatch timerValue = new Stopwatch();

        /// <summary>
        /// These getters hold no state of their own; bindings only see new controller values after
        /// UpdateSystemInfo raises their names.
        /// </summary>
        public string SerialNumber
        {
            get { return _App.CommonCollections.MeterController.SerialNumber; }
        }
        public string Model
        {
            get { return _App.CommonCollections.MeterController.Model; }
        }
        public string SoftwareVersion
        {
            get { return _App.CommonCollections.ConfigSettings.SoftwareVersion; }
        }
        public string FirmwareVersion
        {
            get { return _App.CommonCollections.MeterController.FirmwareVersion; }
        }
        public string BootloaderVersion
        {
            get { return _App.CommonCollections.MeterController.BootloaderVersion; }
        }
        public string CpldVersion
        {
            get { return _App.CommonCollections.MeterController.CpldVersion; }
        }
        public string SystemIPAddress
        {
            get { return _App.CommonCollections.MeterController.IPAddress; }
        }
        public string DspBoardRevision
        {
            get { return _App.CommonCollections.MeterController.DspBoardRevision; }
        }
        public string VpmmBoardRevision
        {
            get { return _App.CommonCollections.MeterController.VpmmBoardRevision; }
        }
        public string IpmmBoardRevision
        {
            get { return _App.CommonCollections.MeterController.IpmmBoardRevision; }
        }
        public string CalibrationDate
        {
            get { return _App.CommonCollections.MeterController.CalibrationDate; }
        }

        private string _WebserverIPAddress;
        public string WebserverIPAddress
        {
            get { return _WebserverIPAddress; }
            set { _WebserverIPAddress = value; NotifyPropertyChanged("WebserverIPAddress"); }
        }

        /// <summary>
        /// Set false while a firmware update runs; set back to true by loader completion, by
        /// interruption, or by a device connection after completion.
        /// </summary>
        private bool _IsPageInteractable;
        public bool IsPageInteractable
        {
            get { return _IsPageInteractable; }
            set { _IsPageInteractable = value; NotifyPropertyChanged("IsPageInteractable"); }
        }

        // progress section of page
        private string _StatusMessage;
        public string StatusMessage
        {
            get { return _StatusMessage; }
            set { _StatusMessage = value; NotifyPropertyChanged("StatusMessage"); }
        }
        private string _ProgressMessage;
        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set { _ProgressMessage = value; NotifyPropertyChanged("ProgressMessage"); }
        }

        private int _ProgressValue;
        public int ProgressValue
        {
            get { return _ProgressValue; }
            set { _ProgressValue = value; NotifyPropertyChanged("ProgressValue"); }
        }

        private Visibility _IsProgressSectionVisible;
        public Visibility IsProgressSectionVisible
        {
            get { return _IsProgressSectionVisible; }
            set { _IsProgressSectionVisible = value; NotifyPropertyChanged("IsProgressSectionVisible"); }
        }

        private Visibility _DoneSectionVisible = Visibility.Collapsed;
        public Visibility DoneSectionVisible
        {
            get { return _DoneSectionVisible; }
            set { _DoneSectionVisible = value; NotifyPropertyChanged("DoneSectionVisible"); }
        }

        private Visibility _CloseButtonVisible = Visibility.Collapsed;
        public Visibility CloseButtonVisible
        {
            get { return _CloseButtonVisible; }
            set { _CloseButtonVisible = value; NotifyPropertyChanged("CloseButtonVisible"); }
        }

        /// <summary>
        /// Plain auto properties with no notification of their own; they change only through the
        /// DisplayUpdateFirmware setter.
        /// </summary>
        public int SoftwareUpdateCol { get; set; }
        public int SoftwareUpdateColSpan { get; set; }
        private bool _DisplayUpdateFirmware;
        public bool DisplayUpdateFirmware
        {
            get { return _DisplayUpdateFirmware; }
            set
            {
                _DisplayUpdateFirmware = value;
                // Example: true gives column 1 with span 4; false gives column 0 with span 1.
                SoftwareUpdateCol = _DisplayUpdateFirmware ? 1 : 0;
                SoftwareUpdateColSpan = _DisplayUpdateFirmware ? 4 : 1;
                NotifyPropertyChanged("DisplayUpdateFirmware");
                NotifyPropertyChanged("SoftwareUpdateColSpan");
            }
        }

        /// <summary>
        /// Copied from the loader's IsLoaderProcessComplete on end and connection-screen events;
        /// DeviceSelected uses it to choose between a normal connection and resuming the update.
        /// </summary>
        private bool _FirmwareProcessEnded;
        private FileInfo _FirmwareUdpateFile;

        /// <summary>
        /// Private event wired in the constructor to
        /// SystemInfoViewModel_TriggerFirmwareUpdateProcess, so raising it with an open stream
        /// starts the update.
        /// </summary>
        private event EventHandler<Stream> ConfirmFirmwareFileEvent;

        /// <summary>
        /// Main constructor for the firmware view model
        /// </summary>
        /// <param name="app"></param>
        public SystemInfoViewModel(App app)
        {
            _App = app;

            _FirmwareLoader = null;

            _StatusMessage = "";
            _ProgressMessage = "";
            _ProgressValue = 0;

            _FirmwareProcessEnded = false;
            _FirmwareUdpateFile = null;

            _IsPageInteractable = true;
            // Set through the property so the column and span pair is initialised together with
            // the flag.
            DisplayUpdateFirmware = false;

            // Starts with the progress section collapsed and its value and messages cleared.
            SetProgressBarNotVisible();

            ConfirmFirmwareFileEvent += SystemInfoViewModel_TriggerFirmwareUpdateProcess;
        }

        #region Public Methods
        /// <summary>
        /// Raises change notification for every pass-through property so bound controls re-read the
        /// controller, for example after SetInstrument switches device.
        /// </summary>
        public void UpdateSystemInfo()
        {
            NotifyPropertyChanged("SerialNumber");
            NotifyPropertyChanged("Model");
            NotifyPropertyChanged("SoftwareVersion");
            NotifyPropertyChanged("FirmwareVersion");
            NotifyPropertyChanged("BootloaderVersion");
            NotifyPropertyChanged("CpldVersion");
            NotifyPropertyChanged("SystemIPAddress");
            NotifyPropertyChanged("DspBoardRevision");
            NotifyPropertyChanged("VpmmBoardRevision");
            NotifyPropertyChanged("IpmmBoardRevision");
            NotifyPropertyChanged("WebserverIPAddress");
            NotifyPropertyChanged("CalibrationDate");
        }

        public void UpdateFirmware(string updatePath)
        {
            // The packet reader is stopped before any dialog appears; each cancel path below
            // restarts it only when IsPmmSet reports a device, while a confirmed file leaves it
            // stopped for the update.
            _App.CommonCollections.MeterController.StopAndFlushPacketReader();
            
            if (string.IsNullOrEmpty(updatePath))
            {
                // Lists the files in the firmware folder of external storage; each becomes a
                // picker entry showing the file name and carrying its FileInfo.
                List<FileInfo> fileInfos = _App.Storage.GetExternalStorageFiles(ConstantsCollection.FirmwareFileFolder);
                List<Views.CustomUserForms.FilePickerItem> pickerItems = new List<Views.CustomUserForms.FilePickerItem>();
                foreach(FileInfo fileInfo in fileInfos)
                {
                    pickerItems.Add(new Views.CustomUserForms.FilePickerItem(fileInfo.Name, fileInfo));
                }
                Views.CustomUserForms.CustomFormPickerViewModel customFormPickerVM = new Views.CustomUserForms.CustomFormPickerViewModel("Select firmware udpate file", "...", pickerItems);
                Views.CustomUserForms.CustomFormFilePickerPopup fileSelector = new Views.CustomUserForms.CustomFormFilePickerPopup(customFormPickerVM, 450, 450);
                fileSelector.Closing += (sender, e) =>
                {
                    // A null SelectedItem means the picker was closed without a choice.
                    if (customFormPickerVM.SelectedItem != null)
                    {
                        FileInfo selectedFile = (FileInfo)customFormPickerVM.SelectedItem.ItemProperties;
                        YesNoDlg confirmDlg = new YesNoDlg(_App.MainWindow, "Update using the file " + selectedFile.Name + "?", "Yes", "No", false);
                        confirmDlg.Closing += (sender2, e2) =>
                        {
                            if (confirmDlg.IsYes)
                            {
                                _FirmwareUdpateFile = selectedFile;
                                if (_FirmwareUdpateFile != null) // try to upload it
                                {
                                    // The opened stream travels through ConfirmFirmwareFileEvent
                                    // to StartFirmwareUpdateProcess.
                                    Stream firmwareStream = _FirmwareUdpateFile.OpenRead();
                                    ConfirmFirmwareFileEvent?.Invoke(this, firmwareStream);
                                }
                            }
                            else if (_App.CommonCollections.MeterController.IsPmmSet())
                            {
                                _App.CommonCollections.MeterController.StartPacketReader();
                            }
                        };
                        // ShowDialog is modal, so the confirmation appears while the picker's
                        // Closing handler is still running.
                        confirmDlg.ShowDialog();
                    }
                    else if (_App.CommonCollections.MeterController.IsPmmSet())
                    {
                        _App.CommonCollections.MeterController.StartPacketReader();
                    }
                };
                fileSelector.ShowDialog();
            }
            else
            {
                // A supplied path skips both the picker and the confirmation; the file is opened
                // straight away, so a path to a missing file throws from OpenRead.
                _FirmwareUdpateFile = new FileInfo(updatePath);
                if (_FirmwareUdpateFile != null) // try to upload it
                {
                    Stream firmwareStream = _FirmwareUdpateFile.OpenRead();
                    ConfirmFirmwareFileEvent?.Invoke(this, firmwareStream);
                }
            }
        }

        public void StartFirmwareUpdateProcess(Stream firmwareStream)
        {
            // Stops the reader again because the system info page also calls this method directly,
            // bypassing UpdateFirmware.
            _App.CommonCollections.MeterController.StopAndFlushPacketReader();
            IsPageInteractable = false;

            // With a null stream nothing else happens: the reader stays stopped and the page stays
            // non-interactable.
            if (firmwareStream != null)
            {
                // Built from the meter controller's downloader and active device info for the
                // current PMM.
                _FirmwareLoader = new FirmwareLoader(_App.CommonCollections.MeterController.GetBlackfinDownloaderLiteForCurrentPmm(), _App.CommonCollections.MeterController.GetActivePmmDeviceInfo());
                // All handlers are attached before StartFirmwareLoader so no event raised while it
                // starts is missed.
                _FirmwareLoader.LaunchConnectionScreenEvent += FirmwareLoader_LaunchConnectionScreen;
                _FirmwareLoader.StatusMessageUpdater += FirmwareLoader_StatusMessageUpdater;
                _FirmwareLoader.ProgressValueUpdater += FirmwareLoader_ProgressValueUpdater;
                _FirmwareLoader.EndFirmwareUpdateProcess += FirmwareLoader_EndFirmwareUpdateProcess;
                _FirmwareLoader.FirmwareUpdateInterrupted += FirmwareLoader_FirmwareUpdateInterrupted;
                _FirmwareLoader.DisplayMessageWhendone += DisplayMessageWhenDone;

                // The progress section is shown before the loader starts so its first status and
                // progress updates are visible.
                SetProgressBarVisible();

                _FirmwareLoader.StartFirmwareLoader(firmwareStream);
            }
        }

        /// <summary>
        /// Runs on the loader's DisplayMessageWhendone event and swaps the progress section for the
        /// done section.
        /// </summary>
        public void DisplayMessageWhenDone(object sender, bool ok)
        {
            SetProgressBarNotVisible();
            DoneSectionVisible = Visibility.Visible;
            timerValue.Restart();

            // The close button is only offered when ThisIsDallenoHardware is not set.
            if (!_App.ThisIsDallenoHardware)
                CloseButtonVisible = Visibility.Visible;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Starts the firmware update process with the confirmed firmware file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="firmwareStream"></param>
        private void SystemInfoViewModel_TriggerFirmwareUpdateProcess(object sender, Stream firmwareStream)
        {
            StartFirmwareUpdateProcess(firmwareStream);
        }

        /// <summary>
        /// Launches a pmm connection screen to look for device
        /// </summary>
        /// <param name="maxTimeout"></param>
        /// <param name="isBFMode"></param>
        private void LaunchConnectionScreen(int maxTimeout, bool isBFMode, int broadcastTxPort, int broadcastRxPort)
        {
            // The status text is set first so the message is already in place behind the popup.
            UpdateStatusMessage("Unable to find device. Please check the connection and search using the prompt.");
            DeviceInfo newDeviceInfo = null;
            // Dispatcher.Invoke runs the popup on the UI thread and blocks until ShowDialog
            // returns, so the Closed handler has set newDeviceInfo before it is checked below.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ConnectionScreenPopup connectionScreenPopup = new ConnectionScreenPopup(_App.MainWindow, maxTimeout, isBFMode, broadcastTxPort, broadcastRxPort);
                connectionScreenPopup.IsOpenedFromFirmwareUpdateProcess = true;
                connectionScreenPopup.Closed += (sender, e) =>
                {
                    newDeviceInfo = connectionScreenPopup.SelectedDevice;
                };
                connectionScreenPopup.ShowDialog();
            });

            // A popup closed without a selection leaves newDeviceInfo null, and nothing further
            // happens.
            if (newDeviceInfo != null)
                DeviceSelected(newDeviceInfo);
        }

        private void ConnectionScreenPopup_ClosingConnectionScreenEvent(object sender, EventArgs e)
        {
            SetProgressBarNotVisible();
            UpdateSystemInfo();
        }

        /// <summary>
        /// Connect to a PMM and reload the configuration profiles
        /// </summary>
        /// <param name="deviceInfo"></param>
        private void ConnectToDevice(DeviceInfo deviceInfo)
        {
            UpdateStatusMessage("Successfully connected to the device.");

            // The instrument is set before UpdateSystemInfo so the refreshed bindings read the new
            // device's values, and before StartPacketReader so reading starts on that device.
            _App.CommonCollections.MeterController.SetInstrument(deviceInfo);
            LogHelper.LogInfo("Connecting to device with SN: " + deviceInfo.SN);

            Application.Current.Dispatcher.Invoke(() =>
            {
                UpdateSystemInfo();
            });

            _App.CommonCollections.MeterController.StartPacketReader();

            // Reloading profiles, clearing the progress section and showing the config page's back
            // button all happen on the UI thread, after the reader restarts.
            Application.Current.Dispatcher.Invoke(() =>
            {
                _App.CommonCollections.LoadConfigProfilesFromSettings();
                SetProgressBarNotVisible();
                _App.MainWindow.ConfigPageView.BackButton.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Set the progress bar to visible
        /// </summary>
        public void SetProgressBarVisible()
        {
            IsProgressSectionVisible = Visibility.Visible;
        }

        /// <summary>
        /// Set the progress bar to not visible and resets the status message and progress value
        /// </summary>
        public void SetProgressBarNotVisible()
        {
            // Each assignment goes through a property, so the bound progress bar, status text and
            // percent text all clear together.
            IsProgressSectionVisible = Visibility.Collapsed;
            ProgressValue = 0;
            StatusMessage = "";
            ProgressMessage = "";
        }

        /// <summary>
        /// Handle end loader process event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirmwareLoader_EndFirmwareUpdateProcess(object sender, DeviceInfo e)
        {
            // The flag is refreshed on every end event, but the page is re-enabled only once the
            // loader reports the whole process complete.
            _FirmwareProcessEnded = _FirmwareLoader.IsLoaderProcessComplete;

            if (_FirmwareProcessEnded)
                IsPageInteractable = true;
        }

        /// <summary>
        /// Handle quit firmware update event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirmwareLoader_FirmwareUpdateInterrupted(object sender, EventArgs e)
        {
            IsPageInteractable = true;
            // Reuses the progress handler to drop the bar to 0 and its text to "0%".
            FirmwareLoader_ProgressValueUpdater(sender, 0);
        }

        /// <summary>
        /// Handles progress value update event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="progressValue"></param>
        private void FirmwareLoader_ProgressValueUpdater(object sender, int progressValue)
        {
            // Invoke applies both values on the UI thread and waits, whichever thread raised the
            // event. Example: 42 sets ProgressValue to 42 and ProgressMessage to "42%".
            Application.Current.Dispatcher.Invoke(() =>
            {
                ProgressValue = progressValue;
                ProgressMessage = $"{progressValue}%";
            });
        }

        public void UpdateStatusMessage(string statusMsg)
        {
            // Invoke puts the assignment on the UI thread from any calling thread;
            // LaunchConnectionScreen and DeviceSelected rely on this.
            Application.Current.Dispatcher.Invoke(() =>
            {
                StatusMessage = statusMsg;
            });
        }

        /// <summary>
        /// Handles a status message update event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="statusMsg"></param>
        private void FirmwareLoader_StatusMessageUpdater(object sender, string statusMsg)
        {
            UpdateStatusMessage(statusMsg);
        }

        /// <summary>
        /// Handles the event to launch a pmm connection screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isBFMode"></param>
        private void FirmwareLoader_LaunchConnectionScreen(object sender, bool isBFMode)
        {
            // Captures completion state before the popup opens, so DeviceSelected can later tell a
            // finished update from one still waiting on the device.
            _FirmwareProcessEnded = _FirmwareLoader.IsLoaderProcessComplete;
            // isBFMode picks which broadcast Tx port to search on; the Rx port is the same either
            // way, and 1000 is passed as maxTimeout.
            int broadcastTxPort = isBFMode ? g.m_BroadcastTxPortBF : g.m_BroadcastTxPort;
            LaunchConnectionScreen(1000, isBFMode, broadcastTxPort, g.m_BroadcastRxPort);
        }

        /// <summary>
        /// Handles the event when a device is selected
        /// </summary>
        /// <param name="deviceInfo"></param>
        private void DeviceSelected(DeviceInfo deviceInfo)
        {
            // Three outcomes: a finished update connects normally and re-enables the page; an
            // unfinished update whose loader is in BF mode resumes through ConnectToBFDevice;
            // anything else ignores the selection.
            if (_FirmwareProcessEnded)
            {
                ConnectToDevice(deviceInfo);
                IsPageInteractable = true;
            }
            else if (_FirmwareLoader != null && _FirmwareLoader.IsBFMode)
            {
                UpdateStatusMessage("Successfully connected. Restarting update process.");

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Shows the progress section again and refreshes the device properties before
                    // the loader resumes.
                    SetProgressBarVisible();
                    UpdateSystemInfo();
                });

                _FirmwareLoader.ConnectToBFDevice(deviceInfo);
            }
        }
        #endregion
    }
}
