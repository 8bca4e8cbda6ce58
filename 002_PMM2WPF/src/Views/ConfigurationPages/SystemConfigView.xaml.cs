/*
 * Settings page that shows the meter's system configuration and edits it in place. The constructor
 * binds the page to the shared config settings, the logger and the common collections, then copies
 * the current values into the picker buttons' captions. The profile buttons open pickers or
 * prompts, and each dialog's Closing handler changes the active profile or the profile dictionary
 * and saves it to settings. The other pickers write the chosen value into ConfigSettings and then
 * call its matching update method. Screen timeout and brightness are sent to BrightnessController
 * when a box loses focus, and the recording limits are checked and saved on every keystroke.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Profiles;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;
using PMM2.WPF.Properties;
using PMM2.WPF.ViewModels;
using PMM2.WPF.Views.Popups;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using PMM2.WPF.Views.LangueSettings;

namespace PMM2.WPF.Views.ConfigurationPages
{
    /// <summary>
    /// Interaction logic for SystemConfigView.xaml
    /// </summary>
    public partial class SystemConfigView : UserControl
    {
        /// <summary>
        /// The running application, cast once. Every handler reads and writes state through its
        /// CommonCollections, its Nlogger or its hardware flag.
        /// </summary>
        protected readonly App _App = ((App)System.Windows.Application.Current);
        protected readonly List<ToggleButton> _VoltageCharButtons;

        /// <summary>
        /// Raised by the system info button with that button's own sender and args. The page does
        /// nothing else on that click and leaves the response to subscribers.
        /// </summary>
        public event System.EventHandler OnSystemInfoClicked;

        public SystemConfigView()
        {
            // InitializeComponent must run first so the named controls exist. Bindings come before
            // InitializeViewToConfigValues so the brightness and timeout boxes already hold their
            // bound values when that method parses their text.
            InitializeComponent();
            InitializeBindings();
            InitializeViewToConfigValues();

            MaxFilesTextBox.Text = Settings.Default.RecordingMaxNumberOfFiles.ToString("N0");
            // The stored size is in bytes and the box shows megabytes. For example, 250,000,000
            // displays as 250, and integer division drops any remainder below a whole megabyte.
            MaxFileSizeTextBox.Text = (Settings.Default.RecordingMaxFileSize / 1000000).ToString("N0");

            // The screen-off and brightness boxes can be edited only on Dalleno hardware. On other
            // hardware they still show their bound values.
            EntryIdleTimeThreshold.IsEnabled = _App.ThisIsDallenoHardware;
            EntryIdleTimeThresholdPluggedIn.IsEnabled = _App.ThisIsDallenoHardware;
            BrightnessValueTextBox.IsEnabled = _App.ThisIsDallenoHardware;
        }

        private void InitializeBindings()
        {
            DataContext = _App.CommonCollections.ConfigSettings; // have to have this in order for the 2 way bind to work

            // Bindings with no Source resolve against the DataContext set above, so each path
            // names a MeterConfigSettings property.
            BrightnessValueTextBox.SetBinding(Syncfusion.Windows.Shared.DoubleTextBox.ValueProperty, new Binding { Path = new PropertyPath(nameof(MeterConfigSettings.ApplicationBrightness)), Mode = BindingMode.TwoWay });
            EntryIdleTimeThreshold.SetBinding(Syncfusion.Windows.Shared.DoubleTextBox.ValueProperty, new Binding { Path = new PropertyPath(nameof(MeterConfigSettings.ScreenTimeOutBattery)), Mode = BindingMode.TwoWay });
            EntryIdleTimeThresholdPluggedIn.SetBinding(Syncfusion.Windows.Shared.DoubleTextBox.ValueProperty, new Binding { Path = new PropertyPath(nameof(MeterConfigSettings.ScreenTimeOutPluggedIn)), Mode = BindingMode.TwoWay });

            // An explicit Source overrides the DataContext, so toggling writes straight to the
            // logger's IsEnabled.
            ToggleEnableLogging.SetBinding(ToggleButton.IsCheckedProperty, new Binding { Source = _App.Nlogger, Path = new PropertyPath(nameof(Logger.IsEnabled)), Mode = BindingMode.TwoWay });

            // This string-path overload takes its source from the DataContext. WPF's TextBox.Text
            // binds two-way by default and updates the source when focus leaves the box.
            EntryChannel4Label.SetBinding(TextBox.TextProperty, nameof(_App.CommonCollections.ConfigSettings.Channel4Label));
            PretriggerSamplesTextBox.SetBinding(Syncfusion.Windows.Shared.DoubleTextBox.ValueProperty, new Binding(nameof(MeterConfigSettings.PretriggerSamples)) { Mode = BindingMode.TwoWay });

            // Bound to a property of CommonCollections itself, not to the ConfigSettings
            // DataContext.
            JohnTextbox.SetBinding(TextBox.TextProperty, new Binding { Path = new PropertyPath(nameof(_App.CommonCollections.JohnText)), Source = _App.CommonCollections, Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Button captions are not bound, so this method copies each one from current settings. It
        /// runs from the constructor and again after a profile switch, and it also re-applies
        /// brightness and screen timeout to the hardware.
        /// </summary>
        public void InitializeViewToConfigValues()
        {
            ButtonConfigProfile.Content = _App.CommonCollections.ActiveProfileName;
            ButtonPhaseLabel.Content = _App.CommonCollections.ConfigSettings.SelectedPhaseLabel.GetDescription();
            ButtonHarmonicsFrequency.Content = _App.CommonCollections.ConfigSettings.BaseFrequency.FrequencyDisp;
            WaveformSampleRate.Content = _App.CommonCollections.ConfigSettings.GetDescriptionString(_App.CommonCollections.ConfigSettings.WaveformSampleRate);
            ButtonSelectLanguange.Content = LangueSettings.LangueSettings.SelectedLanguageDiscription;
            SetVoltageChar();
            CheckAnDoIfNeedBrightnessUpdate();
            CheckAnDoIfNeededScreenOffTime();
        }

        /// <summary>
        /// Each toggle is set from the stored value and not from the click, so exactly one stays
        /// checked when the value is V or U.
        /// </summary>
        private void SetVoltageChar()
        {
            ButtonVoltageCharV.IsChecked = _App.CommonCollections.ConfigSettings.VoltageCharLabel == MeterConfigSettings.VoltageChar.V;
            ButtonVoltageCharU.IsChecked = _App.CommonCollections.ConfigSettings.VoltageCharLabel == MeterConfigSettings.VoltageChar.U;
        }

        private void ButtonConfigProfile_Clicked(object sender, RoutedEventArgs e)
        {
            var vm = new PopupPickerViewModel(AppResources.SystemConfigView_SelectProfile_Picker);
            // The picker offers every profile name in the dictionary, including the factory
            // default.
            vm.InitializePicker(_App.CommonCollections.ConfigProfilesByName.Keys.ToList(), new List<int>(), new List<Thickness>());

            var dlg = new PopupPickerDlg(_App.MainWindow, vm, true);
            // The work runs in the dialog's Closing handler, so it finishes before ShowDialog
            // returns.
            dlg.Closing += (sender2, e2) =>
            {
                if (!dlg.Canceled)
                {
                    if (!String.IsNullOrEmpty(vm.SelectedButtonText))
                    {
                        // A picked text that does not name a profile is ignored and nothing
                        // changes.
                        if (_App.CommonCollections.ConfigProfilesByName.ContainsKey(vm.SelectedButtonText))
                        {
                            var goodSelection = !dlg.Canceled;

                            // Choosing the factory default asks for confirmation first. Yes resets
                            // the default forms through CheckForDefaultUserForms with reset set,
                            // while No cancels the switch and leaves the active profile as it was.
                            if (vm.SelectedButtonText.Equals(AppResources.Config_FactoryDefaultProfileName))
                            {
                                var ynd = new YesNoDlg(_App.MainWindow, AppResources.SystemConfigView_DoYouWantToReset, AppResources.SystemConfigView_Yes, AppResources.SystemConfigView_NoAnExit);

                                ynd.ShowDialog();

                                if (ynd.IsYes)
                                {
                                    _App.CommonCollections.CheckForDefaultUserForms(reset: true);
                                }
                                else
                                {
                                    goodSelection = false;
                                }
                            }

                            if (goodSelection)
                            {
                                // After the active profile is replaced, every caption is read
                                // again from ConfigSettings.
                                _App.CommonCollections.ActiveProfile = _App.CommonCollections.ConfigProfilesByName[vm.SelectedButtonText];
                                ButtonConfigProfile.Content = vm.SelectedButtonText;

                                InitializeViewToConfigValues();
                            }
                        }
                    }
                }
            };
            dlg.ShowDialog();
        }

        private void ButtonSaveProfile_Clicked(object sender, RoutedEventArgs e)
        {
            // The profile snapshots the current settings and table display layout at click time,
            // with an empty name that is filled in once the prompt closes.
            var configProfile = new ConfigProfile(String.Empty, _App.CommonCollections.ConfigSettings, _App.CommonCollections.SaveTableDisplayConfig());
            var inputDlg = new InputStringDlg(_App.MainWindow, AppResources.CreateProfileDlg_ProfileName_Label);

            inputDlg.Closing += (sender2, e2) =>
            {
                if (inputDlg.DialogResult == true)
                {
                    // An empty entry falls back to a numbered name. With 3 profiles in
                    // ConfigProfileList, the new one is named with the localized profile label
                    // followed by 4.
                    configProfile.ProfileName = !String.IsNullOrEmpty(inputDlg.InputString) ? inputDlg.InputString : $"{AppResources.SystemConfigView_ProfileName} {(_App.CommonCollections.ConfigProfileList.Count + 1)}";

                    // A duplicate name is refused with a message box, and nothing is added,
                    // activated or saved.
                    if (_App.CommonCollections.ConfigProfilesByName.ContainsKey(configProfile.ProfileName))
                    {
                        MessageBox.Show(AppResources.SystemConfigView_CanNotUseNameAlreadyUsed);
                    }
                    else
                    {
                        // The new profile is added, made active and captioned, and the whole
                        // profile set is then written to settings.
                        _App.CommonCollections.ConfigProfilesByName.Add(configProfile.ProfileName, configProfile);
                        _App.CommonCollections.ActiveProfile = configProfile;
                        ButtonConfigProfile.Content = configProfile.ProfileName;

                        _App.CommonCollections.SaveConfigProfilesToSettings();

                        var dlg = new DisplayMessageDlg(_App.MainWindow, String.Format(AppResources.SystemConfigView_ProfileCreated_MessageBox, configProfile.ProfileName));

                        dlg.ShowDialog();
                    }
                }
            };
            inputDlg.ShowDialog();
        }

        private void ButtonUpdateProfile_Clicked(object sender, RoutedEventArgs e)
        {
            // Both an active profile and a matching dictionary entry are required; without them
            // the user is asked to pick a profile.
            if (_App.CommonCollections.ActiveProfile != null
                && _App.CommonCollections.ConfigProfilesByName.ContainsKey(_App.CommonCollections.ActiveProfileName))
            {
                // The factory default profile cannot be overwritten, and attempting it shows a
                // message instead.
                if (!_App.CommonCollections.ActiveProfileName.Equals(ConstantsCollection.FactoryDefaultProfileName))
                {
                    var ynd = new YesNoDlg(_App.MainWindow, AppResources.UpdateProfileDlg_AreYouSureYouWishToUpdateTheCurrentProfile_Label, AppResources.Standard_Yes, AppResources.Standard_No);

                    ynd.Closing += (sender2, e2) =>
                    {
                        if (ynd.IsYes)
                        {
                            // The stored profile is overwritten in place with the current settings
                            // and table layout, and the full profile set is then persisted.
                            _App.CommonCollections.ConfigProfilesByName[_App.CommonCollections.ActiveProfileName].UpdateProfileWithConfigSettings(_App.CommonCollections.ConfigSettings, _App.CommonCollections.SaveTableDisplayConfig());
                            _App.CommonCollections.SaveConfigProfilesToSettings();

                            var dlg = new DisplayMessageDlg(_App.MainWindow, String.Format(AppResources.SystemConfigView_ProfileUpdated_MessageBox, _App.CommonCollections.ActiveProfileName));

                            dlg.ShowDialog();
                        }
                    };
                    ynd.ShowDialog();
                }
                else
                {
                    var dlg = new DisplayMessageDlg(_App.MainWindow, AppResources.SystemConfigView_CantUpdateDefaultProfile_MessageBox);

                    dlg.ShowDialog();
                }
            }
            else
            {
                var dlg = new DisplayMessageDlg(_App.MainWindow, AppResources.SystemConfigView_PickProfile_MessageBox);

                dlg.ShowDialog();
            }
        }

        private void ButtonDeleteProfile_Clicked(object sender, RoutedEventArgs e)
        {
            // The factory default is left out of the choices so it cannot be deleted here. When it
            // is the only profile, the list is empty and the message branch runs instead.
            var profileList = _App.CommonCollections.ConfigProfilesByName.Keys.Where(k => !k.Equals(ConstantsCollection.FactoryDefaultProfileName)).ToList();

            if (profileList.Count > 0)
            {
                var vm = new PopupPickerViewModel(AppResources.DeleteProfileDlg_SelectAProfileToDelete_Label);

                vm.InitializePicker(profileList, new List<int>(), new List<Thickness>());

                var dlg = new PopupPickerDlg(_App.MainWindow, vm, false);

                dlg.Closing += (sender2, e2) =>
                {
                    if (!String.IsNullOrEmpty(vm.SelectedButtonText))
                    {
                        if (_App.CommonCollections.ConfigProfilesByName.ContainsKey(vm.SelectedButtonText))
                        {
                            // The entry is removed and the profile set saved before the active
                            // profile is checked.
                            _App.CommonCollections.ConfigProfilesByName.Remove(vm.SelectedButtonText);
                            _App.CommonCollections.SaveConfigProfilesToSettings();

                            // If the deleted profile was active, the page falls back to the
                            // factory default entry and updates the caption.
                            if (_App.CommonCollections.ActiveProfileName.Equals(vm.SelectedButtonText))
                            {
                                _App.CommonCollections.ActiveProfile = _App.CommonCollections.ConfigProfilesByName[ConstantsCollection.FactoryDefaultProfileName];
                                ButtonConfigProfile.Content = _App.CommonCollections.ActiveProfileName;
                            }

                            var messageDlg = new DisplayMessageDlg(_App.MainWindow, String.Format(AppResources.SystemConfigView_ProfileDeleted_MessageBox, vm.SelectedButtonText));
                            messageDlg.ShowDialog();
                        }
                    }
                };
                dlg.ShowDialog();
            }
            else
            {
                var dlg = new DisplayMessageDlg(_App.MainWindow, AppResources.SystemConfigView_PickValidProfile_MessageBox);
                dlg.ShowDialog();
            }
        }


        private void ToggleEnableLogging_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void ButtonPhaseLabel_Clicked(object sender, RoutedEventArgs e)
        {
            var vm = new PopupPickerViewModel(AppResources.SystemConfigView_SelectPhaseLabel_Picker);
            // The choices are enum descriptions, and the picked text is mapped back to the enum
            // through GetValueFromDescription.
            vm.InitializePicker(EnumHelper.GetEnumDescriptions(typeof(MeterConfigSettings.PhaseLabel), false), new List<int>(), new List<Thickness>());

            var dlg = new PopupPickerDlg(_App.MainWindow, vm);
            dlg.Closing += (sender2, e2) =>
            {
                if (!String.IsNullOrEmpty(vm.SelectedButtonText))
                {
                    var newPhaseLabel = vm.SelectedButtonText.GetValueFromDescription<MeterConfigSettings.PhaseLabel>();

                    _App.CommonCollections.ConfigSettings.SelectedPhaseLabel = newPhaseLabel;
                    ButtonPhaseLabel.Content = vm.SelectedButtonText;

                    // This runs after SelectedPhaseLabel is assigned, so the labels are derived
                    // from the new value.
                    _App.CommonCollections.ConfigSettings.UpdatePhaseLabels();
                }
            };
            dlg.ShowDialog();
        }

        private void EntryChannel4Label_LostKeyboardFocus(object sender, RoutedEventArgs e)
        {
            // The channel 4 label is cut to its first character. For example, "N1" becomes "N".
            if (EntryChannel4Label.Text.Length > 1)
            {
                EntryChannel4Label.Text = EntryChannel4Label.Text[0].ToString();
            }

            if (EntryChannel4Label.Text != null)
            {
                _App.CommonCollections.ConfigSettings.Channel4Label = EntryChannel4Label.Text;
                // The derived fourth-phase labels are rebuilt from the new label.
                _App.CommonCollections.ConfigSettings.Update4thPhaseLabels();
            }
        }

        private void ButtonVoltageCharV_Clicked(object sender, RoutedEventArgs e)
        {
            // The value is stored, the toggles are refreshed, and the change is then propagated
            // through UpdateVoltageChar.
            _App.CommonCollections.ConfigSettings.VoltageCharLabel = MeterConfigSettings.VoltageChar.V;
            SetVoltageChar();
            _App.CommonCollections.ConfigSettings.UpdateVoltageChar(MeterConfigSettings.VoltageChar.V);
        }

        private void ButtonVoltageCharU_Clicked(object sender, RoutedEventArgs e)
        {
            // Same order as the V handler: store, refresh the toggles, then propagate.
            _App.CommonCollections.ConfigSettings.VoltageCharLabel = MeterConfigSettings.VoltageChar.U;
            SetVoltageChar();
            _App.CommonCollections.ConfigSettings.UpdateVoltageChar(MeterConfigSettings.VoltageChar.U);
        }

        private void ButtonClearLogs_Clicked(object sender, RoutedEventArgs e)
        {
            LogHelper.ClearAllLogs();
        }

        private void ButtonSelectLanguange_Clicked(object sender, RoutedEventArgs e)
        {
            // The window opens modally with the current language selection.
            var LanugangeWindow = new LanguageSettingsWindow(LangueSettings.LangueSettings.SelectedLanguage);

            LanugangeWindow.ShowDialog();
        }

        private void ButtonSelectDateTime_Clicked(object sender, RoutedEventArgs e)
        {
            ButtonSelectLanguange_Clicked(sender, e);
        }

        private void ButtonSystemInfo_Clicked(object sender, RoutedEventArgs e)
        {
            OnSystemInfoClicked?.Invoke(sender, e);
        }

        private void EntryIdleTimeThreshold_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // A write happens only when the box holds a number; a cleared box leaves
            // IdleTimeThreshold unchanged.
            if (EntryIdleTimeThreshold.Value.HasValue)
            {
                _App.CommonCollections.ConfigSettings.IdleTimeThreshold = EntryIdleTimeThreshold.Value.GetValueOrDefault();
            }
        }

        private void ButtonHarmonicsFrequency_Clicked(object sender, RoutedEventArgs e)
        {
            var vm = new PopupPickerViewModel(AppResources.SystemConfigView_SelectFrequency_Picker);
            // The picker shows the FrequencyDisp text of each entry in Frequencies.
            vm.InitializePicker(nameof(FrequencySetting.FrequencyDisp), _App.CommonCollections.ConfigSettings.Frequencies, new List<int>(), new List<Thickness>());

            var dlg = new PopupPickerDlg(_App.MainWindow, vm);
            dlg.Closing += (sender2, e2) =>
            {
                if (!String.IsNullOrEmpty(vm.SelectedButtonText))
                {
                    // The choice is matched by display text. A result of -1 (no match) leaves
                    // BaseFrequency and the caption unchanged.
                    var freqIndex = _App.CommonCollections.ConfigSettings.Frequencies.FindIndex(f => f.FrequencyDisp.Equals(vm.SelectedButtonText));

                    if (freqIndex >= 0)
                    {
                        _App.CommonCollections.ConfigSettings.BaseFrequency = _App.CommonCollections.ConfigSettings.Frequencies[freqIndex];
                        ButtonHarmonicsFrequency.Content = vm.SelectedButtonText;
                    }
                }
            };
            dlg.ShowDialog();
        }

        private void WaveformSampleRate_Clicked(object sender, RoutedEventArgs e)
        {
            var vm = new PopupPickerViewModel(AppResources.SystemConfigView_SelectSampleRate_Picker);
            // The choices come from the sample-rate descriptions, and the picked text is turned
            // back into an enum through GetSampleRateEnumFromDescription.
            vm.InitializePicker(_App.CommonCollections.ConfigSettings.GetListEnumsSampleRate(), new List<int>(), new List<Thickness>());

            var dlg = new PopupPickerDlg(_App.MainWindow, vm);
            dlg.Closing += (sender2, e2) =>
            {
                if (!String.IsNullOrEmpty(vm.SelectedButtonText))
                {
                    var waveFormSampleRate = _App.CommonCollections.ConfigSettings.GetSampleRateEnumFromDescription(vm.SelectedButtonText);

                    _App.CommonCollections.ConfigSettings.WaveformSampleRate = waveFormSampleRate;
                    WaveformSampleRate.Content = vm.SelectedButtonText;

                    // This is called after WaveformSampleRate is assigned, so the update sees the
                    // new rate.
                    _App.CommonCollections.ConfigSettings.UpdateSampleRate();

                }
            };
            dlg.ShowDialog();
        }

        private void ButtonCopyLogs_Click(object sender, RoutedEventArgs e)
        {
            // The copy-logs window opens modally and blocks this page until it closes.
            var dlg = new CopyLogsWindow();
            dlg.ShowDialog();

        }

        /// <summary>
        /// This applies only on Dalleno hardware and only when both timeout boxes hold whole
        /// numbers. Text with a fractional part does not parse, and then nothing is applied.
        /// </summary>
        private void CheckAnDoIfNeededScreenOffTime()
        {
            if (_App.ThisIsDallenoHardware
                && int.TryParse(EntryIdleTimeThreshold.Text, out var screenOffTimeOnBattery)
                && int.TryParse(EntryIdleTimeThresholdPluggedIn.Text, out var screenOffTimeOnPluggedIn)
            )
            {
                // When the brightness text is not an integer, the controller's current
                // ApplicationBrightness is used, so a bad brightness entry does not stop the
                // timeout update.
                int brightnessValue = int.TryParse(BrightnessValueTextBox.Text, out var desiredBrightness) ? desiredBrightness : BrightnessController.ApplicationBrightness;
                // Both timeouts are sent together with the controller's current PluggedIn state
                // and the brightness.
                BrightnessController.SetScreenTimeout(screenOffTimeOnBattery,
                    screenOffTimeOnPluggedIn,
                    BrightnessController.PluggedIn,
                    brightnessValue);
            }
        }

        private void CheckAnDoIfNeedBrightnessUpdate()
        {
            // This sends brightness only on Dalleno hardware and only for integer text. Otherwise
            // the screen is left as it is.
            if (_App.ThisIsDallenoHardware && int.TryParse(BrightnessValueTextBox.Text, out var desiredBrightness))
            {
                // The parsed value is sent as-is, with no range check on this side.
                BrightnessController.SetBrightness(desiredBrightness);
            }
        }

        private void ScreenOffTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Re-sends both timeouts and the brightness each time focus leaves a timeout box.
            CheckAnDoIfNeededScreenOffTime();

        }

        private void BrightnessValueTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Re-applies brightness each time focus leaves the brightness box.
            CheckAnDoIfNeedBrightnessUpdate();
        }

        /// <summary>
        /// An entry of 250 is stored as 250 * 1,000,000 = 250,000,000 bytes and saved immediately.
        /// A red background marks text that is not a whole number of at least 1, or one too large
        /// to store in bytes. The stored value then keeps its last valid entry.
        /// </summary>
        private void MaxFileSize_TextChanged(object sender, TextChangedEventArgs e)
        {
            const Int32 mb = 1000000;

            // The upper bound Int32.MaxValue / mb is 2147, which keeps maxSize * mb inside Int32:
            // 2147 gives 2,147,000,000, while 2148 would overflow.
            if (Int32.TryParse(MaxFileSizeTextBox.Text, out Int32 maxSize) && maxSize >= 1 && maxSize <= Int32.MaxValue / mb)
            {
                MaxFileSizeTextBox.Background = System.Windows.Media.Brushes.White;
                Settings.Default.RecordingMaxFileSize = maxSize * mb;
                // Saves on every valid keystroke. Typing 250 saves three times, at 2, 25 and 250.
                _App.CommonCollections.SaveSettingsAndProfiles();
            }
            else
            {
                MaxFileSizeTextBox.Background = System.Windows.Media.Brushes.Red;
            }
        }
        private void MaxFiles_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any whole number of at least 1 is accepted; there is no upper limit.
            if (Int32.TryParse(MaxFilesTextBox.Text, out Int32 maxFiles) && maxFiles >= 1)
            {
                MaxFilesTextBox.Background = System.Windows.Media.Brushes.White;
                Settings.Default.RecordingMaxNumberOfFiles = maxFiles;
                // As with file size, every valid keystroke saves the settings and profiles at
                // once.
                _App.CommonCollections.SaveSettingsAndProfiles();
            }
            else
            {
                MaxFilesTextBox.Background = System.Windows.Media.Brushes.Red;
            }
        }
    }
}
