/*
 * Drives the snapshot popup over the main window: the user names a snapshot, picks image and/or
 * data capture, can pick an existing file or edit harmonics settings, then closes with save or
 * cancel. SnapshotConfigViewModel holds and persists the name and flags, and its name setter
 * reworks every name the popup assigns. SaveSnapshot writes a PNG of the main window and/or asks
 * the meter controller to record a CSV, then shows a fading message with the outcome. The
 * harmonics selection used for data capture lives in the app's shared collections and is created
 * with defaults here when absent.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.PlatformSpecific;
using PMM2.WPF.Views.CustomControls;
using PMM2.WPF.Views.CustomUserForms;
using PMM2.WPF.Views.Popups;
using PMM2.WPF.Views.Recordings;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.IO;
using PMM2.WPF.Logging;

namespace PMM2.WPF.Views.Snapshots
{
    public partial class SnapshotConfigPopup : Window
    {
        private App _App;
        public SnapshotConfigViewModel ViewModel { get; set; }
        /// <summary>
        /// Private event that hands the file chosen in the picker to
        /// CustomFormSelectionPopup_SelectDataFileEvent, wired in the constructor.
        /// </summary>
        private event EventHandler<FilePickerItem> SelectDataFileEvent;

        public SnapshotConfigPopup()
        {
            _App = Application.Current as App;
            // The harmonics object must exist before the view model is built, because the view
            // model's name setter passes it to the file header check.
            if (_App.CommonCollections.SelectedHarmoicsDataForSnapshotsUI == null)
            {
                _App.CommonCollections.SelectedHarmoicsDataForSnapshotsUI = new Classes.SelectedHarmoicsData( ConstantsCollection.DefaultHarmonicsRecordingSetting, null, null);
            }

            Owner = _App.MainWindow;

            InitializeComponent();

            ViewModel = new SnapshotConfigViewModel(_App);
            DataContext = ViewModel;
            SelectDataFileEvent += CustomFormSelectionPopup_SelectDataFileEvent;
        }

        /// <summary>
        /// Does nothing and returns false when the name is empty. With both captures on, the image
        /// is saved first and the data second, and the result reflects only the data step because
        /// it overwrites success. The two messages are joined with a space. If anything throws, the
        /// error is logged and shown, and the value reached so far is returned.
        /// </summary>
        public async Task<bool> SaveSnapshot()
        {
            var success = false;

            if (!string.IsNullOrEmpty(ViewModel.SnapshotFileName))
            {
                try
                {
                    var DoneMessage = "";

                    if (ViewModel.IsImageCaptureEnabled)
                    {
                        // The stored name never carries an extension, so it is added here; the
                        // name Snapshot gives Snapshot.png.
                        var realFileName = ViewModel.SnapshotFileName + ViewModel.GetCaptureTypeExtension(SnapshotConfigViewModel.CaptureTypeEnum.Image);

                        ScreenshotService screenshotService = new ScreenshotService();

                        // Captures the main window, not this popup, at its current rendered size.
                        byte[] image = screenshotService.CaptureUI_Element(_App.MainWindow, _App.MainWindow.ActualWidth, _App.MainWindow.ActualHeight);


                        var FilePathROM = _App.Storage.SaveFile(ConstantsCollection.SnapshotsFileFolder, realFileName, image);

                        success = string.IsNullOrEmpty(FilePathROM);

                        DoneMessage = success
                            ? realFileName + " " + AppResources.Snapshots_saveOK
                            : realFileName + " " + AppResources.Snapshots_NoSave;
                    }

                    if (ViewModel.IsDataCaptureEnabled)
                    {
                        var dataCaptureFileName = ViewModel.SnapshotFileName + ViewModel.GetCaptureTypeExtension(SnapshotConfigViewModel.CaptureTypeEnum.Data);


                        var result = await _App.CommonCollections.MeterController.RecordSnapshotData(dataCaptureFileName, _App.CommonCollections.SelectedHarmoicsDataForSnapshotsUI);
                        success = result.Item1;
                        // The returned name goes through the name setter, which strips any
                        // extension and checks the folder again.
                        ViewModel.SnapshotFileName = result.Item2;

                        DoneMessage += DoneMessage.Length > 0 ? " " : "";
                        DoneMessage += success
                             ? dataCaptureFileName + " " + AppResources.Snapshots_saveOK
                             : dataCaptureFileName + " " + AppResources.Snapshots_NoSave;
                    }




                    var frm = new FadingSelfClosingMessageBox(DoneMessage);
                    frm.Show();

                    // Persists the name just used so the next popup opens with it.
                    ViewModel.SaveSnapshotFilePath();
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("File " + ViewModel.SnapshotFileName + " failed to save.", ex);
                    MessageBox.Show("File " + ViewModel.SnapshotFileName + " failed to save.");
                }
            }

            return success;
        }

        /// <summary>
        /// Records on the view model whether the close was a save request; nothing is saved here.
        /// </summary>
        private void ClosePopup(bool saveSnapshot)
        {
            ViewModel.SaveSnapshotOnClose = saveSnapshot;

            Close();
        }

        #region Selecting an Existing Data File
        /// <summary>
        /// Lists files in the snapshots folder and shows no picker when there are none. The picker
        /// is modal, and its selection, if any, is raised through SelectDataFileEvent.
        /// </summary>
        private void ButtonBrowseDataFile_Clicked(object sender, RoutedEventArgs e)
        {//Create list of all data files in appFolder
            List<FileInfo> selectableEntitities = _App.Storage.GetExternalStorageFiles(ConstantsCollection.SnapshotsFileFolder);

            if (selectableEntitities.Count > 0)
            {
                var Items = new List<FilePickerItem>();
                foreach (var file in selectableEntitities)
                { Items.Add(new FilePickerItem(file.Name, file)); }


                var filePicker = new CustomFormPickerViewModel(AppResources.Snapshots_SelectDataFile, "...", Items);

                var customFormPickerPopup = new CustomFormFilePickerPopup(filePicker, 450, 450);
                customFormPickerPopup.ShowDialog();

                if (filePicker.SelectedItem != null)
                {
                    SelectDataFileEvent?.Invoke(this, filePicker.SelectedItem);
                }
            }
        }
    #endregion

        /// <summary>
        /// Checks the name first, then that at least one capture type is on, and only then closes
        /// with the save flag set.
        /// </summary>
        private void SaveSnapshot_Clicked(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(ViewModel.SnapshotFileName))
            {
                if (ViewModel.IsDataCaptureEnabled || ViewModel.IsImageCaptureEnabled)
                {
                    ClosePopup(true);
                }
                else
                {
                    MessageBox.Show(AppResources.Snapshots_AtLeastOneImageOrData);
                }
            }
            else
            {
                MessageBox.Show(AppResources.Snapshots_MustNameFile);
            }
        }

        /// <summary>
        /// The setter may change the name by removing the extension, moving to the next name in a
        /// series or taking a name from the header check. The text box is therefore filled from the
        /// view model afterwards, not from the picked file.
        /// </summary>
        private void CustomFormSelectionPopup_SelectDataFileEvent(object sender, FilePickerItem filePickerItem)
        {
            ViewModel.SnapshotFileName = ((FileInfo)filePickerItem.ItemProperties).Name;
            FilePathTextBox.Text = ViewModel.SnapshotFileName;
        }

        private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
        {
            ClosePopup(false);
        }

        /// <summary>
        /// The dialog edits the shared harmonics object in place. Assigning the name to itself runs
        /// the setter again, so the data-file check and the creating/appending message follow the
        /// new harmonics choice.
        /// </summary>
        private void HarmonicsRecEditingButton_Click(object sender, RoutedEventArgs e)
        {
            var harmonicsSettingsWindow = new Views.Recordings.HarmonicsSettingsWindow(this, _App.CommonCollections.SelectedHarmoicsDataForSnapshotsUI);
            harmonicsSettingsWindow.ShowDialog();
            if (_App.CommonCollections.SelectedHarmoicsDataForSnapshotsUI != null)
            {
                ViewModel.SnapshotFileName = ViewModel.SnapshotFileName;
            }
        }
    }
}
