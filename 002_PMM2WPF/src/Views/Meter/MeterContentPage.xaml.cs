/*
 * Drives the main live-meter screen: it connects the chart views and table view models to the
 * meter controller's data event, lays out the visible meter tables on a two-row grid, switches
 * between combined waveform, split waveform, polar and harmonics graphs, and handles the toolbar
 * buttons. Each MeterDataUpdated event goes to every updatable chart view and, through
 * UpdateMeterTables, to every table view model. Layout state lives in the shared CommonCollections
 * (selected view, chart hidden, binary displayed, table visibility). AdjustGraphDisplay should run
 * before AdjustTableDisplaysGrid, because the graph choice changes whether the binary input table
 * is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.Views.Harmonics;
using PMM2.WPF.Views.Help;
using PMM2.WPF.Views.Meter.ViewModel;
using PMM2.WPF.Views.Popups;
using PMM2.WPF.Views.Recordings;
using PMM2.WPF.Views.Snapshots;

namespace PMM2.WPF.Views.Meter
{
    /// <summary>
    /// Interaction logic for MeterContentPage.xaml
    /// </summary>
    public partial class MeterContentPage : UserControl
    {
        /// <summary>
        /// Shared application object; collections, settings and the meter controller are all
        /// reached through its CommonCollections. The page requires Application.Current to be an
        /// App, since the as-cast gives null otherwise.
        /// </summary>
        private readonly App _App = Application.Current as App;
        /// <summary>
        /// Counts consecutive connection-button clicks that each came within one second of the
        /// previous one. A third such click opens the connection popup with the simulator option
        /// shown and resets the count.
        /// </summary>
        private int _ConnectionButtonClickChainCount = 0;
        /// <summary>
        /// Time of the last connection-button click. MinValue makes the very first click fall
        /// outside the one-second window.
        /// </summary>
        private DateTime _ConnectionButtonLastClicked = DateTime.MinValue;
        /// <summary>
        /// True while a chart is expanded to full screen; both full-screen events flip it through
        /// SetFullScreenChartMode.
        /// </summary>
        private bool _IsFullScreenMode = false;

        /// <summary>
        /// InitializeComponent must run first because InitializeTablesAndViews uses the named XAML
        /// controls. The two state-change subscriptions keep the record and freeze button images in
        /// step with the controller.
        /// </summary>
        public MeterContentPage()
        {
            InitializeComponent();
            InitializeTablesAndViews();
            _App.CommonCollections.MeterController.RecordingStateChanged += MeterController_RecordingStateChanged;
            _App.CommonCollections.MeterController.TriggerStateChanged += MeterController_TriggerStateChanged;
        }

        /// <summary>
        /// Dims the connection button image when the simulator is in use. The mask #44FFFFFF has an
        /// alpha of 0x44 (about 27% opacity), while #FFFFFFFF leaves the image fully opaque.
        /// </summary>
        public void SimVisibleInButton(bool isSimulator)
        {
            if (isSimulator)
            {
                ConnectionImage.OpacityMask = (Brush)new BrushConverter().ConvertFrom("#44FFFFFF");
            }
            else
            {
                ConnectionImage.OpacityMask = (Brush)new BrushConverter().ConvertFrom("#FFFFFFFF");
            }
        }

        /// <summary>
        /// Refreshes the whole page after a profile or configuration change, and does nothing when
        /// there is no active profile. Graphs are rebuilt first, then UpdateEnabledChannels re-lays
        /// the table grid. Each meter-type table then gets the configured channel 4 label before
        /// the config-screen labels, view styles and timer headers are refreshed. The cast assumes
        /// every view of type Meter is a MeterTable.
        /// </summary>
        public void UpdateMeterPageControls()
        {
            if (_App.CommonCollections.ActiveProfile != null)
            {
                AdjustGraphDisplay();
                UpdateEnabledChannels();
                foreach (var meterTable in _App.CommonCollections.GetTableViewsByType(TableViewModel.TableType.Meter))
                {
                    ((MeterTable)meterTable).Channel4PhaseLabel = _App.CommonCollections.ConfigSettings.Channel4Label;
                }

                _App.CommonCollections.ConfigSettings.UpdateAllLabelsConfigScreens();
                _App.CommonCollections.UpdateViewStyles();
                SetTimerHeadersVisibility();
            }
        }

        /// <summary>
        /// Builds the list of chart views that receive raw meter data, clearing it first so only
        /// this page's views are in it, then binds each table control to its view model.
        /// InitializeMeterTables has to run before the GetMeterTableByType lookups. TimerTable
        /// takes the first Timer view model; First throws if there is none.
        /// </summary>
        private void InitializeTablesAndViews()
        {
            _App.CommonCollections.UpdatableViews.Clear();
            _App.CommonCollections.UpdatableViews.Add(PolarChartView);
            _App.CommonCollections.UpdatableViews.Add(CombinedWaveformChartView);
            _App.CommonCollections.UpdatableViews.Add(SplitWaveformChartView);
            _App.CommonCollections.UpdatableViews.Add(HarmonicsView);
            _App.CommonCollections.UpdatableViews.AddRange(HarmonicsView.GetUpdatableChildren());
            _App.CommonCollections.UpdatableViews.Add(BinaryInputTable);
            _App.CommonCollections.InitializeMeterTables();
            CurrentFreqTable.AssignTable(_App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.CurrentFreq));
            CurrentTable.AssignTable(_App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.Current));
            CurrentMinMaxTable.AssignTable(
                _App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.CurrentMinMax));
            VoltageFreqTable.AssignTable(_App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.VoltageFreq));
            VoltageTable.AssignTable(_App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.Voltage));
            VoltageMinMaxTable.AssignTable(
                _App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.VoltageMinMax));
            FrequencyTable.AssignTable(_App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.Frequency));
            PowerTable.AssignTable(_App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.Power));
            PowerKvaPfTable.AssignTable(_App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.PowerKvaPf));
            TimerTable.AssignTable(
                _App.CommonCollections.GetTableViewsByType(TableViewModel.TableType.Timer).First());
            AdjustGraphDisplay();
            // One handler per view is attached to MeterDataUpdated. The foreach variable is fresh
            // on each iteration, so each lambda updates its own view. Views added to
            // UpdatableViews after this point get no handler.
            foreach (var view in _App.CommonCollections.UpdatableViews)
            {
                _App.CommonCollections.MeterController.MeterDataUpdated += (updateSender, meterData) =>
                    {
                       view.UpdateData(meterData);
                    };
            }
            // A separate handler pushes the same data into the table view models and the page view
            // model.
            _App.CommonCollections.MeterController.MeterDataUpdated += (updateSender, meterData) =>
            {
                UpdateMeterTables(meterData);
            };
            // Both chart views share one toggle, so a full-screen click on either one flips the
            // mode for the whole page.
            CombinedWaveformChartView.FullScreenClicked += (sender, e) => SetFullScreenChartMode(!_IsFullScreenMode);
            PolarChartView.FullScreenClicked += (sender, e) => SetFullScreenChartMode(!_IsFullScreenMode);
        }

        /// <summary>
        /// Hands the new reading to every table view model and then to the page view model. Any
        /// exception is logged and not rethrown, so a failing update does not stop later updates.
        /// </summary>
        private async void UpdateMeterTables(MeterData meterData)
        {
            try
            {
                // Have each model update itself
                foreach (var viewModel in _App.CommonCollections.TableViews)
                {
                    viewModel.ActiveMeterData = meterData;
                }
                MeterContentVM.Data = meterData;
            }
            catch (Exception ex)
            {
                LogHelper.LogError("UpdateMeterTables: Failed updating meter tables.", ex);
            }
        }

        /// <summary>
        /// Column 0 of MeterTablesAndGraphsGrid holds the tables and column 1 the graphs. Entering
        /// full screen collapses the table column to zero width. For every view except
        /// SplitWaveform it also collapses row 2 of MeterGraphsSubGrid; split waveform keeps that
        /// row.
        /// </summary>
        private void SetFullScreenChartMode(bool isFullScreenMode)
        {
            _IsFullScreenMode = isFullScreenMode;
            if (_IsFullScreenMode)
            {
                switch (_App.CommonCollections.SelectedView)
                {
                    case CommonCollections.PMM2ViewType.Polar:
                    case CommonCollections.PMM2ViewType.CombinedWaveform:
                    // Any view not listed takes the same path as Polar and CombinedWaveform.
                    default:
                        MeterTablesAndGraphsGrid.ColumnDefinitions[0].Width = new GridLength(0.0);
                        MeterGraphsSubGrid.RowDefinitions[2].Height = new GridLength(0.0);
                        break;
                    case CommonCollections.PMM2ViewType.SplitWaveform:
                        MeterTablesAndGraphsGrid.ColumnDefinitions[0].Width = new GridLength(0.0);
                        break;
                }

                CombinedWaveformChartView.SetFullScreenMode(true);
            }
            else
            {
                // Leaving full screen rebuilds the layout from IsChartHiden. With charts hidden,
                // the tables take the whole width (100* against 0). Otherwise tables and graphs
                // share it 65* to 35*, which is 65% and 35%, and row 2 returns to 2*.
                if (_App.CommonCollections.IsChartHiden)
                {
                    MeterGraphsSubGrid.Visibility = Visibility.Hidden;
                    MeterTablesAndGraphsGrid.ColumnDefinitions[0].Width = new GridLength(100, GridUnitType.Star);
                    MeterTablesAndGraphsGrid.ColumnDefinitions[1].Width = new GridLength(0);
                }
                else
                {
                    MeterGraphsSubGrid.Visibility = Visibility.Visible;
                    MeterTablesAndGraphsGrid.ColumnDefinitions[0].Width = new GridLength(65, GridUnitType.Star);
                    MeterTablesAndGraphsGrid.ColumnDefinitions[1].Width = new GridLength(35, GridUnitType.Star);
                    MeterGraphsSubGrid.RowDefinitions[2].Height = new GridLength(2.0, GridUnitType.Star);
                    CombinedWaveformChartView.SetFullScreenMode(false);
                }
            }
        }

        /// <summary>
        /// Shows the chart chosen in SelectedView and hides the others. It leaves full screen
        /// first, so every selection starts from the normal split. When charts are hidden the view
        /// switch is skipped, but the sample rate is still updated at the end.
        /// </summary>
        public void AdjustGraphDisplay()
        {
            SetFullScreenChartMode(false);
            if (!_App.CommonCollections.IsChartHiden)
            {
                switch (_App.CommonCollections.SelectedView)
                {
                    default:
                    case CommonCollections.PMM2ViewType.CombinedWaveform:
                        CombinedWaveformChartView.SetChartType(
                            MeterWaveformChartView.WaveformChartType.VoltageAndCurrent,
                            MeterWaveformChartView.BinaryInputPlotType.All);
                        CombinedWaveformChartView.Visibility = Visibility.Visible;
                        SplitWaveformChartView.Visibility = Visibility.Hidden;
                        PolarChartView.Visibility = Visibility.Hidden;
                        MeterTablesAndGraphsGrid.Visibility = Visibility.Visible;
                        HarmonicsView.Visibility = Visibility.Hidden;
                    
                        // When binary inputs are shown, the binary input table is made visible and
                        // the chart spans two rows, leaving the last row free; otherwise the chart
                        // takes all three rows.
                        if (_App.CommonCollections.IsBinaryDisplayed)
                        {
                            _App.CommonCollections.UpdateTableVisibility(TableViewModel.TableType.BinaryInput, true);
                            Grid.SetRowSpan(CombinedWaveformChartView, 2);
                        }
                        else
                        {
                            _App.CommonCollections.UpdateTableVisibility(TableViewModel.TableType.BinaryInput, false);
                            Grid.SetRowSpan(CombinedWaveformChartView, 3);
                        }

                        break;
                    // Split view resets the combined chart to one row and shows current with
                    // BinaryInputPlotType BI1 there. It shows voltage with BI2 in the second
                    // chart, and the binary input table stays hidden.
                    case CommonCollections.PMM2ViewType.SplitWaveform:
                        Grid.SetRowSpan(CombinedWaveformChartView, 1);
                        CombinedWaveformChartView.SetChartType(
                            MeterWaveformChartView.WaveformChartType.Current,
                            MeterWaveformChartView.BinaryInputPlotType.BI1);
                        CombinedWaveformChartView.Visibility = Visibility.Visible;
                        SplitWaveformChartView.SetChartType(MeterWaveformChartView.WaveformChartType.Voltage,
                            MeterWaveformChartView.BinaryInputPlotType.BI2, false);
                        SplitWaveformChartView.Visibility = Visibility.Visible;
                        PolarChartView.Visibility = Visibility.Hidden;
                        MeterTablesAndGraphsGrid.Visibility = Visibility.Visible;
                        HarmonicsView.Visibility = Visibility.Hidden;
                        _App.CommonCollections.UpdateTableVisibility(TableViewModel.TableType.BinaryInput, false);
                        CombinedWaveformChartView.SetFullScreenMode(false);
                        break;
                    case CommonCollections.PMM2ViewType.Polar:
                        CombinedWaveformChartView.Visibility = Visibility.Hidden;
                        SplitWaveformChartView.Visibility = Visibility.Hidden;
                        PolarChartView.Visibility = Visibility.Visible;
                        MeterTablesAndGraphsGrid.Visibility = Visibility.Visible;
                        HarmonicsView.Visibility = Visibility.Hidden;
                        if (_App.CommonCollections.IsBinaryDisplayed)
                        {
                            _App.CommonCollections.UpdateTableVisibility(TableViewModel.TableType.BinaryInput, true);
                            Grid.SetRowSpan(PolarChartView, 2);
                        }
                        else
                        {
                            _App.CommonCollections.UpdateTableVisibility(TableViewModel.TableType.BinaryInput, false);
                            Grid.SetRowSpan(PolarChartView, 3);
                        }
                        break;
                    // Harmonics hides the whole tables-and-graphs grid and shows HarmonicsView in
                    // its place.
                    case CommonCollections.PMM2ViewType.Harmonics:
                        CombinedWaveformChartView.Visibility = Visibility.Hidden;
                        SplitWaveformChartView.Visibility = Visibility.Hidden;
                        PolarChartView.Visibility = Visibility.Hidden;
                        MeterTablesAndGraphsGrid.Visibility = Visibility.Hidden;
                        HarmonicsView.Visibility = Visibility.Visible;
                        _App.CommonCollections.UpdateTableVisibility(TableViewModel.TableType.BinaryInput, false);
                        break;
                }
            }

            _App.CommonCollections.ConfigSettings.UpdateSampleRate();
        }

        /// <summary>
        /// Places each visible table on a grid of two rows filled column by column, then sets spans
        /// and font scales from how many tables are shown. tableCount starts at -1 and colCount at
        /// 0 so the first visible table lands at column 0, row 0. The order of TableViews decides
        /// the placement order.
        /// </summary>
        public void AdjustTableDisplaysGrid()
        {
            int tableCount = -1;
            int colCount = 0;
            List<Tuple<UserControl, TableViewModel>> allTables = new List<Tuple<UserControl, TableViewModel>>();
            // External CT on any voltage channel hides both power tables whatever their own
            // visibility setting, since false is passed for them below.
            var isExtCTOn = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems.FirstOrDefault(i => i.IsExtCTSwitchOn) != null;

            foreach (var table in _App.CommonCollections.TableViews)
            {
                if (table is MeterTable meterTable)
                {
                    switch (meterTable.MeterType)
                    {
                        case MeterTable.MeterTableType.VoltageFreq:
                            if (ArrangeTableInGrid(VoltageFreqTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(VoltageFreqTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.Voltage:
                            if (ArrangeTableInGrid(VoltageTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(VoltageTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.VoltageMinMax:
                            if (ArrangeTableInGrid(VoltageMinMaxTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(VoltageMinMaxTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.CurrentFreq:
                            if (ArrangeTableInGrid(CurrentFreqTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(CurrentFreqTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.Current:
                            if (ArrangeTableInGrid(CurrentTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(CurrentTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.CurrentMinMax:
                            if (ArrangeTableInGrid(CurrentMinMaxTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(CurrentMinMaxTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.Frequency:
                            if (ArrangeTableInGrid(FrequencyTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(FrequencyTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.Power:
                            if (ArrangeTableInGrid(PowerTable, !isExtCTOn && table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(PowerTable, table));
                            }

                            continue;
                        case MeterTable.MeterTableType.PowerKvaPf:
                            if (ArrangeTableInGrid(PowerKvaPfTable, !isExtCTOn && table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(PowerKvaPfTable, table));
                            }

                            continue;
                       
                    }
                }
                else
                {
                    // Timer tables join the grid. The binary input table is only shown or
                    // collapsed here and never takes a grid cell.
                    switch (table.Type)
                    {
                        case TableViewModel.TableType.Timer:
                            if (ArrangeTableInGrid(TimerTable, table.IsVisible, ref colCount, ref tableCount))
                            {
                                allTables.Add(
                                    new Tuple<UserControl, TableViewModel>(TimerTable, table));
                                // Timer headers are refreshed whenever the timer table is placed.
                                SetTimerHeadersVisibility();
                            }

                            break;
                        case TableViewModel.TableType.BinaryInput:
                            BinaryInputTable.Visibility = table.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                            break;
                    }
                }
            }

            // Marks both power models hidden so they agree with the collapsed controls, and drops
            // any power entry from the list so it is not counted in the span logic below.
            if (isExtCTOn)
            {
                _App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.Power).IsVisible = false;
                var powerIndex = allTables.FindIndex(t => t.Item2.Type == TableViewModel.TableType.Meter
                                                          && ((MeterTable)t.Item2).MeterType ==
                                                          MeterTable.MeterTableType.Power);
                if (powerIndex >= 0)
                {
                    allTables.RemoveAt(powerIndex);
                }

                _App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.PowerKvaPf).IsVisible = false;
                powerIndex = allTables.FindIndex(t => t.Item2.Type == TableViewModel.TableType.Meter
                                                          && ((MeterTable)t.Item2).MeterType ==
                                                          MeterTable.MeterTableType.PowerKvaPf);
                if (powerIndex >= 0)
                {
                    allTables.RemoveAt(powerIndex);
                }
            }

            // If nothing is visible, the Current table is forced on. No table was placed, so the
            // counters are still -1 and 0 and it lands at column 0, row 0.
            if (allTables.Count == 0)
            {
                // at least one table, current, should always be visible
                var currentTableModel = _App.CommonCollections.GetMeterTableByType(MeterTable.MeterTableType.Current);
                currentTableModel.IsVisible = true;
                // Keep the grid in sync with the UI and array
                ArrangeTableInGrid(CurrentTable, currentTableModel.IsVisible, ref colCount, ref tableCount);
                allTables.Add(new Tuple<UserControl, TableViewModel>(CurrentTable, currentTableModel));
            }

            // Spans and fonts by count, using the positions from ArrangeTableInGrid. One table
            // spans both rows and columns with large fonts. Two tables sit at column 0 rows 0 and
            // 1, each spanning two columns with medium fonts. Three sit at column 0 row 0, column
            // 0 row 1 and column 1 row 0; the second is alone in the bottom row, so it spans two
            // columns with medium fonts while the others get small fonts. Four or five set small
            // fonts on the first four.
            switch (allTables.Count)
            {
                case 1:
                    Grid.SetColumnSpan(allTables[0].Item1, 2);
                    Grid.SetRowSpan(allTables[0].Item1, 2);
                    SetFontSize(allTables[0].Item2, TableViewModel.LargeTableHeaderScaleFactor,
                        TableViewModel.LargeTableValueScaleFactor);
                    break;
                case 2:
                    Grid.SetColumnSpan(allTables[0].Item1, 2);
                    Grid.SetColumnSpan(allTables[1].Item1, 2);
                    SetFontSize(allTables[0].Item2, TableViewModel.MediumTableHeaderScaleFactor,
                        TableViewModel.MediumTableValueScaleFactor);
                    SetFontSize(allTables[1].Item2, TableViewModel.MediumTableHeaderScaleFactor,
                        TableViewModel.MediumTableValueScaleFactor);
                    break;
                case 3:
                    Grid.SetColumnSpan(allTables[1].Item1, 2);
                    SetFontSize(allTables[0].Item2, TableViewModel.SmallTableHeaderScaleFactor,
                        TableViewModel.SmallTableValueScaleFactor);
                    SetFontSize(allTables[1].Item2, TableViewModel.MediumTableHeaderScaleFactor,
                        TableViewModel.MediumTableValueScaleFactor);
                    SetFontSize(allTables[2].Item2, TableViewModel.SmallTableHeaderScaleFactor,
                        TableViewModel.SmallTableValueScaleFactor);
                    break;
                case 4:
                case 5:
                    SetFontSize(allTables[0].Item2, TableViewModel.SmallTableHeaderScaleFactor,
                        TableViewModel.SmallTableValueScaleFactor);
                    SetFontSize(allTables[1].Item2, TableViewModel.SmallTableHeaderScaleFactor,
                        TableViewModel.SmallTableValueScaleFactor);
                    SetFontSize(allTables[2].Item2, TableViewModel.SmallTableHeaderScaleFactor,
                        TableViewModel.SmallTableValueScaleFactor);
                    SetFontSize(allTables[3].Item2, TableViewModel.SmallTableHeaderScaleFactor,
                        TableViewModel.SmallTableValueScaleFactor);
                    break;
            }
        }

        /// <summary>
        /// Places a visible table in the next cell and reports whether it was placed. rowNdx
        /// alternates between 0 and 1, and colNdx advances once a column is full. Starting from -1
        /// and 0, successive calls give column 0 row 0, column 0 row 1, column 1 row 0, column 1
        /// row 1, then column 2 row 0. Spans are reset to 1 so spans from an earlier pass do not
        /// linger. Hidden tables are collapsed and leave the counters unchanged.
        /// </summary>
        private bool ArrangeTableInGrid(UserControl tableView, bool isVisible, ref int colNdx, ref int rowNdx)
        {
            if (isVisible)
            {
                if (rowNdx < 1)
                {
                    rowNdx++;
                }
                else if (rowNdx == 1)
                {
                    rowNdx = 0;
                    colNdx++;
                }

                tableView.Visibility = Visibility.Visible;
                Grid.SetColumn(tableView, colNdx);
                Grid.SetRow(tableView, rowNdx);
                Grid.SetColumnSpan(tableView, 1);
                Grid.SetRowSpan(tableView, 1);
            }
            else
            {
                tableView.Visibility = Visibility.Collapsed;
            }

            return isVisible;
        }

        /// <summary>
        /// Scales the header and value label sizes from the defaults by the given factors; a null
        /// view model is ignored.
        /// </summary>
        private void SetFontSize(TableViewModel viewModel, double headerSizeFactor, double valueSizeFactor)
        {
            if (viewModel != null)
            {
                viewModel.HeaderValueLabelScale = TableViewModel.DefaultTableHeaderSize * headerSizeFactor;
                viewModel.ReadingValueLabelScale = TableViewModel.DefaultTableValueSize * valueSizeFactor;
            }
        }

        /// <summary>
        /// Sets UpdateTablesWithReadings, has each of the nine meter table controls refresh its
        /// enabled channels, then rebuilds the table grid.
        /// </summary>
        public void UpdateEnabledChannels()
        {
            _App.CommonCollections.UpdateTablesWithReadings = true;
            VoltageFreqTable.UpdateEnabledChannels();
            VoltageTable.UpdateEnabledChannels();
            VoltageMinMaxTable.UpdateEnabledChannels();
            CurrentFreqTable.UpdateEnabledChannels();
            CurrentTable.UpdateEnabledChannels();
            CurrentMinMaxTable.UpdateEnabledChannels();
            FrequencyTable.UpdateEnabledChannels();
            PowerTable.UpdateEnabledChannels();
            PowerKvaPfTable.UpdateEnabledChannels();
            AdjustTableDisplaysGrid();
        }

        /// <summary>
        /// Timer table headers are shown only when at least one timer is enabled.
        /// </summary>
        public void SetTimerHeadersVisibility()
        {
            TimerTable.SetHeadersDisplay(_App.CommonCollections.ConfigSettings.TimerConfig.GetNumberTimersEnabled() > 0);
        }

        /// <summary>
        /// Sample trigger button click implementation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonTrigger_Clicked(object sender, RoutedEventArgs e)
        {
            // Only asks the controller to toggle. The button image changes in
            // MeterController_TriggerStateChanged when the controller reports the new state.
            _App.CommonCollections.MeterController.ToggleTrigger();
        }

        /// <summary>
        /// Not triggered shows the start image and triggered shows the stop image.
        /// </summary>
        private void MeterController_TriggerStateChanged(object sender, bool isTriggered)
        {
            if (!isTriggered)
            {
                MeterContentVM.FreezeButtonImageSource = ConstantsCollection.FreezeButtonStartImage;
            }
            else
            {
                MeterContentVM.FreezeButtonImageSource = ConstantsCollection.FreezeButtonStopImage;
            }
        }

        public void BindBatteryIndicator()
        {
        }


        /// <summary>
        /// When the meter is disconnected, every click opens the connection popup. Separately,
        /// clicks less than a second apart are chained. The first click of a chain sets the count
        /// to 1, and the third quick click opens another popup with the simulator option shown and
        /// resets the count to 0. For example, clicks at 0.0 s, 0.6 s and 1.1 s reach 3, while a
        /// pause of a second or more restarts the count at 1.
        /// </summary>
        private void ButtonMeterConnection_Clicked(object sender, RoutedEventArgs e)
        {
            if (!_App.CommonCollections.MeterController.IsConnected)
            {
                var connectionScreenPopup =
                    new ConnectionScreenPopup(_App.MainWindow);
                connectionScreenPopup.ShowConWindow();
            }

            if (_ConnectionButtonLastClicked.AddSeconds(1) > DateTime.Now)
            {
                _ConnectionButtonClickChainCount++;
                if (_ConnectionButtonClickChainCount >= 3)
                {
                    _ConnectionButtonClickChainCount = 0;
                    var connectionScreenPopup =
                        new ConnectionScreenPopup(_App.MainWindow);
                    connectionScreenPopup.SetSimulatorVisibility(true);
                    connectionScreenPopup.ShowConWindow();
                }
            }
            else
            {
                _ConnectionButtonClickChainCount = 1;
            }
            // The window is measured from the previous click, not from the start of the chain.
            _ConnectionButtonLastClicked = DateTime.Now;
        }

        private void ButtonMeterConfig_Clicked(object sender, RoutedEventArgs e)
        {
            // Navigation buttons hand the page switch to the main window.
            _App.MainWindow.ChangePage(CommonCollections.PMM2PageView.SystemConfig);
        }

        private void ButtonCustomForm_Clicked(object sender, RoutedEventArgs e)
        {
            _App.MainWindow.ChangePage(CommonCollections.PMM2PageView.CustomForm);
        }

        private void ButtonTimerScreen_Clicked(object sender, RoutedEventArgs e)
        {
            _App.MainWindow.ChangePage(CommonCollections.PMM2PageView.Timer);
        }

        private void ButtonBinaryInputScreen_Clicked(object sender, RoutedEventArgs e)
        {
            _App.MainWindow.ChangePage(CommonCollections.PMM2PageView.BinaryInput);
        }

        private void ButtonSwapGraph_Clicked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ShowDialog blocks until the popup closes. The snapshot is written only if the popup's
        /// view model asks for saving on close.
        /// </summary>
        private void ButtonRecordSnapshot_Clicked(object sender, RoutedEventArgs e)
        {
            SnapshotConfigPopup popup = new SnapshotConfigPopup();
            popup.ShowDialog();
            if (popup.ViewModel.SaveSnapshotOnClose)
            {
                popup.SaveSnapshot();
            }
        }

        /// <summary>
        /// The record button image is not set here; it follows RecordingStateChanged.
        /// </summary>
        private void ButtonRecord_Clicked(object sender, RoutedEventArgs e)
        {
            RecordingConfigPopup popup = new RecordingConfigPopup();
            popup.ShowDialog();
        }

        /// <summary>
        /// Shows the stop image while recording and the play image otherwise.
        /// </summary>
        private void MeterController_RecordingStateChanged(object sender, bool isRecording)
        {
            if (isRecording)
            {
                MeterContentVM.RecordButtonImageSource = ConstantsCollection.RecordButtonStopImage;
            }
            else
            {
                MeterContentVM.RecordButtonImageSource = ConstantsCollection.RecordButtonPlayImage;
            }
        }

        /// <summary>
        /// The Closing handler is attached before the blocking ShowDialog call. A graph change also
        /// re-lays the tables because AdjustGraphDisplay changes the binary input table's
        /// visibility. If both flags are set, the table grid is rebuilt twice.
        /// </summary>
        private void ButtonSelectTables_Clicked(object sender, RoutedEventArgs e)
        {
            PanelSelectionPopup selectionPopup = new PanelSelectionPopup(_App.MainWindow);
            selectionPopup.Closing += (sender2, e2) =>
            {
                if (selectionPopup.TableSelectionChanged)
                {
                    AdjustTableDisplaysGrid();
                }

                if (selectionPopup.GraphSelectionChanged)
                {
                    AdjustGraphDisplay();
                    AdjustTableDisplaysGrid();
                }
            };
            selectionPopup.ShowDialog();
        }

        private void ButtonChannelControl_Clicked(object sender, RoutedEventArgs e)
        {
            _App.MainWindow.ChangePage(CommonCollections.PMM2PageView.Channel);
        }

        private void ButtonHelp_Clicked(object sender, RoutedEventArgs e)
        {
            // The help viewer and the file explorer open modeless with Show, so the meter page
            // stays usable while they are open.
            HelpsHTMLViewer helpViewer = new HelpsHTMLViewer(_App.ThisIsDallenoHardware);
            helpViewer.Show();
        }

        private void ButtonFileExploring_Click(object sender, RoutedEventArgs e)
        {
            var fileExplorer = new CustomFileExplorer();
            fileExplorer.Show();
        }
    }
}
