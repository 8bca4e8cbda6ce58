/*
 * A WPF dialog for setting up a recording on the shared meter controller: the user picks a .csv
 * file name, capture period, maximum time and harmonics options, then starts or stops a recording
 * now or schedules one for a later time. The window binds to a RecordingConfigViewModel built from
 * the application object and reads the controller and harmonics data kept in the app's
 * CommonCollections. The constructor subscribes to the controller's list and state events, and the
 * Closed handler removes both subscriptions. Scheduled entries are not kept in this window: each
 * refresh reads the controller's list again into the view model and the list view.
 */
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.ViewModels;
using PMM2.WPF.Views.CustomUserForms;
using PMM2.WPF.Views.Popups;
using PMM2.WPF.Views.Recordings.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using Syncfusion.UI.Xaml.Grid;
using System.Windows.Threading;
using System.Runtime;
using PMM2.WPF.Views.CustomControls;

namespace PMM2.WPF.Views.Recordings
{
    /// <summary>
    /// Interaction logic for RecordingConfigPopup.xaml
    /// </summary>
    public partial class RecordingConfigPopup : Window
    {
        public RecordingConfigViewModel ViewModel { get; set; }
        private App _App;

        /// <summary>
        /// Raised only by the browse handler once the file picker returns a selection; the
        /// constructor wires it to copy the chosen file name into the view model.
        /// </summary>
        private event EventHandler<FilePickerItem> SelectDataFileEvent;

        /// <summary>
        /// Set to true only by the Cancel button, so closing through the recording button or the
        /// window frame leaves it false.
        /// </summary>
        public bool Canceled = false;

        public RecordingConfigPopup()
        {
            _App = Application.Current as App;
            this.Owner = _App.MainWindow;
            InitializeComponent();
            ViewModel = new RecordingConfigViewModel(_App);
            this.DataContext = ViewModel;
            SelectDataFileEvent += CustomFormSelectionPopup_SelectDataFileEvent;
            // Both handlers post their UI work through the dispatcher, so the controller may raise
            // these events from a thread other than the UI thread.
            _App.CommonCollections.MeterController.ChangingRecordingList += RefreshTheSchedualList;
            _App.CommonCollections.MeterController.RecordingStateChanged += MeterController_RecordingStateChanged;
            // The controller lives in the application's collections, so without these removals it
            // would keep referencing this closed window and keep calling its handlers.
            this.Closed += (closedSender, closedArgs) =>
            {
                _App.CommonCollections.MeterController.ChangingRecordingList -= RefreshTheSchedualList;
                _App.CommonCollections.MeterController.RecordingStateChanged -= MeterController_RecordingStateChanged;
            };
            HarmonicsDisabledLabel.Content = $"{AppResources.RecordingConfigPopup_MinimumRecordingIntervalForHarmonicsIs_Label} {ViewModel.MaxIntervalForHarmonics}s";
            // Called directly rather than through the dispatcher because the constructor already
            // runs on the UI thread; it shows entries that were scheduled before the window
            // opened.
            RefreshListView();
        }

        private void MeterController_RecordingStateChanged(object sender, bool e)
        {
            // The bool argument is ignored; the button text is read from the view model when the
            // queued action runs.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                RecordingButton.Content = ViewModel.RecordingButtonText;
            }));
        }

        public void StartRecordingAtSetTime(DateTime timeToStart)
        {
            // A time equal to or later than now is accepted; picking 09:00 at 09:05 shows the
            // warning and schedules nothing.
            if (timeToStart >= DateTime.Now)
            {
                AddToTimeEvents(ViewModel.RecordingFileName, ViewModel.CapturePeriodSeconds, ViewModel.MaxTimeSeconds, timeToStart);
            }
            else
            {
                MessageBox.Show(AppResources.RecordingPage_NotInFuture, "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// These entries will be added to the meter controller's record list.
        /// </summary>
        /// <param name="recordingFilePath"></param>
        /// <param name="interval"></param>
        /// <param name="maxTime"></param>
        /// <param name="startTime"></param>
        public void AddToTimeEvents(string recordingFilePath, double interval, double maxTime, DateTime startTime)
        {
            // Uses the app's current harmonics selection at the moment of scheduling; nothing is
            // added to this window's list here, which changes only through RefreshTheSchedualList
            // or RefreshListView.
            _App.CommonCollections.MeterController.AddToScheduledList(_App.CommonCollections.SelectedHarmoicsDataForRecordingUI, recordingFilePath, interval, maxTime, startTime);
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // Each delete button sits inside a list row, so its DataContext is that row's
            // ScheduledEvents item; a different DataContext would make this cast throw.
            ScheduledEvents scheduledEventToRemove = (ScheduledEvents)((Button)sender).DataContext;
            _App.CommonCollections.MeterController.RemoveFromScheduledList(scheduledEventToRemove);
        }

        /// <summary>
        /// Both parameters are ignored; the signature only has to match the controller's
        /// ChangingRecordingList event.
        /// </summary>
        public void RefreshTheSchedualList(object notUsed, bool deleting)
        {
            Action updateUIAction = RefreshListView;
            this.Dispatcher.BeginInvoke(updateUIAction);
        }
        private void RefreshListView()
        {
            ViewModel.ScheduledEventsList = _App.CommonCollections.MeterController.GetScheduledList();
            // Clearing ItemsSource first forces the ListView to rebuild even when GetScheduledList
            // returns the same list instance, since assigning an identical reference would not be
            // treated as a change.
            SchedualedTimesListView.ItemsSource = null;
            SchedualedTimesListView.ItemsSource = ViewModel.ScheduledEventsList;
        }

        private void ButtonBrowseDataFile_Clicked(object sender, RoutedEventArgs e)
        {
            List<FileInfo> fileList = _App.Storage.GetExternalStorageFiles(ConstantsCollection.RecordingsFileFolder);
            // With no files in the recordings folder the click does nothing and no picker is
            // shown.
            if (fileList.Count > 0)
            {
                List<FilePickerItem> buttonCollection = new List<FilePickerItem>();
                foreach (FileInfo file in fileList)
                {
                    // The comparison is exact and case-sensitive, so a file ending in ".CSV" is
                    // left out, and the picker can open empty when no file matches.
                    if (file.Extension == ".csv")
                        buttonCollection.Add(new FilePickerItem(file.Name, file));
                }
                CustomFormPickerViewModel preSetRowFilePickerViewModel = new CustomFormPickerViewModel(AppResources.Recording_SelectDataFile, "...", buttonCollection);
                CustomFormFilePickerPopup customFormFilePicker = new CustomFormFilePickerPopup(preSetRowFilePickerViewModel, 450, 450);
                customFormFilePicker.ShowDialog();
                // SelectedItem stays null when the picker is closed without a choice, leaving the
                // current file name unchanged.
                if (preSetRowFilePickerViewModel.SelectedItem != null)
                {
                    //Handle Events and assign if necessary
                    SelectDataFileEvent?.Invoke(this, preSetRowFilePickerViewModel.SelectedItem);
                }
            }
        }
        private void CustomFormSelectionPopup_SelectDataFileEvent(object sender, FilePickerItem filePickerItem)
        {
            // ItemProperties holds the FileInfo added by the browse handler; only the bare name is
            // kept, not the folder path.
            ViewModel.RecordingFileName = ((FileInfo)filePickerItem.ItemProperties).Name;
        }

        private void RecordingButton_Clicked(object sender, RoutedEventArgs e)
        {
            // Without a file name a message is shown and the window stays open; otherwise the
            // button toggles recording, and in both branches the settings are saved before
            // closing.
            if (!string.IsNullOrEmpty(ViewModel.RecordingFileName))
            {
                if (_App.CommonCollections.MeterController.IsRecording)
                {
                    _App.CommonCollections.MeterController.StopRecording();
                }
                else
                {
                    _App.CommonCollections.MeterController.StartRecording(_App.CommonCollections.SelectedHarmoicsDataForRecordingUI, ViewModel.RecordingFileName, ViewModel.CapturePeriodSeconds, ViewModel.MaxTimeSeconds);
                }
                ViewModel.SaveSettings();
                this.Close();
            }
            else
            {
                DisplayMessageDlg message = new DisplayMessageDlg(_App.MainWindow, AppResources.Recording_MustNameFIle);
                message.ShowDialog();
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            //'this' must be a TextBox
            TextBox textBox = sender as TextBox;

            // Select asynchronously. 
            textBox.Dispatcher.BeginInvoke((Action)(() => textBox.SelectAll()));
        }

        private void MaxTimeUnitsButton_Clicked(object sender, EventArgs e)
        {

            PopupPickerViewModel popupPickerViewModel = new PopupPickerViewModel(AppResources.RecordingConfigPopup_SelectMaxTime_Picker);
            popupPickerViewModel.InitializePicker(EnumHelper.GetEnumDescriptions(typeof(RecordingConfigViewModel.MaxTimeUnitsEnum), false), new List<int>(), new List<Thickness>());
            PopupPickerDlg popupPicker = new PopupPickerDlg(_App.MainWindow, popupPickerViewModel, false);
            popupPicker.ShowDialog();

            // An empty SelectedButtonText means the picker was dismissed; otherwise the chosen
            // description is mapped back to its enum value.
            if (!string.IsNullOrEmpty(popupPickerViewModel.SelectedButtonText))
            {
                ViewModel.MaxTimeUnits = EnumHelper.GetValueFromDescription<RecordingConfigViewModel.MaxTimeUnitsEnum>(popupPickerViewModel.SelectedButtonText);
            }
        }

        private void OnNumericOnlyTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (!string.IsNullOrEmpty(textBox.Text))
            {
                // Prefixing "0" lets partial input parse: "." fails alone but "0." succeeds, so
                // the box becomes "0." with the caret at the end. Input that still fails, such as
                // "-5" giving "0-5" or "1a" giving "01a", is cleared and marked red.
                string tempString = "0" + textBox.Text;
                double dblOutValue;
                if (!Double.TryParse(tempString, out dblOutValue))
                {
                    // Clearing the text re-raises TextChanged, whose empty-text branch sets a
                    // transparent background; the red set next runs after that nested call and is
                    // what remains.
                    textBox.Text = String.Empty;
                    textBox.Background = Brushes.Red;
                }
                else
                {
                    if (!Double.TryParse(textBox.Text, out dblOutValue))
                    {
                        // Changing the text re-raises this handler, which then parses "0." and
                        // only resets the background.
                        textBox.Text = tempString;
                        textBox.CaretIndex = tempString.Length;
                    }
                    textBox.Background = Brushes.Transparent;
                }
            }
            else textBox.Background = Brushes.Transparent;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Canceled = true;
            this.Close();
        }

        private void ShowTimePickerButton_Click(object sender, RoutedEventArgs e)
        {
            TimePicker timePicker = new TimePicker(this);
            // The picker hands the chosen DateTime to StartRecordingAtSetTime, which checks that
            // it is not in the past.
            timePicker.TimePickerTimeSet += StartRecordingAtSetTime;
            timePicker.ShowDialog();
            // The label is made visible after the picker closes whether or not a time was set.
            SchedualedRecordingsLabel.Visibility = Visibility.Visible;
        }

        private void HarmonicsRecEditingButton_Click(object sender, RoutedEventArgs e)
        {
            // Harmonics data can only be edited while no recording is running; otherwise a message
            // is shown.
            if (!_App.CommonCollections.MeterController.IsRecording)
            {
                HarmonicsSettingsWindow harmWindow = new HarmonicsSettingsWindow(this, _App.CommonCollections.SelectedHarmoicsDataForRecordingUI);

                harmWindow.ShowDialog();
                // The settings window edits the shared harmonics object, so after it closes the
                // view model's on/off state is copied from it; a null object leaves the view model
                // unchanged.
                if (_App.CommonCollections.SelectedHarmoicsDataForRecordingUI != null)
                {
                    ViewModel.SetHarmonicsOnOrOff(_App.CommonCollections.SelectedHarmoicsDataForRecordingUI.HarmonicsIsOn);
                }
            }
            else
            {
                DisplayMessageDlg message = new DisplayMessageDlg(_App.MainWindow, AppResources.Recording_NoDataChangeWhileRecording);
                message.ShowDialog();
            }
        }
    }
}
