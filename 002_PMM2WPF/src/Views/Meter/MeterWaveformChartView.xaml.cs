/*
 * Builds and refreshes a Syncfusion chart of meter waveforms. UpdateConfigurableStyles discards
 * and recreates the axes and series from the config settings, the chart type and the binary-input
 * plot type. UpdateData later binds each series to its channel data by reading the digit at the
 * end of its Uid, turns binary-input samples into plot points, and rescales the Y axes to the data
 * peaks. A one-permit semaphore keeps a rebuild and a data update from running together.
 * SetChartType and SetFullScreenMode store their state under that semaphore and then start a
 * rebuild, and all chart work runs through the Dispatcher.
 */
using PMM2.WPF.Classes.Helpers;
using static PMM2.WPF.Classes.MeterTable;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.Views.Meter.ViewModel;
using Syncfusion.UI.Xaml.Charts;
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
using System.Windows.Media;
using System.Windows.Shapes;

namespace PMM2.WPF.Views.Meter
{
    /// <summary>
    /// Interaction logic for MeterWaveformChartView.xaml
    /// </summary>
    public partial class MeterWaveformChartView : UserControl, IUpdatableContentView
    {
        #region Member Variables
        /// <summary>
        /// Created once in the constructor and kept; each rebuild only recolors it.
        /// </summary>
        private ChartLegend _Legend;
        /// <summary>
        /// The four axes are replaced with new instances on every rebuild, and UpdateChartScaling
        /// changes the range of whichever instances are current.
        /// </summary>
        private NumericalAxis _PrimaryAxis;
        private NumericalAxis _LeftYAxis;
        private NumericalAxis _RightYAxis;
        private NumericalAxis _BinaryYAxis;
        protected MeterConfigSettings _ConfigSettings;
        /// <summary>
        /// Holds two point lists, index 0 for BI1 and index 1 for BI2. They are recreated on each
        /// rebuild and bound as the binary series' ItemsSource, and UpdateData fills them in place.
        /// </summary>
        private ObservableCollection<ObservableCollection<BinaryInputPoint>> _BinaryPlotTraceData;
        /// <summary>
        /// Zoom toolbar and selection zoom are switched on only while full screen mode is set.
        /// </summary>
        private ChartZoomPanBehavior _ChartZoomBehavior;
        private WaveformChartType _ChartType;
        private BinaryInputPlotType _BIPlotType;
        private bool _FullScreenButtonVisible;
        private bool _FullScreenMode;
        /// <summary>
        /// Single permit shared by the rebuild and by UpdateData. SemaphoreSlim is not reentrant,
        /// so no code path may call UpdateConfigurableStyles while holding it.
        /// </summary>
        private readonly SemaphoreSlim _Semaphore = new SemaphoreSlim(1, 1);
        private App _App;
        #endregion Member Variables

        #region Binding Properties

        //Defines which chart is this chart part of?
        public enum WaveformChartType
        {
            VoltageAndCurrent = 0,
            Voltage,
            Current
        }

        /// <summary>
        /// Read-only here; only SetChartType changes the value, and the chart reflects it only
        /// after the rebuild that call starts.
        /// </summary>
        public WaveformChartType ChartType
        {
            get { return _ChartType; }
        }

        /// <summary>
        /// None adds no binary series. All draws both inputs on one axis with opposite offsets,
        /// while BI1 or BI2 draws a single input at offset zero.
        /// </summary>
        public enum BinaryInputPlotType
        {
            None = 0,
            All,
            BI1,
            BI2
        }

        public BinaryInputPlotType BIPlotType
        {
            get { return _BIPlotType; }
        }

        /// <summary>
        /// Static, so the value is shared by every instance of this view; the BI1 and BI2 series
        /// bind their series visibility to these names two-way.
        /// </summary>
        public static bool B1Visible { get; set; }
        public static bool B2Visible { get; set; }

        #endregion

        /// <summary>
        /// The constructor sets defaults (voltage chart, no full-screen button, not full screen)
        /// and then runs a first rebuild with the app-wide settings.
        /// </summary>
        public MeterWaveformChartView()
        {
            InitializeComponent();
            // The view is its own DataContext, so XAML bindings resolve against the properties of
            // this class.
            DataContext = this;
            // Later code reads _App.CommonCollections, so Application.Current has to be an App for
            // the rebuild and the labels to work.
            _App = Application.Current as App;

            _Legend = new ChartLegend()
            {
                Visibility = Visibility.Visible,
                DockPosition = ChartDock.Top,
                IconHeight = 16,
                IconWidth = 16,
                ToggleSeriesVisibility = true,
                FontSize = 16,
                FontWeight = System.Windows.FontWeights.Bold,
                ItemsPanel = WaveformChartView.Resources["WrapPanelTemplate"] as ItemsPanelTemplate,
            };

            WaveformChartView.Legend = _Legend;

            _BinaryPlotTraceData = new ObservableCollection<ObservableCollection<BinaryInputPoint>>();

            _ChartType = WaveformChartType.Voltage;
            _FullScreenButtonVisible = false;
            _FullScreenMode = false;

            _ChartZoomBehavior = new ChartZoomPanBehavior()
            {
                EnableSelectionZooming = true,
                StrokeThickness = 2,
                EnableZoomingToolBar = true
            };

            // Added once here; rebuilds only change its flags, so no duplicate behaviors build up.
            this.WaveformChartView.Behaviors.Add(_ChartZoomBehavior);

            // Set default config settings
            UpdateConfigurableStyles(_App.CommonCollections.ConfigSettings);
        }

        #region IUpdatableContentView

        /// <summary>
        /// Only forwards the click to subscribers; whatever switches to full screen is expected to
        /// call SetFullScreenMode back.
        /// </summary>
        private void FullScreenButton_Clicked(object sender, EventArgs e)
        {
            FullScreenClicked?.Invoke(sender, e);
        }

        public event EventHandler FullScreenClicked;

        /// <summary>
        /// Releases the semaphore before calling UpdateConfigurableStyles, because that method
        /// takes the same non-reentrant semaphore and would otherwise wait forever. The rebuild
        /// reuses the settings stored by the last rebuild. Being async void, callers cannot await
        /// it.
        /// </summary>
        public async void SetFullScreenMode(bool fullScreenMode)
        {
            await _Semaphore.WaitAsync();
            _FullScreenMode = fullScreenMode;
            _Semaphore.Release();
            UpdateConfigurableStyles(_ConfigSettings);
        }

        /// <summary>
        /// Same store-then-rebuild pattern as SetFullScreenMode. The button flag defaults to true
        /// here, while the constructor starts it at false.
        /// </summary>
        public async void SetChartType(WaveformChartType chartType, BinaryInputPlotType plotType, bool fullScreenButtonVisible = true)
        {
            await _Semaphore.WaitAsync();
            _FullScreenButtonVisible = fullScreenButtonVisible;
            _ChartType = chartType;
            _BIPlotType = plotType;
            _Semaphore.Release();
            UpdateConfigurableStyles(_ConfigSettings);
        }

        /// <summary>
        /// Holds the semaphore across the whole dispatcher callback, so an UpdateData call made
        /// during a rebuild returns false instead of plotting into half-built series. Exceptions
        /// are caught inside the callback, so the semaphore is still released afterwards.
        /// </summary>
        public async void UpdateConfigurableStyles(MeterConfigSettings configSettings)
        {
            await _Semaphore.WaitAsync();
            LogHelper.LogInfo("MeterWaveformChartView:UpdateConfigurableChartStyles:Update Started");
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Stored so that later SetChartType and SetFullScreenMode calls can rebuild
                    // with the same settings.
                    _ConfigSettings = configSettings;

                    ChartOptions chartConfig = _ConfigSettings.ChartOptions;

                    FullScreenButton.Visibility = _FullScreenButtonVisible ? Visibility.Visible : Visibility.Collapsed;
                    _ChartZoomBehavior.EnableZoomingToolBar = _FullScreenMode;
                    _ChartZoomBehavior.EnableSelectionZooming = _FullScreenMode;

                    // Reset axes
                    _PrimaryAxis = new NumericalAxis();
                    // Fresh axes start at ±1 and lose any earlier scaling until the next
                    // UpdateData call rescales them.
                    _LeftYAxis = new NumericalAxis();
                    _RightYAxis = new NumericalAxis();
                    _BinaryYAxis = new NumericalAxis();

                    // Legend Styles
                    _Legend.Foreground = chartConfig.LabelColor;

                    // Chart Styles
                    WaveformChartView.Background = chartConfig.BackgroundColor;

                    // The axis-colored style is used for axis lines, tick lines and the Y-axis
                    // grid lines. The grid-colored style is used only for the time axis grid
                    // lines.
                    Style axisLineStyle = new Style(typeof(Line));
                    axisLineStyle.Setters.Add(new Setter(Line.StrokeProperty, new SolidColorBrush(chartConfig.AxisColor)));
                    Style lineStyle = new Style(typeof(Line));
                    lineStyle.Setters.Add(new Setter(Line.StrokeProperty, new SolidColorBrush(chartConfig.GridColor)));

                    LabelStyle labelStyle = new LabelStyle();
                    labelStyle.Foreground = chartConfig.AxisColor;

                    // Primary Axis Style
                    _PrimaryAxis.ShowGridLines = true;
                    _PrimaryAxis.AxisLineStyle = axisLineStyle;
                    _PrimaryAxis.MajorGridLineStyle = lineStyle;
                    _PrimaryAxis.MajorTickLineStyle = axisLineStyle;
                    _PrimaryAxis.LabelStyle = labelStyle;
                    _PrimaryAxis.LabelsPosition = AxisElementPosition.Outside;
                    _PrimaryAxis.HeaderStyle = new LabelStyle()
                    {
                        FontSize = 16,
                        Foreground = chartConfig.LabelColor
                    };
                    // In SfChart the PrimaryAxis is the horizontal time axis, and the Y axes are
                    // attached below as SecondaryAxis or per series.
                    _PrimaryAxis.Header = AppResources.WaveformChart_TimeAxisLabel;

                    // Voltage Axis Style
                    _LeftYAxis.ShowGridLines = true;
                    _LeftYAxis.AxisLineStyle = axisLineStyle;
                    _LeftYAxis.MajorGridLineStyle = axisLineStyle;
                    _LeftYAxis.MajorTickLineStyle = axisLineStyle;
                    _LeftYAxis.LabelStyle = labelStyle;
                    _LeftYAxis.TickLinesPosition = AxisElementPosition.Outside;
                    _LeftYAxis.HeaderStyle = new LabelStyle()
                    {
                        FontSize = 16,
                        Foreground = chartConfig.LabelColor
                    };
                    // The unit text comes from the app-wide settings, not from the configSettings
                    // argument.
                    _LeftYAxis.Header = string.Format("{0} ({1})", AppResources.WaveformChart_VoltageAxisLabel, _App.CommonCollections.ConfigSettings.VoltageCharLabel);
                    _LeftYAxis.Minimum = -1;
                    _LeftYAxis.Maximum = 1;
                    // "#,###" shows whole numbers with digit grouping; UpdateChartScaling clears
                    // it for small ranges that need decimals.
                    _LeftYAxis.LabelFormat = "#,###";

                    // Current Axis Style
                    _RightYAxis.ShowGridLines = true;
                    _RightYAxis.AxisLineStyle = axisLineStyle;
                    _RightYAxis.MajorGridLineStyle = axisLineStyle;
                    _RightYAxis.MajorTickLineStyle = axisLineStyle;
                    _RightYAxis.LabelStyle = labelStyle;
                    _RightYAxis.TickLinesPosition = AxisElementPosition.Outside;
                    _RightYAxis.HeaderStyle = new LabelStyle()
                    {
                        FontSize = 16,
                        Foreground = chartConfig.LabelColor
                    };
                    _RightYAxis.Header = AppResources.WaveformChart_CurrentAxisLabel;
                    _RightYAxis.Minimum = -1;
                    _RightYAxis.Maximum = 1;
                    _RightYAxis.LabelFormat = "#,###";

                    // Binary Input Axis Style
                    _BinaryYAxis.ShowGridLines = false;
                    // Hidden and fixed at ±30, so the binary offsets of +15, -15 or 0 passed to
                    // BinaryInputPoint in UpdateData fall inside the range.
                    _BinaryYAxis.Visibility = Visibility.Collapsed;
                    _BinaryYAxis.Maximum = 30;
                    _BinaryYAxis.Minimum = -30;

                    // Cleared first so that each rebuild starts from an empty chart rather than
                    // adding to the old series.
                    WaveformChartView.Series.Clear();

                    // voltage uses the primary axis, current either uses the primary or right axis depending on plot configuration
                    switch (ChartType)
                    {
                        // In a current-only chart, the current axis becomes the chart's main Y
                        // axis on the left. Every other type uses the voltage axis as the main Y
                        // axis, and the current axis is placed on the opposite side for any series
                        // that attach to it.
                        case WaveformChartType.Current:
                            _RightYAxis.OpposedPosition = false;
                            WaveformChartView.PrimaryAxis = _PrimaryAxis;
                            WaveformChartView.SecondaryAxis = _RightYAxis;
                            break;
                        default:
                            _RightYAxis.OpposedPosition = true;
                            WaveformChartView.PrimaryAxis = _PrimaryAxis;
                            WaveformChartView.SecondaryAxis = _LeftYAxis;
                            break;
                    }

                    string voltageChannelPrefix = _ConfigSettings.VoltageCharLabelLetter;

                    // The Uid V1, V2 and so on carries the channel number that UpdateData reads
                    // back. Only the last character is parsed, so V3 maps to
                    // VoltageChannelWaveformData[2]. Colors come from chartConfig.ChannelItems at
                    // the same index, so an index with no entry throws, and the catch logs it with
                    // the chart only partly built.
                    for (int i = 0; i < _ConfigSettings.ChannelConfig.VoltageChannelItems.Count; i++)
                    {
                        // Configure Voltage series
                        if (_ConfigSettings.ChannelConfig.VoltageChannelItems[i].IsEnabled && ChartType != WaveformChartType.Current)
                        {
                            FastLineSeries voltageSeries = new FastLineSeries()
                            {
                                Uid = $"V{i + 1}",
                                Label = voltageChannelPrefix + GetLabel(MeterTableType.Voltage, i),
                                LegendIcon = ChartLegendIcon.Diamond,
                                XBindingPath = "Time",
                                YBindingPath = "Value",
                                Stroke = chartConfig.ChannelItems[i].VoltageTraceColor,
                                Interior = chartConfig.ChannelItems[i].VoltageTraceColor,
                            };

                            this.WaveformChartView.Series.Add(voltageSeries);
                        }
                    }

                    // Current series follow the same Uid and color-index rules with the prefix I;
                    // their legend letter is fixed rather than taken from settings.
                    for (int j = 0; j < _ConfigSettings.ChannelConfig.CurrentChannelItems.Count; j++)
                    {
                        if (_ConfigSettings.ChannelConfig.CurrentChannelItems[j].IsEnabled && ChartType != WaveformChartType.Voltage)
                        {
                            FastLineSeries currentSeries = new FastLineSeries()
                            {
                                Uid = $"I{j + 1}",
                                Label = "I" + GetLabel(MeterTableType.Current, j),
                                LegendIcon = ChartLegendIcon.Diamond,
                                XBindingPath = "Time",
                                YBindingPath = "Value",
                                Stroke = chartConfig.ChannelItems[j].CurrentTraceColor,
                                Interior = chartConfig.ChannelItems[j].CurrentTraceColor,
                            };
                            // Only the combined chart attaches current series to the right axis
                            // explicitly; in the current-only chart that axis is already the
                            // chart's main Y axis.
                            if (ChartType == WaveformChartType.VoltageAndCurrent)
                            {
                                currentSeries.YAxis = _RightYAxis;
                            }

                            this.WaveformChartView.Series.Add(currentSeries);
                        }
                    }

                    // Two empty lists are always created, whatever BIPlotType is, so UpdateData
                    // can index [0] and [1] for B1 and B2.
                    _BinaryPlotTraceData.Clear();
                    _BinaryPlotTraceData.Add(new ObservableCollection<BinaryInputPoint>());
                    _BinaryPlotTraceData.Add(new ObservableCollection<BinaryInputPoint>());

                    // Configure Binary input series
                    RangeAreaSeries bi1Series = new RangeAreaSeries()
                    {
                        Uid = "B1",
                        Label = "BI1",
                        LegendIcon = ChartLegendIcon.Diamond,
                        XBindingPath = "Time",
                        High = "Max",
                        Low = "Min",
                        Stroke = new SolidColorBrush(chartConfig.BinaryChannelItems[0].TraceColor) { Opacity = 1 },
                        Interior = new SolidColorBrush(chartConfig.BinaryChannelItems[0].TraceColor) { Opacity = 0.9 },
                        YAxis = _BinaryYAxis,
                        Opacity = 1,
                        ListenPropertyChange = true,
                        ItemsSource = _BinaryPlotTraceData[0],
                    };
                    // ListenPropertyChange lets changes to point properties redraw the series;
                    // UpdateData uses this when it only flips IOIsHigh on existing points.
                    bi1Series.SetBinding(ChartSeriesBase.IsSeriesVisibleProperty, new Binding() { Path = new PropertyPath("B1Visible"), Source = this, Mode = BindingMode.TwoWay });

                    RangeAreaSeries bi2Series = new RangeAreaSeries()
                    {
                        Uid = "B2",
                        Label = "BI2",
                        LegendIcon = ChartLegendIcon.Diamond,
                        XBindingPath = "Time",
                        High = "Max",
                        Low = "Min",
                        Stroke = new SolidColorBrush(chartConfig.BinaryChannelItems[1].TraceColor) { Opacity = 1 },
                        Interior = new SolidColorBrush(chartConfig.BinaryChannelItems[1].TraceColor) { Opacity = 0.9 },
                        YAxis = _BinaryYAxis,
                        Opacity = 1,
                        ListenPropertyChange = true,
                        ItemsSource = _BinaryPlotTraceData[1],
                    };
                    bi2Series.SetBinding(ChartSeriesBase.IsSeriesVisibleProperty, new Binding() { Path = new PropertyPath("B2Visible"), Source = this, Mode = BindingMode.TwoWay });

                    // Both binary series are built before this choice, but only the ones added
                    // here appear in Series. The others are never visited by UpdateData, and their
                    // point lists stay empty.
                    if (BIPlotType == BinaryInputPlotType.All)
                    {
                        this.WaveformChartView.Series.Add(bi1Series);
                        this.WaveformChartView.Series.Add(bi2Series);
                    }
                    else if (BIPlotType == BinaryInputPlotType.BI1 && chartConfig.BinaryChannelItems.Count > 0)
                    {
                        this.WaveformChartView.Series.Add(bi1Series);
                    }
                    else if (BIPlotType == BinaryInputPlotType.BI2 && chartConfig.BinaryChannelItems.Count > 1)
                    {
                        this.WaveformChartView.Series.Add(bi2Series);
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.LogError("MeterWaveformChartView:UpdateConfigurableChartStyles: Failed updating chart styles.", ex);
                }
            }));

            LogHelper.LogInfo("MeterWaveformChartView:UpdateConfigurableChartStyles:Update Completed");
            _Semaphore.Release();
        }

        /// <summary>
        /// Returns false without waiting when the view is hidden or the semaphore is taken
        /// (WaitAsync(0) does not block). Otherwise it returns true, even if plotting failed and
        /// the error was only logged.
        /// </summary>
        public async Task<bool> UpdateData(MeterData meterData)
        {
            // View updates are expensive, so only update when the view is visible
            if (!IsVisible)
            {
                return false;
            }
            if (!await _Semaphore.WaitAsync(0))
            {
                LogHelper.LogInfo($"MeterWaveformChartView:{ChartType}:Failed to update chart, resource in use.");
                return false;
            }

            LogHelper.LogInfo($"MeterWaveformChartView:{ChartType}:Update Started");
            // The elapsed time includes the wait for the Dispatcher as well as the plotting
            // itself.
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            await Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    double maxCurrentValue = 0;
                    double maxVoltageValue = 0;

                    // Only series that exist on the chart are visited, so disabled channels and
                    // unselected binary inputs get no data and add nothing to the peaks.
                    for (int i = 0; i < WaveformChartView.Series.Count; i++)
                    {
                        ChartSeries serie = WaveformChartView.Series[i];
                        string seriesName = serie.Uid;

                        // The first letter of the Uid picks the data list and the last digit picks
                        // the channel. For example, "I2" with three current channels binds
                        // CurrentChannelWaveformData[1].
                        bool isCurrentSeries = seriesName.StartsWith("I");
                        bool isVoltageSeries = seriesName.StartsWith("V");
                        bool isBinaryInputSeries = seriesName.StartsWith("B");
                        int indexOffset = -1;



                        // Multiple channels, see if active & find
                        if (seriesName.Length > 0 &&
                            int.TryParse(seriesName.Substring(seriesName.Length - 1), out indexOffset))
                        {
                            if (isVoltageSeries && indexOffset <= meterData.VoltageChannelWaveformData.Count)
                            {
                                serie.ItemsSource = meterData.VoltageChannelWaveformData[indexOffset - 1];
                                // The peak is the largest absolute sample over all visible voltage
                                // series, so the later symmetric ±range covers negative swings
                                // too. Empty channels are skipped, because Max throws on an empty
                                // sequence.
                                if (meterData.VoltageChannelWaveformData[indexOffset - 1].Count > 0 && serie.Visibility == Visibility.Visible)
                                {
                                    maxVoltageValue = Math.Max(meterData.VoltageChannelWaveformData[indexOffset - 1].Select(channelReading => Math.Abs(channelReading.Value)).Max(), maxVoltageValue);
                                }
                            }
                            else if (isCurrentSeries && indexOffset <= meterData.CurrentChannelWaveformData.Count)
                            {
                                serie.ItemsSource = meterData.CurrentChannelWaveformData[indexOffset - 1];
                                if (meterData.CurrentChannelWaveformData[indexOffset - 1].Count > 0 && serie.Visibility == Visibility.Visible)
                                {
                                    // Current peaks feed the right axis separately, since current
                                    // and voltage magnitudes differ.
                                    maxCurrentValue = Math.Max(meterData.CurrentChannelWaveformData[indexOffset - 1].Select(channelReading => Math.Abs(channelReading.Value)).Max(), maxCurrentValue);
                                }
                            }
                            else if (isBinaryInputSeries && indexOffset <= meterData.BinaryInputChannelWaveformData.Count)
                            {
                                // A change in sample count rebuilds the point list. An equal count
                                // only updates IOIsHigh on the existing points, which keeps their
                                // times and offsets. With All, BI1 sits at +15 and BI2 at -15
                                // (indexAdjustment is negated for input 2); with a single input
                                // the offset is 0.
                                if(_BinaryPlotTraceData[indexOffset - 1].Count != meterData.BinaryInputChannelWaveformData[indexOffset - 1].Count)
                                {
                                    int indexAdjustment = _BIPlotType == BinaryInputPlotType.All ? 15 : 0;
                                    if (indexOffset == 2) { indexAdjustment *= -1; }
                                    _BinaryPlotTraceData[indexOffset - 1].Clear();
                                    for (int j = 0; j < meterData.BinaryInputChannelWaveformData[indexOffset - 1].Count; j++)
                                    {
                                        WaveformSample sample = meterData.BinaryInputChannelWaveformData[indexOffset - 1][j];
                                        // Any positive sample value counts as high; zero or
                                        // negative counts as low.
                                        bool IOisHigh = sample.Value > 0;
                                        _BinaryPlotTraceData[indexOffset - 1].Add(new BinaryInputPoint(sample.Time, (double)indexAdjustment, IOisHigh));
                                    }
                                }
                                else
                                {
                                    for (int j = 0; j < meterData.BinaryInputChannelWaveformData[indexOffset - 1].Count; j++)
                                    {
                                        bool IOisHigh = meterData.BinaryInputChannelWaveformData[indexOffset - 1][j].Value > 0;
                                        _BinaryPlotTraceData[indexOffset - 1][j].IOIsHigh = IOisHigh;
                                    }
                                }
                            }
                        }
                    }

                    // Runs once after the loop, so each axis scales to the peak across all of its
                    // visible channels; with no data, both peaks are 0.
                    UpdateChartScaling(maxCurrentValue, maxVoltageValue);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError($"MeterWaveformChartView:{ChartType}:Error plotting waveform.", ex);
                }
            }));
            

            LogHelper.LogInfo($"MeterWaveformChartView:{ChartType}:Update Completed in {stopWatch.ElapsedMilliseconds} ms");
            _Semaphore.Release();
            return true;
        }

        /// <summary>
        /// Applies hysteresis: an axis is rescaled only when the new rounded limit exceeds its
        /// current maximum or drops below 85% of it. For example, with a maximum of 100, a new
        /// limit of 90 keeps ±100 (85 is not above 90), while a limit of 80 rescales to ±80.
        /// </summary>
        private void UpdateChartScaling(double currentMax, double voltageMax)
        {

            // Both stay null, so each rescale clears the axis interval and leaves tick spacing to
            // the chart.
            double? interval = null;
            double? baselineInterval = null;

            double? scaleVoltageAxis = ApplyScaleRounding(voltageMax, true);
            if(scaleVoltageAxis == null || _LeftYAxis.Maximum < scaleVoltageAxis || _LeftYAxis.Maximum * .85 > scaleVoltageAxis)
            {
                _LeftYAxis.Minimum = -scaleVoltageAxis;
                _LeftYAxis.Maximum = scaleVoltageAxis;
                _LeftYAxis.Interval = interval;
            }

            double? scaleCurrentAxis = ApplyScaleRounding(currentMax, false);
            if (scaleCurrentAxis == null || _RightYAxis.Maximum < scaleCurrentAxis || _RightYAxis.Maximum * .85 > scaleCurrentAxis)
            {
                _RightYAxis.Minimum = -scaleCurrentAxis;
                _RightYAxis.Maximum = scaleCurrentAxis;
                _RightYAxis.Interval = baselineInterval;
            }

            // Support part-of-0 scaling
            if (scaleVoltageAxis < 3 || (scaleVoltageAxis == null && voltageMax < 3))
            {
                // A range under 3 needs fractional tick labels, which "#,###" would round away, so
                // the format is cleared for default numeric labels.
                _LeftYAxis.LabelFormat = null;
            }
            else
            {
                _LeftYAxis.LabelFormat = "#,###";
            }
            if (scaleCurrentAxis < 3 || (scaleCurrentAxis == null && currentMax < 3))
            {
                _RightYAxis.LabelFormat = null;
            }
            else
            {
                _RightYAxis.LabelFormat = "#,###";
            }

        }

        /// <summary>
        /// Returns a positive limit in every branch, never null, so an axis never collapses to
        /// zero. Worked values: voltage 230 becomes 241.5, then 12×20+20 = 260; 480 becomes 504,
        /// then 10×50+50 = 550; current 5 becomes 5.25, then 2×2+2 = 6; 0.5 becomes 0.525, then
        /// 0.5+0.2 = 0.7; zero data gives 0.05 for voltage and 0.01 for current.
        /// </summary>
        private double? ApplyScaleRounding(double dataMax, bool isVoltage)
        {
            // Add 5% headroom above maximum on all scaling
            dataMax *= (1.05);

            if (dataMax >= 500)
            {
                // If above 500 round to nearest 50 and add another 50 for headroom
                return Math.Floor(dataMax / 50.0) * 50 + 50;
            }
            else if (dataMax >= 20)
            {
                // If above 20 round to nearest 20 and add another 20 for headroom
                return Math.Floor(dataMax / 20.0) * 20 + 20;
            }
            else if (dataMax >= 1)
            {
                // If above 1 round to nearest 2 and add another 2 for headroom
                return Math.Floor(dataMax / 2.0) * 2 + 2;
            }
            else if (dataMax >= .1)
            {
                // If above .1 round to nearest .05 and add another .2 for headroom
                return Math.Floor(dataMax * 20) / 20 + 0.2;
            }
            else if (isVoltage)
            {
                // Below .1 for voltage round to nearest .05 and add another .05 for headroom
                return Math.Floor(dataMax * 20) / 20 + 0.05;
            }
            else
            {
                // If above below .1 for current don't limit it through small percentage value
                return Math.Floor(dataMax * 100) / 100 + 0.01;
            }
        }

        /// <summary>
        /// Index 3 (the fourth channel) always takes Channel4Label. Other indexes take the phase
        /// label from the selected label set, or an empty string when the set is shorter than the
        /// index.
        /// </summary>
        private string GetLabel(MeterTableType meterTableType, int index)
        {
            string result = string.Empty;

            if (index == 3)
            {
                result = _App.CommonCollections.ConfigSettings.Channel4Label;
            }
            else
            {
                List<string> phaseLabels = _App.CommonCollections.ConfigSettings.PhaseLabelsByType[_App.CommonCollections.ConfigSettings.SelectedPhaseLabel];

                if (phaseLabels.Count > index)
                {
                    if (_App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == PhaseConfigSettings.VoltageWyeDelta.MeasLLDispLL &&
                        (meterTableType == MeterTableType.Voltage ||
                        meterTableType == MeterTableType.VoltageMinMax ||
                        meterTableType == MeterTableType.VoltageFreq))
                    {
                        // In MeasLLDispLL mode, voltage tables show line-to-line pairs, joining a
                        // label with the next one and wrapping at the end. With a three-entry
                        // list, index 2 pairs entry 2 with entry 0.
                        int nextIndex = (index + 1) >= phaseLabels.Count ? 0 : index + 1;

                        result = phaseLabels[index] + phaseLabels[nextIndex];
                    }
                    else
                    {
                        result = phaseLabels[index];
                    }
                }
            }

            return result;
        }
        #endregion IUpdatableContentView
    }
}
