/*
 * Dialog where the user picks which meter tables are shown, the voltage table type and the chart
 * view. The constructor gathers the ten table toggles into a list and loads their states from the
 * App's CommonCollections. It also binds the chart-off toggle two-way to IsChartHiden. Each toggle
 * change goes through GetToggledTableCount, which keeps at most four tables on and, after loading,
 * at least one. Table visibility and the voltage type are written back only by OK.
 * IsBinaryDisplayed and IsChartHiden are written as soon as the user clicks. SelectedGraph is
 * copied to SelectedView in Window_Closing.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Collections;
using static PMM2.WPF.Collections.CommonCollections;
using PMM2.WPF.LocalizationResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static PMM2.WPF.Classes.MeterTable;
using static PMM2.WPF.Classes.TableViewModel;

namespace PMM2.WPF.Views.Meter
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Primitives = System.Windows.Controls.Primitives;

    /// <summary>
    /// Interaction logic for PanelSelectionPopup.xaml
    /// </summary>
    public partial class PanelSelectionPopup : Window
    {
        public bool TableSelectionChanged { get => _TableSelectionChanged; set => _TableSelectionChanged = value; }

        /// <summary>
        /// Set to true by every UpdateSelectedButton call, including the one made in the
        /// constructor.
        /// </summary>
        public bool GraphSelectionChanged { set; get; }

        public PMM2ViewType SelectedGraph { set; get; }

        /// <summary>
        /// Holds the voltage table type that OK writes back to VoltageTableIsPhase. It only changes
        /// when InitializeSelectionState runs or a phase button is clicked.
        /// </summary>
        private bool _IsPhaseToPhase;
        /// <summary>
        /// List order matters. When a fifth table is switched on, GetToggledTableCount turns off
        /// the checked toggle that comes last in this list.
        /// </summary>
        private readonly List<Primitives.ToggleButton> _PanelCheckboxes;
        private readonly App _App = (App)Application.Current;
        private bool _TableSelectionChanged;

        /// <summary>
        /// True while InitializeSelectionState is loading states. It stops the zero-table fallback
        /// from forcing the Current table on partway through loading.
        /// </summary>
        private bool _IsInitializing;

        public PanelSelectionPopup(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            _TableSelectionChanged = false;
            // Set the list of panel checkboxes.
            _PanelCheckboxes = new List<Primitives.ToggleButton>
            {
                this.SwitchEnableCurrentFreqTable,
                this.SwitchEnableCurrentTable,
                this.SwitchEnableCurrentMinMaxTable,
                this.SwitchEnableVoltageFreqTable,
                this.SwitchEnableVoltageTable,
                this.SwitchEnableVoltageMinMaxTable,
                this.SwitchEnableFrequencyTable,
                this.SwitchEnablePowerTable,
                this.SwitchEnablePowerKvaPfTable,
                this.SwitchEnableTimerTable
            };

            _IsInitializing = true;
            // Set the toggle states based on the currently active table view models.
            InitializeSelectionState();
            // The two-way binding writes IsChartHiden on the shared collections as soon as this
            // toggle changes, without waiting for OK.
            ChartOffButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding()
            {
                Path = new PropertyPath("IsChartHiden"),
                Source = _App.CommonCollections,
                Mode = System.Windows.Data.BindingMode.TwoWay
            });

            // Each with-binary label joins the chart's own label resource and a shared "with
            // binary" resource, separated by a space.
            CombinedChartWithBinary.Content = AppResources.ChartSelectionPopup_CombinedWaveformChart_SfButton + " " + AppResources.ChartSelectionPopup_CombinedWaveformChart_WithBinary;
            PolarChartWithBinary.Content = AppResources.ChartSelectionPopup_PolarChart_SfButton + " " + AppResources.ChartSelectionPopup_CombinedWaveformChart_WithBinary;

            GraphSelectionChanged = false;
            // Starts from the stored view and paints the chart buttons to match it.
            SelectedGraph = _App.CommonCollections.SelectedView;
            UpdateSelectedButton(SelectedGraph);
        }

        private void InitializeSelectionState()
        {
            // This is the first voltage channel with IsExtCTSwitchOn, or null if there is none.
            // Any such channel forces the two power toggles off and disables them.
            var currentReverseSwitch = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems.FirstOrDefault(i => i.IsExtCTSwitchOn);
            foreach (var tableVM in _App.CommonCollections.TableViews)
            {
                // MeterTable view models map to a toggle by MeterType. Any other view model whose
                // Type is Timer maps to the timer toggle. All other view models are ignored.
                if (tableVM is MeterTable meterTableVm)
                {
                    switch (meterTableVm.MeterType)
                    {
                        case MeterTableType.VoltageFreq: SwitchEnableVoltageFreqTable.IsChecked = tableVM.IsVisible; break;
                        case MeterTableType.Voltage: SwitchEnableVoltageTable.IsChecked = tableVM.IsVisible; break;
                        case MeterTableType.VoltageMinMax: SwitchEnableVoltageMinMaxTable.IsChecked = tableVM.IsVisible; break;
                        case MeterTableType.CurrentFreq: SwitchEnableCurrentFreqTable.IsChecked = tableVM.IsVisible; break;
                        case MeterTableType.Current: SwitchEnableCurrentTable.IsChecked = tableVM.IsVisible; break;
                        case MeterTableType.CurrentMinMax: SwitchEnableCurrentMinMaxTable.IsChecked = tableVM.IsVisible; break;
                        case MeterTableType.Frequency: SwitchEnableFrequencyTable.IsChecked = tableVM.IsVisible; break;
                        // With no matching channel, the toggle shows the table's IsVisible and
                        // stays enabled. Otherwise it is unchecked and disabled, whatever
                        // IsVisible says.
                        case MeterTableType.Power: SwitchEnablePowerTable.IsChecked = currentReverseSwitch==null ? tableVM.IsVisible : false; SwitchEnablePowerTable.IsEnabled = currentReverseSwitch == null;break;
                        case MeterTableType.PowerKvaPf: SwitchEnablePowerKvaPfTable.IsChecked = currentReverseSwitch == null ? tableVM.IsVisible : false; SwitchEnablePowerKvaPfTable.IsEnabled = currentReverseSwitch == null; break;
                    }
                }
                else if (tableVM.Type == TableType.Timer)
                {
                    SwitchEnableTimerTable.IsChecked = tableVM.IsVisible;
                }
            }

            // Loads the stored voltage table type into _IsPhaseToPhase. OK then writes it back
            // unchanged unless a phase button was clicked.
            if (_App.CommonCollections.VoltageTableIsPhase)
            {
                SetVoltageTableTypeToPhase(true);
            }
            else
            {
                SetVoltageTableTypeToPhase(false);
            }

            _IsInitializing = false;
        }

        /// <summary>
        /// Sets up the dialog displays based on the provided voltage table type.
        /// </summary>
        private void SetVoltageTableTypeToPhase(bool isPhaseToPhase)
        {
            // Only stores the flag. Nothing is written to the collections until OK.
            _IsPhaseToPhase = isPhaseToPhase;
        }

        /// <summary>
        /// Gets the number of tables that are toggled on. If more than four tables are toggled,
        /// attempt to remove the most recently toggled other table.
        /// </summary>
        private int GetToggledTableCount(Primitives.ToggleButton checkBox)
        {
            // InitializeComponent runs before the constructor assigns the list. A handler that
            // fires before then finds null and returns -1 without counting.
            if (_PanelCheckboxes == null)
            {
                return -1;
            }
            _TableSelectionChanged = true;
            // A toggle counts only when IsChecked is true. Both null and false count as off.
            var toggledTableCount = _PanelCheckboxes.Count(s => s.IsChecked.HasValue && s.IsChecked.Value);
            // At least four other toggles are checked here, so FindLastIndex cannot return -1.
            // Example: Current, Voltage, Frequency and Power are on and the user turns on Timer.
            // The count is 5, Timer is excluded, and Power is the last checked toggle in list
            // order, so Power is turned off.
            if (toggledTableCount > 4)
            {
                var lastIndex = _PanelCheckboxes.FindLastIndex(s => s.IsChecked.HasValue && s.IsChecked.Value && s != checkBox);
                _PanelCheckboxes[lastIndex].IsChecked = false;
            }

            // After loading, switching every table off turns the Current table back on, so the
            // panel is never left empty.
            if (!_IsInitializing && toggledTableCount == 0)
            {
                this.SwitchEnableCurrentTable.IsChecked = true;
            }

            return toggledTableCount;
        }

        private bool IsPanelCheckboxChecked(Primitives.ToggleButton toggleButton, bool defaultBool)
        {
            // A null (indeterminate) toggle state resolves to the caller's default. OK always
            // passes false.
            return toggleButton.IsChecked ?? defaultBool;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Reloads the toggles from the collections after closing. The switches then match the
            // saved visibility, and any toggles not applied by OK are discarded.
            InitializeSelectionState();
        }

        #region VoltageTableTypeButtons

        private void ButtonPhaseToPhase_Clicked(object sender, RoutedEventArgs e)
        {
            // Changing the voltage type also counts as a table selection change. It is stored only
            // in _IsPhaseToPhase until OK.
            _TableSelectionChanged = true;
            SetVoltageTableTypeToPhase(true);
        }

        private void ButtonPhaseToGround_Clicked(object sender, RoutedEventArgs e)
        {
            _TableSelectionChanged = true;
            SetVoltageTableTypeToPhase(false);
        }

        #endregion

        #region OK Button

        /// <summary>
        /// Handles the event triggered when OK button is clicked. Saves the current user selection and closes the dialog.
        /// </summary>
        private void ButtonOK_Clicked(object sender, RoutedEventArgs e)
        {
            // Each toggle's state is pushed to its table. The timer table goes through
            // UpdateTableVisibility because it is not a MeterTable.
            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.Voltage, IsPanelCheckboxChecked(this.SwitchEnableVoltageTable, false));
            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.VoltageFreq, IsPanelCheckboxChecked(this.SwitchEnableVoltageFreqTable, false));
            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.VoltageMinMax, IsPanelCheckboxChecked(this.SwitchEnableVoltageMinMaxTable, false));

            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.CurrentFreq, IsPanelCheckboxChecked(this.SwitchEnableCurrentFreqTable, false));
            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.Current, IsPanelCheckboxChecked(this.SwitchEnableCurrentTable, false));
            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.CurrentMinMax, IsPanelCheckboxChecked(this.SwitchEnableCurrentMinMaxTable, false));

            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.Frequency, IsPanelCheckboxChecked(this.SwitchEnableFrequencyTable, false));

            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.Power, IsPanelCheckboxChecked(this.SwitchEnablePowerTable, false));
            _App.CommonCollections.UpdateMeterTableVisibility(MeterTableType.PowerKvaPf, IsPanelCheckboxChecked(this.SwitchEnablePowerKvaPfTable, false));

            _App.CommonCollections.UpdateTableVisibility(TableType.Timer, IsPanelCheckboxChecked(this.SwitchEnableTimerTable, false));

            //Change the Voltage Table Type
            _App.CommonCollections.VoltageTableIsPhase = _IsPhaseToPhase;
            // Brings the toggles back in line with what was just saved before the window closes.
            InitializeSelectionState();
            Close();
        }

        #endregion

        #region Panel CheckBox Events

        private void SwitchEnableCurrentFreqTable_Changed(object sender, RoutedEventArgs e)
        {
            // Every panel toggle handler passes its own button, so GetToggledTableCount knows
            // which toggle to spare when it enforces the four-table limit.
            GetToggledTableCount(this.SwitchEnableCurrentFreqTable);
        }

        private void SwitchEnableCurrentTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnableCurrentTable);
        }

        private void SwitchEnableCurrentMinMaxTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnableCurrentMinMaxTable);
        }

        private void SwitchEnableVoltageFreqTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnableVoltageFreqTable);
        }

        private void SwitchEnableVoltageTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnableVoltageTable);
        }

        private void SwitchEnableVoltageMinMaxTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnableVoltageMinMaxTable);
        }

        private void SwitchEnableFrequencyTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnableFrequencyTable);
        }

        private void SwitchEnablePowerTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnablePowerTable);
        }

        private void SwitchEnablePowerKvaPfTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnablePowerKvaPfTable);
        }

        private void SwitchEnableTimerTable_Changed(object sender, RoutedEventArgs e)
        {
            GetToggledTableCount(this.SwitchEnableTimerTable);
        }

        private void CombinedChart_Clicked(object sender, EventArgs e)
        {
            // The with-binary click handlers call this with a null sender, which sets
            // IsBinaryDisplayed true. A direct click passes the button, which sets it false.
            // Either way, the shared flag changes at once, not on OK.
            _App.CommonCollections.IsBinaryDisplayed = sender == null;
            UpdateSelectedButton(PMM2ViewType.CombinedWaveform);
        }
        private void SplitCharts_Clicked(object sender, EventArgs e)
        {
            // Split and harmonics clicks leave IsBinaryDisplayed unchanged.
            UpdateSelectedButton(PMM2ViewType.SplitWaveform);
        }

        private void PolarChart_Clicked(object sender, EventArgs e)
        {
            _App.CommonCollections.IsBinaryDisplayed = sender == null;
            UpdateSelectedButton(PMM2ViewType.Polar);
        }

        private void HarmonicsView_Clicked(object sender, EventArgs e)
        {
            UpdateSelectedButton(PMM2ViewType.Harmonics);
        }

        /// <summary>
        /// Records the choice and repaints all six chart buttons. While charts are hidden, every
        /// button is disabled, greyed out and given a GhostWhite background. Otherwise exactly one
        /// button is highlighted. Example: with chartType Polar and IsBinaryDisplayed true,
        /// PolarChartWithBinary gets the active background, and plain PolarChart and the other
        /// buttons get the default.
        /// </summary>
        private void UpdateSelectedButton(PMM2ViewType chartType)
        {
            GraphSelectionChanged = true;
            SelectedGraph = chartType;
            CombinedChart.IsEnabled = !_App.CommonCollections.IsChartHiden;
            PolarChart.IsEnabled = !_App.CommonCollections.IsChartHiden;
            CombinedChartWithBinary.IsEnabled = !_App.CommonCollections.IsChartHiden;
            PolarChartWithBinary.IsEnabled = !_App.CommonCollections.IsChartHiden;
            SplitCharts.IsEnabled = !_App.CommonCollections.IsChartHiden;
            HarmonicsView.IsEnabled = !_App.CommonCollections.IsChartHiden;
            CombinedChart.Foreground = _App.CommonCollections.IsChartHiden ? Brushes.DarkGray : Brushes.Black;
            PolarChart.Foreground = _App.CommonCollections.IsChartHiden ? Brushes.DarkGray : Brushes.Black;
            CombinedChartWithBinary.Foreground = _App.CommonCollections.IsChartHiden ? Brushes.DarkGray : Brushes.Black;
            PolarChartWithBinary.Foreground = _App.CommonCollections.IsChartHiden ? Brushes.DarkGray : Brushes.Black;
            SplitCharts.Foreground = _App.CommonCollections.IsChartHiden ? Brushes.DarkGray : Brushes.Black;
            HarmonicsView.Foreground = _App.CommonCollections.IsChartHiden ? Brushes.DarkGray : Brushes.Black;
            if (!_App.CommonCollections.IsChartHiden)
            {
                // With binary displayed, the combined and polar highlight moves to the with-binary
                // buttons and the plain versions stay default. Without it, the reverse applies.
                if (_App.CommonCollections.IsBinaryDisplayed)
                {
                    CombinedChart.Background = ConstantsCollection.DefaultButtonBackground;
                    PolarChart.Background = ConstantsCollection.DefaultButtonBackground;
                    CombinedChartWithBinary.Background = chartType == PMM2ViewType.CombinedWaveform ? ConstantsCollection.ActiveButtonBackground : ConstantsCollection.DefaultButtonBackground;
                    PolarChartWithBinary.Background = chartType == PMM2ViewType.Polar ? ConstantsCollection.ActiveButtonBackground : ConstantsCollection.DefaultButtonBackground;
                }
                else
                {
                    CombinedChart.Background = chartType == PMM2ViewType.CombinedWaveform ? ConstantsCollection.ActiveButtonBackground : ConstantsCollection.DefaultButtonBackground;
                    PolarChart.Background = chartType == PMM2ViewType.Polar ? ConstantsCollection.ActiveButtonBackground : ConstantsCollection.DefaultButtonBackground;
                    CombinedChartWithBinary.Background = ConstantsCollection.DefaultButtonBackground;
                    PolarChartWithBinary.Background = ConstantsCollection.DefaultButtonBackground;
                }
                SplitCharts.Background = chartType == PMM2ViewType.SplitWaveform ? ConstantsCollection.ActiveButtonBackground : ConstantsCollection.DefaultButtonBackground;
                HarmonicsView.Background = chartType == PMM2ViewType.Harmonics ? ConstantsCollection.ActiveButtonBackground : ConstantsCollection.DefaultButtonBackground;

            } else {            
                CombinedChart.Background = Brushes.GhostWhite;
                PolarChart.Background = Brushes.GhostWhite;
                CombinedChartWithBinary.Background = Brushes.GhostWhite;
                PolarChartWithBinary.Background = Brushes.GhostWhite;
                SplitCharts.Background = Brushes.GhostWhite;
                HarmonicsView.Background = Brushes.GhostWhite;
               }
        }
        #endregion Charts Events

        private void CombinedChartWithBinary_Click(object sender, RoutedEventArgs e)
        {
            // Passing null as the sender is what makes CombinedChart_Clicked set IsBinaryDisplayed
            // to true.
            CombinedChart_Clicked(null, null);
        }

        private void PolarChartWithBinary_Click(object sender, RoutedEventArgs e)
        {
            PolarChart_Clicked(null, null);
        }

        private void ChartOffButton_Changed(object sender, RoutedEventArgs e)
        {
            // Repaints for the current choice so the buttons' enabled state and colours follow the
            // chart-off toggle.
            UpdateSelectedButton(SelectedGraph);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Copies the chart choice to the shared SelectedView. This does not depend on OK
            // having been pressed.
            _App.CommonCollections.SelectedView = SelectedGraph;
        }
    }
}
