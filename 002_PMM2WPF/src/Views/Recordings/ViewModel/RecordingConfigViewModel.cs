/*
 * Backs the recording settings view: the capture interval, the maximum recording length with its
 * display unit, and the CSV output file. Values persist through Settings.Default and
 * App.CommonCollections. The constructor loads settings. Setting the capture period re-evaluates
 * whether harmonics are allowed, then reapplies the file name. That step checks or creates the CSV
 * through the meter controller and saves every setting. Maximum time is stored in seconds, and
 * MaxTimeDisplay converts to and from the chosen unit.
 */
using System;
using System.Windows;
using NLog;
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;
using PMM2.WPF.Properties;

namespace PMM2.WPF.Views.Recordings.ViewModel
{
    public class RecordingConfigViewModel : NotifyPropertyChangedBase
    {
        private App _App;

        /// <summary>
        /// Minimum capture interval in seconds that allows harmonics recording
        /// </summary>
        public readonly  int MaxIntervalForHarmonics = 5;

        /// <summary>
        /// True if the the harmonics checkbox can be active
        /// </summary>
        public bool IsHarmonicsEnabled => CapturePeriodSeconds >= MaxIntervalForHarmonics;
        /// <summary>
        /// Enables and disables the harmonic settings window label
        /// </summary>
        public Visibility DisabledHarmonicsLableVisibilty =>
            IsHarmonicsEnabled ? Visibility.Hidden : Visibility.Visible;

        /// <summary>
        /// Mirrors IsHarmonicsEnabled under the name that the CapturePeriodSeconds setter notifies,
        /// so bindings to it refresh when the period changes.
        /// </summary>
        public bool ButtonHarmonicsEnabled => IsHarmonicsEnabled;
       
        public RecordingConfigViewModel(App app)
        {
            _App = app;
            LoadSettings();
        }

        public Visibility ScheduledEventsVisibility
        {
            get { return Visibility.Visible; }
        }

        /// <summary>
        /// Wrapper on the inernal list for easier display handling
        /// </summary>
        public System.Collections.Generic.List<ScheduledEvents> ScheduledEventsList;


        #region Properties UI Recording
        private bool _RecordingEnabled;
        /// <summary>
        /// Wrapper for the recording status
        /// </summary>
        public bool RecordingEnabled
        {
            // The getter reads the meter controller's live IsRecording and ignores the backing
            // field. Assigning this property therefore mainly raises a change notification so
            // bindings re-read the controller.
            get { return _App.CommonCollections.MeterController.IsRecording; }
            set
            {
                _RecordingEnabled = value;
                NotifyPropertyChanged(nameof(RecordingEnabled));
            }
        }


        private string _MessageAboutFile;
        /// <summary>
        /// Message describing the recording file
        /// </summary>
        public string MessageAboutFile
        {
            get { return _MessageAboutFile; }
            set
            {
                _MessageAboutFile = value;
                NotifyPropertyChanged(nameof(MessageAboutFile));
            }
        }

        /// <summary>
        /// Wrapper for the recording button text
        /// </summary>
        public string RecordingButtonText => RecordingEnabled ? AppResources.RecordingConfigViewModel_Stop : AppResources.RecordingConfigViewModel_Start;

        private string _RecordingFileName;
        /// <summary>
        /// Wrapper for the recording file
        /// </summary>
        public string RecordingFileName
        {
            get { return _RecordingFileName; }
            set
            {
                // An empty name is stored as "" without a file check or a save.
                if (string.IsNullOrEmpty(value))
                {
                    _RecordingFileName = "";
                }
                else
                {
                    // The extension check ignores case, so "A.CSV" is kept, while "log.txt"
                    // becomes "log.csv" and "data" becomes "data.csv".
                    if (!System.IO.Path.GetExtension(value).ToLower().Equals(".csv"))
                        value = System.IO.Path.ChangeExtension(value, ".csv");


                    //lets create the file and save the path
                    var creatingOrAppending =
                        _App.CommonCollections.MeterController.CheckFileAnHeader(value, ConstantsCollection.RecordingsFileFolder, _App.CommonCollections.SelectedHarmoicsDataForRecordingUI);
                    // Item1 false gives the appending message, and true gives the new-file
                    // message. Item2 is both shown under the message and kept as the stored name.
                    var creatingOrAppendingMessage = !creatingOrAppending.Item1 ? (AppResources.RecordingConfigViewModel_AppendingFile ?? "") : AppResources.RecordingConfigViewModel_MakingNewFile + " ";
                    MessageAboutFile = creatingOrAppendingMessage + Environment.NewLine + creatingOrAppending.Item2;
                     _RecordingFileName = creatingOrAppending.Item2;
                    // Saving here persists every setting, so any path that reapplies the file
                    // name, including a capture-period change, writes all of them.
                    SaveSettings();
                }

                NotifyPropertyChanged(nameof(RecordingFileName));
            }
        }


        private double _CapturePeriodSeconds;
        /// <summary>
        /// Wrapper for the interval between captures
        /// </summary>
        public double CapturePeriodSeconds
        {
            get { return _CapturePeriodSeconds; }
            set
            {
                // Periods below 0.2 s are raised to 0.2, so 0.1 is stored as 0.2. The field is set
                // before the harmonics step so that IsHarmonicsEnabled and the save it triggers
                // see the new period.
                _CapturePeriodSeconds = value >= 0.2 ? value : 0.2;
                // The current harmonics flag is passed back in and ANDed with IsHarmonicsEnabled.
                // Dropping the period below 5 s turns harmonics off, and raising it again does not
                // turn them back on.
                var toggleHarmonics = (_App.CommonCollections.SelectedHarmoicsDataForRecordingUI != null) &&
                                      (_App.CommonCollections.SelectedHarmoicsDataForRecordingUI.HarmonicsIsOn);
                SetHarmonicsOnOrOff(toggleHarmonics);
            
                NotifyPropertyChanged(nameof(CapturePeriodSeconds));
                NotifyPropertyChanged(nameof(DisabledHarmonicsLableVisibilty));
                NotifyPropertyChanged(nameof(ButtonHarmonicsEnabled));
            }
        }

        private double _MaxTimeSeconds;
        /// <summary>
        /// Wrapper for the maximum Time length in seconds
        /// </summary>
        public double MaxTimeSeconds
        {
            get { return _MaxTimeSeconds; }
            set
            {
                // Values below one second are raised to 1.
                _MaxTimeSeconds = value >= 1 ? value : 1;

                NotifyPropertyChanged(nameof(MaxTimeSeconds));
                NotifyPropertyChanged(nameof(MaxTimeDisplay));
            }
        }

        /// <summary>
        /// Wrapper for the maximum Time length in the units
        /// </summary>
        public string MaxTimeDisplay
        {
            get
            {
                double currentValue;
                // Minutes and any value outside the enum, such as an unvalidated int from
                // settings, divide by 60.
                switch (MaxTimeUnits)
                {
                    case MaxTimeUnitsEnum.Hours:
                        currentValue = _MaxTimeSeconds/3600;
                        break;
                    case MaxTimeUnitsEnum.Minutes:
                    default:
                        currentValue = _MaxTimeSeconds/60;
                        break;
                    case MaxTimeUnitsEnum.Seconds:
                        currentValue = _MaxTimeSeconds;
                        break;
                }

                string result = "";
                // Whole values show no decimals, values exact to one decimal show one, and the
                // rest are rounded to two. For example, 3600 s in hours gives "1", 5400 s gives
                // "1.5", and 100 s in minutes gives "1.67". N formats use the current culture's
                // separators, so 7200 s in seconds can read "7,200".
                if (currentValue == (long) currentValue)
                {
                    result = $"{currentValue:N0}";
                }
                else if ((currentValue*10) == (long) (currentValue*10))
                {
                    result= $"{currentValue:N1}";
                }
                else
                {
                    result = $"{currentValue:N2}";
                }

                return result;
            }
            set
            {
                try
                {
                    // Writing back the text already shown is skipped, which avoids re-parsing a
                    // rounded value. Unparsable input throws inside double.Parse, is swallowed,
                    // and leaves the stored seconds unchanged. For example, "2" with Hours stores
                    // 7200 s.
                    if (value != MaxTimeDisplay)
                    {
                        var newValue = double.Parse(value);

                        switch (MaxTimeUnits)
                        {
                            case MaxTimeUnitsEnum.Hours:
                                MaxTimeSeconds = newValue * 3600;
                                break;
                            case MaxTimeUnitsEnum.Minutes:
                                MaxTimeSeconds = newValue * 60;
                                break;
                            case MaxTimeUnitsEnum.Seconds:
                                MaxTimeSeconds = newValue;
                                break;
                        }
                        NotifyPropertyChanged(nameof(MaxTimeDisplay));
                        NotifyPropertyChanged(nameof(MaxTimeSeconds));
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        public enum MaxTimeUnitsEnum
        {
            Hours,
            Minutes,
            Seconds
        }

        private MaxTimeUnitsEnum _MaxTimeUnits;
        /// <summary>
        /// Wrapper for the maximum Time length units
        /// </summary>
        public MaxTimeUnitsEnum MaxTimeUnits
        {
            get { return _MaxTimeUnits; }
            set
            {
                _MaxTimeUnits = value;

                NotifyPropertyChanged(nameof(MaxTimeUnits));
                NotifyPropertyChanged(nameof(MaxTimeUnitsDisplay));
                NotifyPropertyChanged(nameof(MaxTimeDisplay));
            }
        }

        /// <summary>
        /// Display text of the maximum Time length units
        /// </summary>
        public string MaxTimeUnitsDisplay => EnumHelper.GetDescription(MaxTimeUnits);
        #endregion
       

        
        #region Command/Settings Methods

        /// <summary>
        /// Save the settings for this control
        /// </summary>
        public void SaveSettings()
        {
            Settings.Default.RecordingFileName = RecordingFileName;
            Settings.Default.CapturePeriodSeconds = CapturePeriodSeconds;
            Settings.Default.MaxTimeSeconds = MaxTimeSeconds;
            Settings.Default.MaxTimeUnits = (int)MaxTimeUnits;
            // The four values are only placed in Settings.Default here. They are then persisted
            // through SaveSettingsAndProfiles.
            _App.CommonCollections.SaveSettingsAndProfiles();
        }

        /// <summary>
        /// Load the settings for this control from memory
        /// </summary>
        public void LoadSettings()
        {
            // Max time and units load before the capture period because setting the period ends in
            // SaveSettings. Loading it first would write the unloaded zero duration and default
            // unit back over the stored values.
            MaxTimeSeconds = Settings.Default.MaxTimeSeconds;
            MaxTimeUnits = (MaxTimeUnitsEnum) Settings.Default.MaxTimeUnits;
            CapturePeriodSeconds = Settings.Default.CapturePeriodSeconds;
        }

 

        /// <summary>
        /// Sets HarmonicsIsOn of the selected harmonics data (or creates the default data)
        /// and reapplies the recording file name
        /// </summary>
        public void SetHarmonicsOnOrOff(bool on)
        {
            if (_App.CommonCollections.SelectedHarmoicsDataForRecordingUI != null)
            {
                // The requested state is kept only while the period allows harmonics.
                _App.CommonCollections.SelectedHarmoicsDataForRecordingUI.HarmonicsIsOn = on && IsHarmonicsEnabled;
            }
            else
            {
                // With no selection, default harmonics data is created and the requested state is
                // not applied.
                _App.CommonCollections.SelectedHarmoicsDataForRecordingUI = new SelectedHarmoicsData(
                    ConstantsCollection.DefaultHarmonicsRecordingSetting, null, null);
            }
            // Reapplying the file name reruns the CSV check with the harmonics selection just
            // updated. The fallback name is used when nothing is saved.
            RecordingFileName = string.IsNullOrEmpty(Settings.Default.RecordingFileName)
                ? AppResources.RecordingConfigViewModel_Recording
                : Settings.Default.RecordingFileName;

        }
        #endregion
    }
}
