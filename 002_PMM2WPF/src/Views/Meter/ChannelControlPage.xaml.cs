/*
 * Edits the meter's per-channel configuration through a WPF user control bound to the shared
 * ChannelConfig object in the application's common collections. Picker popups for mode, range,
 * trigger type, min/max period and reference channel are filled from enum descriptions or settings
 * lists. When a popup closes, the chosen text is written into ChannelConfig or into one row of
 * ChannelTableItems, but only if something was picked. The "set all" buttons copy one property
 * across channels through SetAllProperty, and the min/max panel is hidden while the meter
 * controller reports recording. The back button pushes the channel settings to the meter,
 * refreshes the meter page and navigates back to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Controllers;
using PMM2.WPF.Views.Popups;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.ViewModels;
using PMM2.WPF.Collections;
using Syncfusion.UI.Xaml.Grid;
using PMM2.WPF.Classes;

namespace PMM2.WPF.Views.Meter
{
    /// <summary>
    /// Interaction logic for ChannelControlPage.xaml
    /// </summary>
    public partial class ChannelControlPage : UserControl
    {
        #region Private Variables

        /// <summary>
        /// Cached application instance; every handler reaches the shared settings and the meter
        /// controller through it.
        /// </summary>
        private readonly App _App = (App)Application.Current;

        #endregion

        #region Constructors

        public ChannelControlPage()
        {
            InitializeComponent();
            // Binding to the shared ChannelConfig means the XAML bindings and the handlers below
            // read and write the same object, so a change made in code shows up in the grid.
            DataContext = _App.CommonCollections.ConfigSettings.ChannelConfig;
            IntergrationLabel.Content = AppResources.ChannelControlPage_Cycle;
            DcIntergrationLabel.Content = AppResources.ChannelControlPage_DC;

            // The constructor runs on the UI thread, so the current recording state can be applied
            // directly; later changes arrive through the event subscribed next.
            SetMinMaxVisibility_UIOnly(_App.CommonCollections.MeterController.IsRecording);
            _App.CommonCollections.MeterController.RecordingStateChanged += SetMinMaxVisibilty;
        }

        //Method to initialize the configuration
        public void InitializeConfigValues()
        {
            // Phase labels are refreshed first, then the selection is reset to current channels on
            // every call, and the toggle buttons are synced to match.
            _App.CommonCollections.ConfigSettings.ChannelConfig.UpdatePhaseLabelsForChannels();

            _App.CommonCollections.ConfigSettings.ChannelConfig.SelectedType = MeterConfigSettings.ChannelType.Current;
            SetChannelTypeToggleButtions();
        }

        #endregion
        #region New Min Max Controls
        private void SetMinMaxVisibilty(object sender, bool recording)
        {
            // The visibility change is queued on the application dispatcher with BeginInvoke, so
            // the controls are only touched from the UI thread whatever thread raised
            // RecordingStateChanged; WPF throws if another thread touches them.
            _App.Dispatcher.BeginInvoke(new Action(() => SetMinMaxVisibility_UIOnly(recording)));
        }
        private void SetMinMaxVisibility_UIOnly(bool recording)
        {
            BusyRecordingLabel.Visibility = recording ? Visibility.Visible : Visibility.Collapsed;
            // Hidden rather than Collapsed keeps the panel's layout space, so the page does not
            // reflow while the busy label is shown.
            MinMaxPanel.Visibility = recording ? Visibility.Hidden : Visibility.Visible;
        }
        private void SetChannelTypeToggleButtions()
        {
            // Both toggles are derived from SelectedType, so at most one of them is checked after
            // each call.
            ButtonVoltageChannels.IsChecked = _App.CommonCollections.ConfigSettings.ChannelConfig.SelectedType == MeterConfigSettings.ChannelType.Voltage;
            ButtonCurrentChannels.IsChecked = _App.CommonCollections.ConfigSettings.ChannelConfig.SelectedType == MeterConfigSettings.ChannelType.Current;
        }
        private void ChannelBackButton_Clicked(object sender, RoutedEventArgs e)
        {
            // Order matters: the channel configuration is sent to the meter first, then the meter
            // page's enabled channels and the external-CT row header colors are refreshed, and
            // only then does the view switch to the meter page.
            _App.CommonCollections.MeterController.UpdateConfigs(MeterReadingService.PmmConfigurationType.Channel);
            _App.MainWindow.MeterPageView.UpdateEnabledChannels();
            _App.CommonCollections.ChangeRowHeadColorInCaseOfExCT();
            _App.MainWindow.ChangePage(PMM2.WPF.Collections.CommonCollections.PMM2PageView.Meter);
        }
        #endregion
        #region MinMaxPeriod
        private void ButtonMinMaxPeriod_Clicked(object sender, RoutedEventArgs e)
        {
            PopupPickerViewModel picker = new PopupPickerViewModel(AppResources.ChannelControlPage_SelectMinMaxPeriod);
            // Enum descriptions become the button labels; the empty font-size and spacing lists
            // pass no per-button styling.
            picker.InitializePicker(EnumHelper.GetEnumDescriptions(typeof(ChannelConfigSettings.MinMaxPeriodType), false), new List<int> { }, new List<Thickness> { });
            PopupPickerDlg vpopupPickerDlg = new PopupPickerDlg(_App.MainWindow, picker, false);
            // Dismissing the dialog without a choice leaves SelectedButtonText empty, so the
            // current setting is kept; ShowDialog blocks until the dialog closes.
            vpopupPickerDlg.Closing += (sender2, e2) => { if (!string.IsNullOrEmpty(picker.SelectedButtonText)) _App.CommonCollections.ConfigSettings.ChannelConfig.MinMaxDisplay = picker.SelectedButtonText; };
            vpopupPickerDlg.ShowDialog();
        }
        #endregion
        #region Channel Reference
        private void ButtonChannelReference_Clicked(object sender, RoutedEventArgs e)
        {
            PopupPickerViewModel picker = new PopupPickerViewModel(AppResources.ChannelControlPage_SelectChannel);
            // Buttons are built from the PhaseReferences list, and each button's text comes from
            // the property named "ReferenceDisplay".
            picker.InitializePicker<PhaseReference>("ReferenceDisplay", _App.CommonCollections.ConfigSettings.PhaseReferences, new List<int> { }, new List<Thickness> { });
            PopupPickerDlg vpopupPickerDlg = new PopupPickerDlg(_App.MainWindow, picker, false);
            vpopupPickerDlg.Closing += (sender2, e2) => { if (!string.IsNullOrEmpty(picker.SelectedButtonText)) _App.CommonCollections.ConfigSettings.ChannelConfig.ReferenceChannelBinding = picker.SelectedButtonText; };
            vpopupPickerDlg.ShowDialog();
        }
        #endregion
        #region CurrentVoltage
        private void ButtonCurrentChannels_Clicked(object sender, RoutedEventArgs e)
        {
            // Both channel-type handlers set the same header text, change SelectedType and then
            // resync the toggle buttons.
            LabelExtCTHeader.Content = AppResources.ChannelConfigView_ExternalCt_Label;
            _App.CommonCollections.ConfigSettings.ChannelConfig.SelectedType = MeterConfigSettings.ChannelType.Current;
            SetChannelTypeToggleButtions();
        }
        private void ButtonVoltageChannels_Clicked(object sender, RoutedEventArgs e)
        {
            LabelExtCTHeader.Content = AppResources.ChannelConfigView_ExternalCt_Label;
            _App.CommonCollections.ConfigSettings.ChannelConfig.SelectedType = MeterConfigSettings.ChannelType.Voltage;
            SetChannelTypeToggleButtions();
        }
        #endregion

        #region Channel config Buttons events

        private void ButtonChannelMode_Clicked(object sender, RoutedEventArgs e)
        {
            // The clicked button's DataContext is the row's ChannelConfigItem; the as-cast gives
            // null for any other context, and the click is then ignored.
            ChannelConfigItem channelItem = ((Button)sender).DataContext as ChannelConfigItem;

            if (channelItem != null)
            {
                PopupPickerViewModel picker = new PopupPickerViewModel(AppResources.ChannelControlPage_SelectMode);
                picker.InitializePicker(EnumHelper.GetEnumDescriptions(typeof(ChannelConfigSettings.ChannelMode), false), new List<int> { }, new List<Thickness> { });
                PopupPickerDlg vpopupPickerDlg = new PopupPickerDlg(_App.MainWindow, picker, false);
                // The result is written to ChannelTableItems at the row's ChannelItemNdx, so that
                // index must match the row's position in the table.
                vpopupPickerDlg.Closing += (sender2, e2) => { if (!string.IsNullOrEmpty(picker.SelectedButtonText)) _App.CommonCollections.ConfigSettings.ChannelConfig.ChannelTableItems[channelItem.ChannelItemNdx].ModeBinding = picker.SelectedButtonText; };
                vpopupPickerDlg.ShowDialog();
            }
        }
        private void ButtonChannelRange_Clicked(object sender, RoutedEventArgs e)
        {
            ChannelConfigItem channelItem = ((Button)sender).DataContext as ChannelConfigItem;
            if (channelItem != null)
            {
                PopupPickerViewModel picker = new PopupPickerViewModel(AppResources.ChannelControlPage_SelectRange);

                // Voltage channels get every voltage range. For current, indices 0 to 2 get ranges
                // marked AllChannels or NotChannel4, and index 3 and above get AllChannels or
                // Channel4. For example, the fourth current channel (index 3) is offered the
                // Channel4 ranges.
                if (_App.CommonCollections.ConfigSettings.ChannelConfig.SelectedType == MeterConfigSettings.ChannelType.Voltage)
                    picker.InitializePicker<ChannelRangeSetting>("RangeName", _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelRanges, new List<int> { }, new List<Thickness> { });
                else if (channelItem.ChannelItemNdx < 3)
                    picker.InitializePicker<ChannelRangeSetting>("RangeName", _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelRanges.Where(r => r.RangeOnChannel == ChannelConfigSettings.RangeOnChannel.AllChannels || r.RangeOnChannel == ChannelConfigSettings.RangeOnChannel.NotChannel4).ToList(), new List<int> { }, new List<Thickness> { });
                else
                    picker.InitializePicker<ChannelRangeSetting>("RangeName", _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelRanges.Where(r => r.RangeOnChannel == ChannelConfigSettings.RangeOnChannel.AllChannels || r.RangeOnChannel == ChannelConfigSettings.RangeOnChannel.Channel4).ToList(), new List<int> { }, new List<Thickness> { });

                PopupPickerDlg vpopupPickerDlg = new PopupPickerDlg(_App.MainWindow, picker, false);
                vpopupPickerDlg.Closing += (sender2, e2) => { if (!string.IsNullOrEmpty(picker.SelectedButtonText)) _App.CommonCollections.ConfigSettings.ChannelConfig.ChannelTableItems[channelItem.ChannelItemNdx].RangeBinding = picker.SelectedButtonText; };
                vpopupPickerDlg.ShowDialog();
            }
        }
        private void ButtonTriggerType_Clicked(object sender, RoutedEventArgs e)
        {
            ChannelConfigItem channelItem = ((Button)sender).DataContext as ChannelConfigItem;
            if (channelItem != null)
            {
                PopupPickerViewModel picker = new PopupPickerViewModel(AppResources.ChannelControlPage_SelectTrigger);
                // The font-size and spacing lists line up by position: the first entry uses the
                // text constants and the second and third use the symbol constants.
                picker.InitializePicker(EnumHelper.GetEnumDescriptions(typeof(ChannelConfigSettings.TriggerType), false)
                                                            , new List<int> { ConstantsCollection.ChannelConfigTriggerTypeButtonTextFontSize, ConstantsCollection.ChannelConfigTriggerTypeButtonSymbolFontSize, ConstantsCollection.ChannelConfigTriggerTypeButtonSymbolFontSize,}
                                                            , new List<Thickness> { ConstantsCollection.ChannelConfigTriggerTypeButtonTextSpacing, ConstantsCollection.ChannelConfigTriggerTypeButtonSymbolSpacing, ConstantsCollection.ChannelConfigTriggerTypeButtonSymbolSpacing });
                PopupPickerDlg vpopupPickerDlg = new PopupPickerDlg(_App.MainWindow, picker, false);
                vpopupPickerDlg.Closing += (sender2, e2) => { if (!string.IsNullOrEmpty(picker.SelectedButtonText)) _App.CommonCollections.ConfigSettings.ChannelConfig.ChannelTableItems[channelItem.ChannelItemNdx].TriggerTypeBinding = picker.SelectedButtonText; };
                vpopupPickerDlg.ShowDialog();
            }
        }

        #endregion

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Style rowGridStyle = new Style();
            // Row height is the border height split over the items plus one header row, minus 40,
            // and never below zero. For example, with a 500 px border and 4 channels: 500 / 5 =
            // 100, minus 40 gives 60 px rows.
            rowGridStyle.Setters.Add(new Setter(HeightProperty, Math.Max(0, (Border1.ActualHeight / (ChannelConfigControl.Items.Count + 1)) - 40))); // +1 for Column Header (+40)
            // A fresh style replaces the item container style on every resize, so rows are resized
            // whenever the page size changes.
            ChannelConfigControl.ItemContainerStyle = rowGridStyle;
        }


        #region SetAll buttons
        private void ButtonSetAllEnabled_Clicked(object sender, RoutedEventArgs e)
        {
            // SetAllProperty takes the property name as a string, so renaming that property on the
            // channel item is not caught at compile time.
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("IsEnabled");
        }

        private void ButtonSetAllMode_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("ModeBinding");
        }
        private void ButtonSetAllIntCycles_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("IntegrationCyclesBinding");
        }
        private void ButtonSetAllIntSeconds_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("IntegrationSecondsBinding");
        }
        private void ButtonSetAllRange_Clicked(object sender, RoutedEventArgs e)
        {
            // When showing current channels and the first row's selected range is marked
            // NotChannel4, the count drops by one so that range is not copied to the last channel.
            // For example, 4 rows gives 3. Row 0 is read, so the table must not be empty.
            int noOfChannel = _App.CommonCollections.ConfigSettings.ChannelConfig.ChannelTableItems[0].SelectedRange.RangeOnChannel == ChannelConfigSettings.RangeOnChannel.NotChannel4 && _App.CommonCollections.ConfigSettings.ChannelConfig.SelectedType == MeterConfigSettings.ChannelType.Current ? _App.CommonCollections.ConfigSettings.ChannelConfig.ChannelTableItems.Count - 1 : _App.CommonCollections.ConfigSettings.ChannelConfig.ChannelTableItems.Count;
            // The count is passed along so SetAllProperty can limit how many channels take the
            // range.
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("RangeBinding", noOfChannel);
        }
        private void ButtonSetAllTriggerEnabled_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("TriggerTypeBinding");
        }
        private void ButtonSetAllTriggerLevel_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("TriggerLevelBinding");
        }
        private void ButtonSetAllLowPass_Clicked(object sender, RoutedEventArgs e)
        {
            // Every set-all handler follows the same pattern, differing only in the property name
            // passed.
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("IsLowPassEnabled");
        }
        private void ButtonSetAllExtCTEnabled_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("IsExtCTSwitchOn");
        }
        private void ButtonSetAllExtCTScale_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.ChannelConfig.SetAllProperty("ExternalCTScaleBinding");
        }

        #endregion

    }
}
