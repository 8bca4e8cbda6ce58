/*
 * Shows a harmonics table for a meter, with a voltage chart and a current chart, and fills the
 * table from each incoming MeterData. The constructor creates the HarmonicsViewModel, binds it as
 * the data context and builds the grid columns through InitializeHarmonicGrid and
 * UpdateConfigurableStyles, which add one column per enabled voltage or current channel.
 * UpdateData runs on the dispatcher and copies each harmonic's amplitude into rows 2 and later.
 * From the same pass it computes two per-phase percentage rows, which it stores in rows 0 and 1. A
 * one-slot semaphore skips an update that arrives while another is still running, and mouse or
 * touch drags on the grid scroll the surrounding scroll viewer by hand.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Logging;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.Views.Harmonics.ViewModel;
using PmmDriver;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace PMM2.WPF.Views.Harmonics
{
    /// <summary>
    /// Interaction logic for HarmonicTableView.xaml
    /// </summary>
    public partial class HarmonicsTableView : UserControl, IUpdatableContentView
    {
        /// <summary>
        /// The running application, cast once; its CommonCollections.ConfigSettings supplies the
        /// channel enable flags and the default settings for the columns.
        /// </summary>
        private App _App = (App)Application.Current;
        /// <summary>
        /// One slot only. UpdateData tries it with a zero timeout, so an overlapping update is
        /// dropped and returns false rather than queuing.
        /// </summary>
        private SemaphoreSlim _Semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Set as DataContext for the whole control and for ChartToggleGrid; its HarmonicInfo
        /// collection is the grid's ItemsSource.
        /// </summary>
        public HarmonicsViewModel ViewModel;

        /// <summary>
        /// Toggled by the voltage chart's full-screen button; SetFullScreenChartMode reads the new
        /// value to pick the layout.
        /// </summary>
        private bool _IsFullScreenMode;
        /// <summary>
        /// Vertical offset of HarmonicScrollView when the drag began; each move scrolls relative to
        /// this value, not to the last position.
        /// </summary>
        private double _ScrollOffset = 1.0;
        /// <summary>
        /// Pointer position when the drag began, measured in HarmonicScrollView coordinates so it
        /// matches the positions read during moves.
        /// </summary>
        private Point _ScrollMousePoint;

        /// <summary>
        /// The handlers on the two enable rows are attached before InitializeComponent; the named
        /// elements are only used after it.
        /// </summary>
        public HarmonicsTableView()
        {
            ViewModel = new HarmonicsViewModel();
            ViewModel.VoltageEnableRow.PropertyChanged += VoltageEnableRow_PropertyChanged;
            ViewModel.CurrentEnableRow.PropertyChanged += CurrentEnableRow_PropertyChanged;

            // HarmonicGrid, the charts and the layout grids used below exist only after this call.
            InitializeComponent();

            DataContext = ViewModel;
            ChartToggleGrid.DataContext = ViewModel;

            // Needs both ViewModel (for ItemsSource) and the created grid, so it must follow the
            // two steps above.
            InitializeHarmonicGrid();

            VoltageChart.SetChartType(HarmonicsChart.HarmonicsChartType.Voltage, true);
            CurrentChart.SetChartType(HarmonicsChart.HarmonicsChartType.Current, false);

            // Preview events tunnel, so these handlers see the input before the grid handles it.
            // Touch and mouse are sent to the same three handlers, which check the argument type.
            HarmonicGrid.PreviewMouseWheel += HarmonicGrid_PreviewMouseWheel;
            HarmonicGrid.PreviewTouchDown += HarmonicGrid_PreviewTouchOrMouseDown;
            HarmonicGrid.PreviewMouseLeftButtonDown += HarmonicGrid_PreviewTouchOrMouseDown;
            HarmonicGrid.PreviewTouchMove += HarmonicGrid_PreviewTouchOrMouseMove;
            HarmonicGrid.PreviewMouseMove += HarmonicGrid_PreviewTouchOrMouseMove;
            HarmonicGrid.PreviewTouchUp += HarmonicGrid_PreviewTouchOrMouseUp;
            HarmonicGrid.PreviewMouseLeftButtonUp += HarmonicGrid_PreviewTouchOrMouseUp;
            // Only the voltage chart raises the toggle, but SetFullScreenChartMode switches both
            // charts.
            VoltageChart.FullScreenClicked += (sender, e) => { SetFullScreenChartMode(!_IsFullScreenMode); };
        }

        /// <summary>
        /// Full screen collapses column 0 of HarmonicsGrid and row 0 of HarmonicsSubGrid to zero
        /// size; leaving it restores them to 50* and 110 pixels.
        /// </summary>
        private void SetFullScreenChartMode(bool isFullScreenMode)
        {
            _IsFullScreenMode = isFullScreenMode;
            if (_IsFullScreenMode)
            {
                HarmonicsGrid.ColumnDefinitions[0].Width = new GridLength(0);
                HarmonicsSubGrid.RowDefinitions[0].Height = new GridLength(0);
                VoltageChart.SetFullScreenMode(true);
                CurrentChart.SetFullScreenMode(true);
            }
            else
            {
                HarmonicsGrid.ColumnDefinitions[0].Width = new GridLength(50, GridUnitType.Star); // Restore from full screen
                HarmonicsSubGrid.RowDefinitions[0].Height = new GridLength(110);
                VoltageChart.SetFullScreenMode(false);
                CurrentChart.SetFullScreenMode(false);
            }
        }

        #region SyncFusion Override Workarounds

        /// <summary>
        /// Syncfusion SfDataGrid does not allow for touch to scroll the grid.  We will do the scrolling manually instead,
        /// handling the ScrollView as need to pan along it's immediate child, the DataGrid.
        /// </summary>

        private void HarmonicGrid_PreviewTouchOrMouseUp(object sender, EventArgs e)
        {
            // Ending capture stops the move handler, which only scrolls while HarmonicGrid holds
            // mouse capture.
            HarmonicGrid.ReleaseMouseCapture();
        }

        /// <summary>
        /// Scrolls to the start offset plus the distance the pointer has moved up. Example: the
        /// drag starts at Y=200 with offset 100 and the pointer moves to Y=150, so delta = 100 +
        /// (200 - 150) = 150 and the content follows the finger upward.
        /// </summary>
        private void HarmonicGrid_PreviewTouchOrMouseMove(object sender, Object e)
        {
            if (HarmonicGrid.IsMouseCaptured)
            {
                // Stays null for any other argument type, and then no scroll happens.
                Point? curMousePoint = null;
                if (e is TouchEventArgs)
                {
                    curMousePoint = ((TouchEventArgs)e).GetTouchPoint(HarmonicScrollView).Position;
                }
                else if (e is MouseEventArgs)
                {
                    curMousePoint = ((MouseEventArgs)e).GetPosition(HarmonicScrollView);
                }

                if (curMousePoint.HasValue)
                {
                    double delta = _ScrollOffset + (_ScrollMousePoint.Y - curMousePoint.Value.Y);
                    HarmonicScrollView.ScrollToVerticalOffset(delta);
                }
            }
        }

        /// <summary>
        /// Capturing the mouse keeps move and up events coming to the grid while the pointer is
        /// dragged outside it, and it arms the move handler.
        /// </summary>
        private void HarmonicGrid_PreviewTouchOrMouseDown(object sender, object e)
        {
            HarmonicGrid.CaptureMouse();

            if (e is TouchEventArgs)
            {
                _ScrollMousePoint = ((TouchEventArgs)e).GetTouchPoint(HarmonicScrollView).Position;
            }
            else if (e is MouseEventArgs)
            {
                _ScrollMousePoint = ((MouseEventArgs)e).GetPosition(HarmonicScrollView);
            }

            // Recorded at press time so every move computes its offset from the same base.
            _ScrollOffset = HarmonicScrollView.VerticalOffset;
        }

        /// <summary>
        /// e.Delta / 3 is integer division. A standard 120-unit notch scrolls 40 pixels, and a
        /// positive delta (wheel away from the user) lowers the offset, which scrolls up.
        /// </summary>
        private void HarmonicGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            HarmonicScrollView.ScrollToVerticalOffset(HarmonicScrollView.VerticalOffset - e.Delta / 3);
        }
        #endregion

        /// <summary>
        /// Gives a caller the two charts so each can be updated along with this view.
        /// </summary>
        internal IEnumerable<IUpdatableContentView> GetUpdatableChildren()
        {
            return new List<IUpdatableContentView>() { VoltageChart, CurrentChart };
        }

        /// <summary>
        /// Rebuilds every column in a fixed order: ratio, Hz, spacer, voltage channels, spacer,
        /// current channels. Channel enable flags come from the app's ConfigSettings, while labels
        /// come from the settings argument.
        /// </summary>
        public void UpdateConfigurableStyles(MeterConfigSettings settings)
        {
            HarmonicsGridStyleSelector style = new HarmonicsGridStyleSelector();

            // Entries 0 to 2 are used for phases A to C below; the fourth channel takes
            // Channel4Label instead.
            List<string> phaseLabels = settings.PhaseLabelsByType[settings.SelectedPhaseLabel];

            // Clearing first keeps repeated calls from adding duplicate columns.
            HarmonicGrid.Columns.Clear();

            GridTextColumn firstCol = new GridTextColumn()
            {
                MappingName = "HarmonicRatio",
                CellStyleSelector = style,
                HeaderStyle = GetColHeaderStyle(Colors.DeepSkyBlue, 17),
                HeaderText = "",
                TextAlignment = TextAlignment.Center
            };
            // The binding replaces the empty HeaderText, so the header follows
            // ViewModel.FrequencyLabel.
            BindingOperations.SetBinding(firstCol, GridColumnBase.HeaderTextProperty, new Binding("FrequencyLabel") { Source = ViewModel });
            HarmonicGrid.Columns.Add(firstCol);

            HarmonicGrid.Columns.Add(new GridTextColumn()
            {
                MappingName = "HarmonicFrequency",
                CellStyleSelector = style,
                HeaderStyle = GetColHeaderStyle(Colors.DeepSkyBlue, 20),
                HeaderText = "Hz",
                TextAlignment = TextAlignment.Center,
            });

            // Narrow black spacer column mapped to "Empty" that separates the row labels from the
            // voltage columns.
            HarmonicGrid.Columns.Add(new GridTextColumn()
            {
                MappingName = "Empty",
                CellStyleSelector = style,
                HeaderStyle = GetColHeaderStyle(Colors.Black, 20),
                HeaderText = "",
                Width = 3,
                MinimumWidth = 1,
            });

            // VoltageChannelItems indexes 0 to 3 map to the columns VA, VB, VC and VD; a disabled
            // channel gets no column at all.
            if (_App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[0].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "VA",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Red, 20),
                    HeaderText = settings.VoltageCharLabelLetter + phaseLabels[0],
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            if (_App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[1].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "VB",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Red, 20),
                    HeaderText = settings.VoltageCharLabelLetter + phaseLabels[1],
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            if (_App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[2].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "VC",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Red, 20),
                    HeaderText = settings.VoltageCharLabelLetter + phaseLabels[2],
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            // The fourth voltage channel takes its header suffix from Channel4Label rather than
            // from the phase label list.
            if (_App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[3].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "VD",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Red, 20),
                    HeaderText = settings.VoltageCharLabelLetter + settings.Channel4Label,
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            // Second spacer, separating the voltage columns from the current columns.
            HarmonicGrid.Columns.Add(new GridTextColumn()
            {
                MappingName = "Empty",
                CellStyleSelector = style,
                HeaderStyle = GetColHeaderStyle(Colors.Black, 20),
                HeaderText = "",
                Width = 3,
                MinimumWidth = 1,
            });

            // Current headers always start with "I", unlike voltage headers, which use
            // settings.VoltageCharLabelLetter.
            if (_App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[0].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "IA",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Yellow, 20),
                    HeaderText = "I" + phaseLabels[0],
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            if (_App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[1].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "IB",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Yellow, 20),
                    HeaderText = "I" + phaseLabels[1],
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            if (_App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[2].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "IC",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Yellow, 20),
                    HeaderText = "I" + phaseLabels[2],
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            if (_App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[3].IsEnabled)
            {
                HarmonicGrid.Columns.Add(new GridNumericColumn()
                {
                    MappingName = "ID",
                    CellStyleSelector = style,
                    HeaderStyle = GetColHeaderStyle(Colors.Yellow, 20),
                    HeaderText = "I" + settings.Channel4Label,
                    NumberDecimalDigits = 2,
                    TextAlignment = TextAlignment.Center
                });
            }

            // The same enable flags that chose the columns are copied to the enable rows so that
            // these rows match the table.
            ViewModel.VoltageEnableRow.ChannelADisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[0].IsEnabled;
            ViewModel.VoltageEnableRow.ChannelBDisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[1].IsEnabled;
            ViewModel.VoltageEnableRow.ChannelCDisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[2].IsEnabled;
            ViewModel.VoltageEnableRow.ChannelNDisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[3].IsEnabled;
            ViewModel.CurrentEnableRow.ChannelADisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[0].IsEnabled;
            ViewModel.CurrentEnableRow.ChannelBDisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[1].IsEnabled;
            ViewModel.CurrentEnableRow.ChannelCDisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[2].IsEnabled;
            ViewModel.CurrentEnableRow.ChannelNDisplayed = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[3].IsEnabled;

            // The fourth phase label uses Channel4Label, matching the D column headers.
            ViewModel.PhaseALabel = "Phase " + phaseLabels[0];
            ViewModel.PhaseBLabel = "Phase " + phaseLabels[1];
            ViewModel.PhaseCLabel = "Phase " + phaseLabels[2];
            ViewModel.PhaseDLabel = "Phase " + settings.Channel4Label;
        }

        /// <summary>
        /// Builds a new header style on each call, with the given background, black text and border
        /// and bold text; fontSize defaults to 20.
        /// </summary>
        private Style GetColHeaderStyle(Color backgroundColor, double fontSize = 20)
        {
            return new Style(typeof(GridHeaderCellControl))
            {
                Setters =
                    {
                        new Setter(FontSizeProperty, fontSize),
                        new Setter(BackgroundProperty, new SolidColorBrush(backgroundColor)),
                        new Setter(ForegroundProperty, new SolidColorBrush(Colors.Black)),
                        new Setter(BorderBrushProperty, new SolidColorBrush(Colors.Black)),
                        new Setter(BorderThicknessProperty, new Thickness(1)),
                        new Setter(FontWeightProperty, FontWeights.Bold),
                    }
            };
        }

        private void VoltageEnableRow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        private void CurrentEnableRow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Fixed header height and row height, no grid lines, then the rows are bound and the
        /// columns built from the current app settings.
        /// </summary>
        private void InitializeHarmonicGrid()
        {
            HarmonicGrid.HeaderRowHeight = 40;
            HarmonicGrid.RowHeight = 35;
            HarmonicGrid.GridLinesVisibility = GridLinesVisibility.None;

            HarmonicGrid.ItemsSource = ViewModel.HarmonicInfo;
            UpdateConfigurableStyles(_App.CommonCollections.ConfigSettings);
        }

        /// <summary>
        /// Returns false when the view is hidden or another update holds the semaphore, and true
        /// otherwise, including when the work inside the try throws and is only logged.
        /// </summary>
        public async Task<bool> UpdateData(MeterData meterData)
        {
            if (!IsVisible)
                return false;

            // Wait(0) does not block; it returns false at once if the slot is taken.
            if (!_Semaphore.Wait(0))
            {
                LogHelper.LogInfo("HarmonicTableView:Failed to update table, resource in use.");
                return false;
            }
            LogHelper.LogInfo("HarmonicTableView:Update Started");
            // Timing covers the wait for the dispatcher as well as the computation, and is only
            // logged.
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            // The rows are bound to the grid, so they are changed on the UI thread; awaiting the
            // dispatcher operation keeps the semaphore held until that work finishes.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {

                    // Totals
                    List<double> harmonicMajorFVoltage = new List<double>() { 0, 0, 0, 0 }; // harmonics of frequencies greater then base
                    List<double> harmonicMajorFCurrent = new List<double>() { 0, 0, 0, 0 }; // harmonics of frequencies greater then base

                    // Per-phase sum of squares over every harmonic row, including DC and the
                    // fundamental; it is later rooted to give the total.
                    List<double> baseVoltage = new List<double>() { 0, 0, 0, 0 }; // Hz eq base, a list to account for each phase
                    List<double> baseCurrent = new List<double>() { 0, 0, 0, 0 }; // Hz eq base, a list to account for each phase

                    // Per-phase amplitude at exactly the base frequency, used as the divisor for
                    // the first summary row.
                    List<double> fundVoltage = new List<double>() { 0, 0, 0, 0 }; // Hz eq base, a list to account for each phase
                    List<double> fundCurrent = new List<double>() { 0, 0, 0, 0 }; // Hz eq base, a list to account for each phase

                    ViewModel.BaseFrequency = meterData.HarmonicsBaseFrequency;

                    // Starts at 2 because rows 0 and 1 are the summary rows written after this
                    // loop.
                    for (int i = 2; i < ViewModel.HarmonicInfo.Count; i++)
                    {
                        HarmonicRow info = ViewModel.HarmonicInfo[i];
                        // Rows with a null ratio are left unchanged and add nothing to the sums.
                        if (info.HarmonicRatio != null)
                        {
                            double calculatedFrequency = 0;
                            // Ratio 0 is labelled DC. calculatedFrequency stays 0, so the row goes
                            // into the total sum only.
                            if (info.HarmonicRatio == 0)
                            {
                                info.HarmonicFrequency = LocalizationResources.AppResources.EnumDiscription_DC;
                            }
                            else
                            {
                                // Example: ratio 3 at 50 Hz gives 150, shown as "150". At 59.94 Hz
                                // the base has a fraction, so "F2" shows 179.82.
                                calculatedFrequency = (double)info.HarmonicRatio * meterData.HarmonicsBaseFrequency;
                                info.HarmonicFrequency = (meterData.HarmonicsBaseFrequency % 1 == 0) ? calculatedFrequency.ToString() : calculatedFrequency.ToString("F2");
                            }

                            for (int phase = 0; phase < meterData.VoltageChannelHarmonics.Count; phase++)
                            {
                                // The meter's harmonic list is indexed by the ratio cast to int;
                                // if the list is too short for that index, the amplitude is 0.
                                info.VoltageHarmonicData[phase] = (meterData.VoltageChannelHarmonics[phase].Harmonics.Count > info.HarmonicRatio) ? meterData.VoltageChannelHarmonics[phase].Harmonics[(int)info.HarmonicRatio] : 0;

                                baseVoltage[phase] += Math.Pow(info.VoltageHarmonicData[phase], 2);

                                // A row above the base frequency adds to the distortion sum. The
                                // row whose frequency equals the base (ratio 1 gives exactly base
                                // × 1) becomes the fundamental.
                                if (calculatedFrequency > ViewModel.BaseFrequency)
                                {
                                    harmonicMajorFVoltage[phase] += Math.Pow(info.VoltageHarmonicData[phase], 2);
                                }
                                else if (calculatedFrequency == ViewModel.BaseFrequency)
                                {
                                    fundVoltage[phase] = info.VoltageHarmonicData[phase];
                                }
                            }
                            // Raised once per row after all phases have been written, not once per
                            // element.
                            info.VoltageHarmonicData_CollectionChanged(); // we only want 1 notification after all members have changed

                            for (int phase = 0; phase < meterData.CurrentChannelHarmonics.Count; phase++)
                            {
                                info.CurrentHarmonicData[phase] = (meterData.CurrentChannelHarmonics[phase].Harmonics.Count > info.HarmonicRatio) ? meterData.CurrentChannelHarmonics[phase].Harmonics[(int)info.HarmonicRatio] : 0;
                                baseCurrent[phase] += Math.Pow(info.CurrentHarmonicData[phase], 2);

                                if (calculatedFrequency > ViewModel.BaseFrequency)
                                {
                                    harmonicMajorFCurrent[phase] += Math.Pow(info.CurrentHarmonicData[phase], 2);
                                }
                                else if (calculatedFrequency == ViewModel.BaseFrequency)
                                {
                                    fundCurrent[phase] = info.CurrentHarmonicData[phase];
                                }
                            }
                            info.CurrentHarmonicData_CollectionChanged(); // we only want 1 notification after all members have changed
                        }
                    }

                    // Amplitudes for the enable rows, with null read as 0 and at most four
                    // channels kept.
                    ViewModel.VoltageEnableRow.PhaseData = new ObservableCollection<double>(meterData.VoltageChannelData.Select(data => data.Amplitude ?? 0).Take(4));
                    ViewModel.CurrentEnableRow.PhaseData = new ObservableCollection<double>(meterData.CurrentChannelData.Select(data => data.Amplitude ?? 0).Take(4));

                    // Copy so the same rooted distortion sum can be divided by two different
                    // references.
                    var tempHMajorFVoltage = new List<double>(harmonicMajorFVoltage); // get a non-ref copy
                    for (int i = 0; i < harmonicMajorFVoltage.Count; i++)
                    {
                        // Example: fundamental 100 with higher harmonics 3 and 4 gives sqrt(9+16)
                        // = 5. Row 0 shows 5/100 × 100 = 5%, and the total sqrt(10000+9+16) ≈
                        // 100.125 gives row 1 about 4.99%. A phase with all zeros gives 0/0, which
                        // is NaN in double arithmetic.
                        baseVoltage[i] = Math.Sqrt(baseVoltage[i]); // non-ref for now, the REAL sum root will be needed
                        tempHMajorFVoltage[i] = harmonicMajorFVoltage[i] = Math.Sqrt(harmonicMajorFVoltage[i]); // non-ref for now, the REAL sum root will be needed
                        harmonicMajorFVoltage[i] /= fundVoltage[i]; // will calculate Vi/V1
                        tempHMajorFVoltage[i] /= baseVoltage[i]; // calculates the ratio to base

                        harmonicMajorFVoltage[i] *= 100; // Display as a percentage:  0-100 instead of 0-1
                        tempHMajorFVoltage[i] *= 100; // Display as a percentage:  0-100 instead of 0-1
                    }

                    // Same computation as for voltage: root the sums, divide by the fundamental
                    // for row 0 and by the total for row 1, then scale to percent.
                    var tempHMajorFCurrent = new List<double>(harmonicMajorFCurrent);
                    for (int i = 0; i < harmonicMajorFCurrent.Count; i++)
                    {
                        baseCurrent[i] = Math.Sqrt(baseCurrent[i]); // non-ref for now, the REAL sum root will be needed
                        tempHMajorFCurrent[i] = harmonicMajorFCurrent[i] = Math.Sqrt(harmonicMajorFCurrent[i]);
                        harmonicMajorFCurrent[i] /= fundCurrent[i]; // will calculate Ii/I1
                        tempHMajorFCurrent[i] /= baseCurrent[i]; // calculates the ratio to base

                        harmonicMajorFCurrent[i] *= 100; // Display as a percentage:  0-100 instead of 0-1
                        tempHMajorFCurrent[i] *= 100; // Display as a percentage:  0-100 instead of 0-1
                    }

                    // Row 0 gets distortion as a percentage of the fundamental. The collections
                    // are replaced rather than edited, then notification is raised explicitly.
                    HarmonicRow row1 = ViewModel.HarmonicInfo[0];
                    row1.VoltageHarmonicData = new ObservableCollection<double>(harmonicMajorFVoltage);
                    row1.CurrentHarmonicData = new ObservableCollection<double>(harmonicMajorFCurrent);
                    row1.VoltageHarmonicData_CollectionChanged();
                    row1.CurrentHarmonicData_CollectionChanged();

                    // Row 1 gets the same distortion as a percentage of the root-sum-square of all
                    // harmonics.
                    HarmonicRow row2 = ViewModel.HarmonicInfo[1];
                    row2.VoltageHarmonicData = new ObservableCollection<double>(tempHMajorFVoltage);
                    row2.CurrentHarmonicData = new ObservableCollection<double>(tempHMajorFCurrent);
                    row2.VoltageHarmonicData_CollectionChanged();
                    row2.CurrentHarmonicData_CollectionChanged();
                }
                catch (Exception ex)
                {
                    // Any error in the computation is logged here and not thrown, so the semaphore
                    // is still released below.
                    LogHelper.LogError("HarmonicTableView:Error updating table.", ex);
                }
            }));
            LogHelper.LogInfo($"HarmonicTableView:Update Completed in {stopWatch.ElapsedMilliseconds} ms");
            // Frees the slot so the next UpdateData call can run.
            _Semaphore.Release();
            return true;
        }


    }
}
