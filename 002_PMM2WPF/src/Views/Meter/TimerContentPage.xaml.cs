using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.Controllers;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.ViewModels;
using PMM2.WPF.Views.Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using static PMM2.WPF.Classes.Settings.TimerConfigSettings;
using static System.Linq.Enumerable;

namespace PMM2.WPF.Views.Meter
{
    public partial class TimerContentPage : UserControl
    {
        private App _App = (App)Application.Current;

        public TimerContentPage()
        {
            InitializeComponent();

            // Set the data context
            this.DataContext = _App.CommonCollections.ConfigSettings.TimerConfig;
        }

        public void InitializeTimerPage()
        {
            // Phase labels are refreshed before the page is shown so channel text follows the
            // current phase naming.
            _App.CommonCollections.ConfigSettings.TimerConfig.UpdatePhaseLabelsForTimer();
            SetTimerUnitButtonText();
        }

        public void SetTimerUnitButtonText()
        {
            ButtonTimerUnit.Content = _App.CommonCollections.ConfigSettings.TimerConfig.Unit.GetDescription();
        }

        //this method opens popup for picking condition with passed timer and info of start/stop condition; 
        //sets the timer's condition and updates condition in module
        private void SelectConditionForTimer(int timerNum, StartStop startStop)
        {
            PopupPickerViewModel pickerViewModel = new PopupPickerViewModel(AppResources.TimerContentPage_SelectCondition);

            List<string> timerConditionStrings = EnumHelper.GetEnumDescriptions(typeof(TimerConfigSettings.TimerCondition));
            // Removed by its description text, so this only works while the enum description reads
            // exactly "Software".
            timerConditionStrings.Remove("Software"); //can not have software in condition pick list
            pickerViewModel.InitializePicker(timerConditionStrings, new List<int>(), new List<Thickness>());

            PopupPickerDlg popup = new PopupPickerDlg(_App.MainWindow, pickerViewModel);
            popup.Closing += (object sender, System.ComponentModel.CancelEventArgs e) =>
            {
                //no change if no selection,return or cancel button
                if (string.IsNullOrEmpty(pickerViewModel.SelectedButtonText)) { return; }

                //mark as update to send config
                _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].MarkAsUpdated();

                switch (startStop)
                {
                    case StartStop.Start:
                        // The condition is stored before TimerConditionChanged runs, so that call
                        // sees the new value.
                        _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].StartConditionBinding = pickerViewModel.SelectedButtonText;
                        _App.CommonCollections.ConfigSettings.TimerConfig.TimerConditionChanged(timerNum, StartStop.Start);
                        break;
                    case StartStop.Stop:
                        _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].StopConditionBinding = pickerViewModel.SelectedButtonText;
                        _App.CommonCollections.ConfigSettings.TimerConfig.TimerConditionChanged(timerNum, StartStop.Stop);
                        break;
                }
            };

            popup.ShowDialog();
        }

        //this method opens popup for picking channel with passed timer and info of start/stop channel; 
        //sets the channel picked and updates module
        private void SelectChannelForTimer(int timerNum, StartStop startStop)
        {
            PopupPickerViewModel pickerViewModel = new PopupPickerViewModel(AppResources.TimerContentPage_SelectChannel);

            //get channels from module and check to see if it is a phase ref or binary input
            if (_App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].IsTimerSourceBinary(startStop)) //in this case it should be BI
            {
                pickerViewModel.InitializePicker(_App.CommonCollections.ConfigSettings.BinaryInputs.Select(bi => bi.BinaryInputName).ToList(), new List<int>(), new List<Thickness>());
            }
            else //otherwise phase
            {
                pickerViewModel.InitializePicker("ReferenceDisplay", _App.CommonCollections.ConfigSettings.PhaseReferences, new List<int>(), new List<Thickness>());
            }

            PopupPickerDlg popup = new PopupPickerDlg(_App.MainWindow, pickerViewModel);
            popup.Closing += (object sender, System.ComponentModel.CancelEventArgs e) =>
            {
                //no change if no selection,return or cancel button
                if (string.IsNullOrEmpty(pickerViewModel.SelectedButtonText)) { return; }

                //mark as update to send config
                _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].MarkAsUpdated();

                switch (startStop)
                {
                    case StartStop.Start:
                        _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].StartChannelBinding = pickerViewModel.SelectedButtonText;
                        break;
                    case StartStop.Stop:
                        _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].StopChannelBinding = pickerViewModel.SelectedButtonText;
                        break;
                }
            };

            popup.ShowDialog();
        }

        //this method opens popup for picking timer mode with passed timer; 
        //sets the timer mode
        private void SelectModeForTimer(int timerNum)
        {
            PopupPickerViewModel pickerViewModel = new PopupPickerViewModel(AppResources.TimerContentPage_SelectMode);

            pickerViewModel.InitializePicker(EnumHelper.GetEnumDescriptions(typeof(TimerConfigSettings.TimerMode)), new List<int>(), new List<Thickness>());

            PopupPickerDlg popup = new PopupPickerDlg(_App.MainWindow, pickerViewModel);
            popup.Closing += (object sender, System.ComponentModel.CancelEventArgs e) =>
            {
                //no change if no selection,return or cancel button
                if (string.IsNullOrEmpty(pickerViewModel.SelectedButtonText)) { return; }

                //mark as update to send config
                _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].MarkAsUpdated();

                _App.CommonCollections.ConfigSettings.TimerConfig.Timers[timerNum - 1].ModeBinding = pickerViewModel.SelectedButtonText;
                // Stored before TimerModeChanged runs, so the other controls that depend on the
                // mode read the new value.
                _App.CommonCollections.ConfigSettings.TimerConfig.TimerModeChanged(timerNum); //mode change affects other UI thus call with the function
            };

            popup.ShowDialog();
        }

        //event when user takes focus off name text; updates timer name in memory
        private void TextBoxTimerName_Unfocused(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;

            if (textBox != null)
            {
                Timer inHandTimer = textBox.DataContext as Timer;
                if (inHandTimer != null)
                {
                    // Writes through the shared Timers list by number rather than through the
                    // bound instance, then marks that timer so the next config send includes it.
                    _App.CommonCollections.ConfigSettings.TimerConfig.Timers[inHandTimer.TimerNum - 1].TimerName = textBox.Text;
                    _App.CommonCollections.ConfigSettings.TimerConfig.Timers[inHandTimer.TimerNum - 1].MarkAsUpdated();
                }
            }
        }

        //event when user changes checkbox for a timer when it is checked or unchecked
        private void ToggleEnabled_CheckedChange(object sender, RoutedEventArgs e)
        {
            Timer inHandTimer = ((CheckBox)sender).DataContext as Classes.Timer;

            if (inHandTimer != null)
            {
                // The checkbox's binding has already stored the enabled state; this marks the
                // timer for sending.
                _App.CommonCollections.ConfigSettings.TimerConfig.Timers[inHandTimer.TimerNum - 1].MarkAsUpdated();
            }
        }

        //event when user selects condition button to pick for start, opens picker popup
        private void ButtonSelectStartCondition_Clicked(object sender, RoutedEventArgs e)
        {
            Timer inHandTimer = ((Button)sender).DataContext as Classes.Timer;
            if (inHandTimer != null)
            {
                SelectConditionForTimer(inHandTimer.TimerNum, StartStop.Start);
            }
        }

        //event when user selects channel button to pick for start, opens picker popup
        private void ButtonSelectStartChannel_Clicked(object sender, RoutedEventArgs e)
        {
            Timer inHandTimer = ((Button)sender).DataContext as Classes.Timer;
            if (inHandTimer != null)
            {
                SelectChannelForTimer(inHandTimer.TimerNum, StartStop.Start);
            }
        }

        //event when user selects condition button to pick for stopt, opens picker popup
        private void ButtonSelectStopCondition_Clicked(object sender, RoutedEventArgs e)
        {
            Timer inHandTimer = ((Button)sender).DataContext as Classes.Timer;
            if (inHandTimer != null)
            {
                SelectConditionForTimer(inHandTimer.TimerNum, StartStop.Stop);
            }
        }

        //event when user selects channel button to pick for stop, opens picker popup
        private void ButtonSelectStopChannel_Clicked(object sender, RoutedEventArgs e)
        {
            Timer inHandTimer = ((Button)sender).DataContext as Classes.Timer;
            if (inHandTimer != null)
            {
                SelectChannelForTimer(inHandTimer.TimerNum, StartStop.Stop);
            }
        }

        //event when user selects mode button, opens picker popup
        private void ButtonSelectMode_Clicked(object sender, RoutedEventArgs e)
        {
            Timer inHandTimer = ((Button)sender).DataContext as Classes.Timer;
            if (inHandTimer != null)
            {
                SelectModeForTimer(inHandTimer.TimerNum);
            }
        }

        //opens a popup dialog when button labeled Timer Unit is pressed
        private void ButtonTimerUnit_Clicked(object sender, RoutedEventArgs e)
        {
            PopupPickerViewModel pickerViewModel = new PopupPickerViewModel(AppResources.TimerContentPage_SelectUnits);

            pickerViewModel.InitializePicker(EnumHelper.GetEnumDescriptions(typeof(TimerConfigSettings.TimerUnit)), new List<int>(), new List<Thickness>());

            PopupPickerDlg popup = new PopupPickerDlg(_App.MainWindow, pickerViewModel);

            popup.Closing += (object sender2, System.ComponentModel.CancelEventArgs e2) =>
            {
                //no change if no selection,return or cancel button
                if (string.IsNullOrEmpty(pickerViewModel.SelectedButtonText)) { return; }

                // The unit is shared by all timers, so no single timer is marked as updated. The
                // button text is refreshed from the stored value, not from the picked text.
                _App.CommonCollections.ConfigSettings.TimerConfig.Unit = EnumHelper.GetValueFromDescription<TimerConfigSettings.TimerUnit>(pickerViewModel.SelectedButtonText);

                SetTimerUnitButtonText();
            };

            popup.ShowDialog();

        }

        //event when back button pressed / returns to meter page
        private void BackButton_Clicked(object sender, RoutedEventArgs e)
        {
            // The timer config is sent to the device before leaving the page, whether or not
            // anything changed.
            _App.CommonCollections.MeterController.UpdateConfigs(MeterReadingService.PmmConfigurationType.Timer);

            _App.MainWindow.ChangePage(CommonCollections.PMM2PageView.Meter);

            // Runs after the page switch so the meter page shows header rows that match the timer
            // settings just sent.
            _App.MainWindow.MeterPageView.SetTimerHeadersVisibility();
        }

        //event when the window / control changes size, updated styling to scale text and item container
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (TimerConfigControl.Items.Count == 0) { return; }

            Style itemContainerStyle = new Style();
            // Each row gets an equal share of the grid height less 10 px of spacing, e.g. 400 px
            // over 8 timers gives 40 px per row. The style is rebuilt on every resize, so the rows
            // follow the window size.
            itemContainerStyle.Setters.Add(new Setter(Button.HeightProperty, Math.Max(0, (TimerConfigGrid.ActualHeight / TimerConfigControl.Items.Count) - 10)));

            TimerConfigControl.ItemContainerStyle = itemContainerStyle;
        }

        private void AnalogTriggerSettingButton_Click(object sender, RoutedEventArgs e)
        {
            ChannelTriggerLevels channelTriggerLevels = new ChannelTriggerLevels();
            // ShowDialog blocks until the dialog closes, so the channel config is sent only after
            // editing ends, whatever the dialog result.
            channelTriggerLevels.ShowDialog();
            _App.CommonCollections.MeterController.UpdateConfigs(MeterReadingService.PmmConfigurationType.Channel);
        }
    }
}
