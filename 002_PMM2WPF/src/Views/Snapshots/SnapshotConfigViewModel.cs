/*
 * Holds the snapshot popup's state: the file name, the image and data capture flags, and a message
 * saying whether a new file is made or an existing one extended. The flags and the name are kept
 * in the application settings. Changing either flag saves the current name, stores the flags, then
 * reloads the name so it is checked again under the new flags. The name setter does the checking:
 * it strips any extension, looks for clashing files in the snapshots folder, and may swap in the
 * next name in a series or a name from the meter controller's header check.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Views.CustomControls;
using System;
using System.Windows;
using System.IO;

namespace PMM2.WPF.Views.Snapshots
{
    public class SnapshotConfigViewModel : NotifyPropertyChangedBase
    {
        private App _App;

        #region Properties
        private string _MessageAboutFile;

        public string MessageAboutFile
        {
            get
            {
                return _MessageAboutFile;
            }
            set
            {
                _MessageAboutFile = value;
                NotifyPropertyChanged("MessageAboutFile");
            }
        }

        #region SaveSnapshotOnClose
        /// <summary>
        /// Plain flag with no change notification, set by the popup when it closes.
        /// </summary>
        private bool _SaveSnapshotOnClose;
        public bool SaveSnapshotOnClose
        {
            get
            {
                return _SaveSnapshotOnClose;
            }
            set
            {
                _SaveSnapshotOnClose = value;
            }
        }
        #endregion

        #region SnapshotFileName
        /// <summary>
        /// Held without an extension; empty or null input is stored as an empty string.
        /// </summary>
        private string _SnapshotFileName;
        public string SnapshotFileName
        {
            get
            {
                return _SnapshotFileName;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _SnapshotFileName = "";
                }
                else
                {//Protect agaisnt a historic post extenion that can end with a number
                    // Snap1.csv becomes Snap1 here, so the extension checks below work on the bare
                    // name.
                    value = Path.GetFileNameWithoutExtension(value);

                    // Stays true unless the data-only branch's header check reports that the file
                    // is being extended.
                    var isNewSeries = true;
                    // With image capture on, an existing .png or .csv of that name moves to the
                    // next name in the series. With data only, a clashing .png does the same.
                    // Otherwise the header check decides both the name and whether it starts a new
                    // series, so a matching CSV can be appended to.
                    if (IsImageCaptureEnabled)
                    {
                        if (File.Exists(Path.Combine(ConstantsCollection.PmmStorageFileFolder, ConstantsCollection.SnapshotsFileFolder, value + GetCaptureTypeExtension(CaptureTypeEnum.Image)))
                            || File.Exists(Path.Combine(ConstantsCollection.PmmStorageFileFolder, ConstantsCollection.SnapshotsFileFolder,value + GetCaptureTypeExtension(CaptureTypeEnum.Data))))
                        {
                            value = FileHelper.GetNextFileNameInSeries(value, ConstantsCollection.SnapshotsFileFolder);
                        }
                    }
                    else if (IsDataCaptureEnabled)
                    {
                        if (File.Exists(Path.Combine(ConstantsCollection.PmmStorageFileFolder, ConstantsCollection.SnapshotsFileFolder, value + GetCaptureTypeExtension(CaptureTypeEnum.Image))))
                        {
                            value = FileHelper.GetNextFileNameInSeries(value, ConstantsCollection.SnapshotsFileFolder);
                        }
                        else
                        {
                            //Snapshot file check and/or reformat.
                            var result = _App.CommonCollections.MeterController.CheckFileAnHeader
                                (value + GetCaptureTypeExtension(CaptureTypeEnum.Data),
                                ConstantsCollection.SnapshotsFileFolder,
                                _App.CommonCollections.SelectedHarmoicsDataForSnapshotsUI);

                            value = result.Item2;
                            isNewSeries = result.Item1;
                        }
                    }

                    // When neither capture type is on, only the message changes and the previously
                    // stored name is kept.
                    if (IsImageCaptureEnabled || IsDataCaptureEnabled)
                    {
                        var creatingOrAppendingMessage = isNewSeries ? AppResources.RecordingConfigViewModel_MakingNewFile : AppResources.RecordingConfigViewModel_AppendingFile;

                        MessageAboutFile = creatingOrAppendingMessage + Environment.NewLine + Path.GetFileNameWithoutExtension(value);

                        _SnapshotFileName = Path.GetFileNameWithoutExtension(value);
                    }
                    else
                    {
                        MessageAboutFile = AppResources.SnapshotConfigViewModel_MustSelectImageOrData;
                    }
                }
                NotifyPropertyChanged("SnapshotFileName");
            }
        }
        #endregion

        #region IsImageCaptureEnabled
        private bool _IsImageCaptureEnabled;
        public bool IsImageCaptureEnabled
        {
            get
            {
                return _IsImageCaptureEnabled;
            }
            // Saves the name under the old flags, changes the flag, stores both flags, then
            // reloads the saved name so it is reworked under the new flags.
            set
            {
                SaveSnapshotFilePath();

                _IsImageCaptureEnabled = value;

                SaveSnapshotCaptureType();
                LoadSnapshotFilePath();
            }
        }
        #endregion

        #region IsDataCaptureEnabled
        private bool _IsDataCaptureEnabled;
        public bool IsDataCaptureEnabled
        {
            get
            {
                return _IsDataCaptureEnabled;
            }
            set
            {

                SaveSnapshotFilePath();

                _IsDataCaptureEnabled = value;

                SaveSnapshotCaptureType();
                LoadSnapshotFilePath();
            }
        }
        #endregion
        #endregion

        #region sub methods
        #region Load/save filename properties
        /// <summary>
        /// Writes both flags to the settings and persists them through the shared collections.
        /// </summary>
        public void SaveSnapshotCaptureType()
        {
                Properties.Settings.Default.IsImageCaptureEnabled = _IsImageCaptureEnabled;
                Properties.Settings.Default.IsDataCaptureEnabled = _IsDataCaptureEnabled;

                _App.CommonCollections.SaveSettingsAndProfiles();
        }

        /// <summary>
        /// Sets the fields directly, skipping the property setters and so their save and reload
        /// steps.
        /// </summary>
        public void LoadSnapshotCaptureType()
        {
                _IsImageCaptureEnabled = Properties.Settings.Default.IsImageCaptureEnabled;
                _IsDataCaptureEnabled = Properties.Settings.Default.IsDataCaptureEnabled;
        }

        /// <summary>
        /// An empty name is not written, so the last stored name stays in the settings.
        /// </summary>
        public void SaveSnapshotFilePath()
        {
            if (!string.IsNullOrEmpty(SnapshotFileName))
            {
                Properties.Settings.Default.SnapshotFileName = SnapshotFileName;
                _App.CommonCollections.SaveSettingsAndProfiles();
            }
        }

        /// <summary>
        /// Falls back to the localized default name when nothing is stored; the assignment runs the
        /// full name setter.
        /// </summary>
        public void LoadSnapshotFilePath()
        {
            SnapshotFileName = string.IsNullOrEmpty(Properties.Settings.Default.SnapshotFileName) 
                                    ? AppResources.SnapshotConfigViewModel_Snapshot 
                                    : Properties.Settings.Default.SnapshotFileName;
        }
        #endregion
        #endregion

        #region helper methods
        public enum CaptureTypeEnum
        {
            Image,
            Data
        }
                
        /// <summary>
        /// Returns an empty string for any value outside the two enum members.
        /// </summary>
        public string GetCaptureTypeExtension(CaptureTypeEnum captureType)
        {
            string result = "";

            switch (captureType)
            {
                case CaptureTypeEnum.Image:
                    result = ".png";
                    break;
                case CaptureTypeEnum.Data:
                    result = ".csv";
                    break;

            }

            return result;
        }
        #endregion

        /// <summary>
        /// _App is set first because the setter's data branch uses it. The capture flags are then
        /// loaded before the name, because the name setter branches on them.
        /// </summary>
        public SnapshotConfigViewModel(App app)
        {
            _App = app;
            SaveSnapshotOnClose = false;
            LoadSnapshotCaptureType();
            LoadSnapshotFilePath();
        }
    }

}
