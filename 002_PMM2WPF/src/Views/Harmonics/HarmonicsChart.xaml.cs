/*
 * Plots up to four channels of harmonic magnitudes as column series on a Syncfusion chart, showing
 * either voltage or current harmonics. The constructor builds four fixed 51-point collections
 * bound to four series, so later updates only rewrite point Y values instead of replacing data
 * sources. The setter methods change the chart type, full-screen flags or channel enables, then
 * rerun the styling and series refresh, while UpdateData copies meter readings into the points. A
 * single SemaphoreSlim with a count of one serialises these paths, and chart changes after
 * construction are marshalled to the UI thread through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syncfusion.UI.Xaml.Charts;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.Views.Harmonics.ViewModel;

namespace PMM2.WPF.Views.Harmonics
{
    /// <summary>
    /// Interaction logic for HarmonicsChart.xaml
    /// </summary>
    public partial class HarmonicsChart : UserControl, IUpdatableContentView
    {
        /// <summary>
        /// Allows one holder at a time. SemaphoreSlim is not reentrant, so a method holding it may
        /// only call helpers that don't wait on it, such as UpdateChartSeries, and must release it
        /// before calling UpdateConfigurableStyles.
        /// </summary>
        private readonly SemaphoreSlim _Semaphore = new SemaphoreSlim(1, 1);
        private App _App;

        /// <summary>
        /// Chart Object.
        /// </summary>
        private ChartLegend _Legend;
        private NumericalAxis _PrimaryAxis;
        private NumericalAxis _YAxis;
        /// <summary>
        /// Indexed in step with _HarmonicsCollection and _ChannelEnables; entry i is bound to
        /// collection i.
        /// </summary>
        private List<ColumnSeries> _SeriesList; //range from 0 to 3

        private ChartZoomPanBehavior _ChartZoomBehavior;
        private HarmonicsChartType _ChartType;
        /// <summary>
        /// Its Count of four sets how many channels the update loops walk, and SetChartChannel
        /// ignores any index at or beyond it.
        /// </summary>
        private List<bool> _ChannelEnables;
        private bool _FullScreenButtonVisible;
        private bool _FullScreenMode;
        /// <summary>
        /// One inner collection per channel, each holding 51 points with X fixed at 0 to 50. The
        /// series bind to these instances, so they are updated in place and never replaced.
        /// </summary>
        private ObservableCollection<ObservableCollection<NotifyPoint>> _HarmonicsCollection;


        public enum HarmonicsChartType { Voltage, Current }
        public HarmonicsChartType ChartType { get { return this._ChartType; } }
        public event EventHandler FullScreenClicked;
        /// <summary>
        /// Set by the first UpdateData whose dispatched body runs, so the direct series rebuild
        /// there happens only once.
        /// </summary>
        private bool _Initialized;

        public HarmonicsChart()
        {
            InitializeComponent();

            // Lets the XAML bind to this control's own members.
            this.DataContext = this;
            this._App = ((App)System.Windows.Application.Current);

            // Setup the legend
            _Legend = new ChartLegend
            {
                Visibility = Visibility.Visible,
                DockPosition = ChartDock.Top,
                IconHeight = 16,
                IconWidth = 16,
                ToggleSeriesVisibility = true,
                FontSize = 16,
                FontWeight = FontWeights.Bold
            };
            ChartView.Legend = _Legend;

            // The X range of 0 to 50 matches the 51 harmonic orders filled below.
            _PrimaryAxis = new NumericalAxis { ShowGridLines = false, Minimum = 0, Maximum = 50 };
            _YAxis = new NumericalAxis { ShowGridLines = true, Minimum = 0 };
            this._HarmonicsCollection = new ObservableCollection<ObservableCollection<NotifyPoint>>
                                        {
                                            new  ObservableCollection<NotifyPoint>(),
                                            new  ObservableCollection<NotifyPoint>(),
                                            new  ObservableCollection<NotifyPoint>(),
                                            new  ObservableCollection<NotifyPoint>()
                                        };

            // Creates 51 points per channel for orders 0 through 50, all starting at Y = 0.
            for (var i = 0; i < 51; i++)
            {
                _HarmonicsCollection[0].Add(new NotifyPoint(i, 0));
                _HarmonicsCollection[1].Add(new NotifyPoint(i, 0));
                _HarmonicsCollection[2].Add(new NotifyPoint(i, 0));
                _HarmonicsCollection[3].Add(new NotifyPoint(i, 0));
            }
            // Create each series in the chart.
            this._SeriesList = new List<ColumnSeries>
            {
                new ColumnSeries
                {
                    // Placeholder label; UpdateChartSeries overwrites every series label with the
                    // channel name.
                    Label = "Voltage",
                    XBindingPath = "X",
                    YBindingPath = "Y",
                    ListenPropertyChange = true,
                    ShowTooltip = true,
                    ItemsSource = _HarmonicsCollection[0]
                },
                new ColumnSeries
                {
                    Label = "Voltage",
                    XBindingPath = "X",
                    YBindingPath = "Y",
                    ListenPropertyChange = true,
                    ShowTooltip = true,
                    ItemsSource = _HarmonicsCollection[1]
                },
                new ColumnSeries
                {
                    Label = "Voltage",
                    XBindingPath = "X",
                    YBindingPath = "Y",
                    ListenPropertyChange = true,
                    ShowTooltip = true,
                    ItemsSource = _HarmonicsCollection[2]
                },
                new ColumnSeries
                {
                    Label = "Voltage",
                    XBindingPath = "X",
                    YBindingPath = "Y",
                    ListenPropertyChange = true,
                    ShowTooltip = true,
                    ItemsSource = _HarmonicsCollection[3]
                }
            };

            ChartView.PrimaryAxis = _PrimaryAxis;
            ChartView.SecondaryAxis = _YAxis;

            this._ChartType = HarmonicsChartType.Voltage;
            // Only channel 0 starts enabled. The list length of four also fixes how far the
            // channel loops run.
            this._ChannelEnables = new List<bool> { true, false, false, false };
            this._FullScreenButtonVisible = false;
            this._FullScreenMode = false;

            _ChartZoomBehavior = new ChartZoomPanBehavior
            {
                EnableSelectionZooming = true,
                StrokeThickness = 2,
                EnableZoomingToolBar = true
            };
            ChartView.Behaviors.Add(this._ChartZoomBehavior);
            // Applies colors, headers and series from the current config settings. It is async
            // void, so the constructor returns before the work finishes.
            UpdateConfigurableStyles(this._App.CommonCollections.ConfigSettings);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions. The
        /// fields change under the lock, and the lock is released before restyling because
        /// UpdateConfigurableStyles takes the same lock.
        /// </summary>
        public async void SetChartType(HarmonicsChartType chartType, bool fullScreenButtonVisible)
        {
            await _Semaphore.WaitAsync();
            this._FullScreenButtonVisible = fullScreenButtonVisible;
            this._ChartType = chartType;
            _Semaphore.Release();
            this.UpdateConfigurableStyles(this._App.CommonCollections.ConfigSettings);
        }

        public async void SetChartChannel(int channelIndex, bool state)
        {
            await _Semaphore.WaitAsync();
            // Indexes of four or more are ignored, and the lock is still released below.
            if (this._ChannelEnables.Count > channelIndex)
            {
                this._ChannelEnables[channelIndex] = state;
                // UpdateChartSeries does not take the semaphore, so it is safe to call here while
                // the lock is held.
                await UpdateChartSeries(this._App.CommonCollections.ConfigSettings);
            }

            _Semaphore.Release();
        }

        private void FullScreenButton_Clicked(object sender, RoutedEventArgs e)
        {
            this.FullScreenClicked?.Invoke(sender, e);
        }

        /// <summary>
        /// Follows the same pattern as SetChartType: store the flag under the lock, release it,
        /// then restyle.
        /// </summary>
        public async void SetFullScreenMode(bool fullScreenMode)
        {
            await _Semaphore.WaitAsync();
            this._FullScreenMode = fullScreenMode;
            _Semaphore.Release();
            this.UpdateConfigurableStyles(this._App.CommonCollections.ConfigSettings);
        }

        public async void UpdateConfigurableStyles(Classes.Settings.MeterConfigSettings settings)
        {
            await _Semaphore.WaitAsync();
            try
            {
                LogHelper.LogInfo("HarmonicsChart:UpdateConfigurableChartStyles:Update Started");
                // Awaiting the DispatcherOperation keeps the semaphore held until the UI-thread
                // styling has run.
                await this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var opts = settings.ChartOptions;

                    FullScreenButton.Visibility = this._FullScreenButtonVisible ? Visibility.Visible : Visibility.Collapsed;

                    // Zoom toolbar and selection zooming, enabled in the constructor, are switched
                    // off on every restyle.
                    this._ChartZoomBehavior.EnableZoomingToolBar = false;
                    this._ChartZoomBehavior.EnableSelectionZooming = false;
                    this._Legend.Foreground = (SolidColorBrush)opts.LabelColor;
                    this.ChartGrid.Background = (SolidColorBrush)opts.BackgroundColor;
                    this.ChartView.Background = (SolidColorBrush)opts.BackgroundColor;

                    // One line style is shared by the axis line and major ticks of both axes,
                    // while grid lines get a separate style in the grid color.
                    var lineAxis = new Style(typeof(System.Windows.Shapes.Line));
                    lineAxis.Setters.Add(new Setter(System.Windows.Shapes.Line.StrokeProperty, new SolidColorBrush(opts.AxisColor)));
                    var gridAxis = new Style(typeof(System.Windows.Shapes.Line));
                    gridAxis.Setters.Add(new Setter(System.Windows.Shapes.Line.StrokeProperty, new SolidColorBrush(opts.GridColor)));

                    var labelAxis = new LabelStyle();
                    labelAxis.Foreground = opts.AxisColor;
                    labelAxis.FontSize = 16;

                    this._PrimaryAxis.AxisLineStyle = lineAxis;
                    this._PrimaryAxis.MajorGridLineStyle = gridAxis;
                    this._PrimaryAxis.MajorTickLineStyle = lineAxis;
                    this._PrimaryAxis.LabelStyle = labelAxis;
                    this._PrimaryAxis.HeaderStyle = new LabelStyle { FontSize = 16, Foreground = opts.LabelColor };
                    this._PrimaryAxis.Header = LocalizationResources.AppResources.HarmonicChart_HarmonicOrder;
                    this._PrimaryAxis.Margin = new Thickness(0, 0, 50, 0);
                    this._YAxis.AxisLineStyle = lineAxis;
                    this._YAxis.MajorGridLineStyle = gridAxis;
                    this._YAxis.MajorTickLineStyle = lineAxis;
                    this._YAxis.LabelStyle = labelAxis;
                    this._YAxis.HeaderStyle = new LabelStyle { FontSize = 16, Foreground = opts.LabelColor };
                    // The Y-axis header follows the current chart type, so a type change only
                    // shows here after a restyle.
                    this._YAxis.Header = this._ChartType == HarmonicsChartType.Voltage ?
                                                    LocalizationResources.AppResources.HarmonicChart_Voltage :
                                                    LocalizationResources.AppResources.HarmonicChart_Current;
                }));
                // Runs after the styling completes, while the lock is still held.
                await this.UpdateChartSeries(settings);
                LogHelper.LogInfo("HarmonicsChart:UpdateConfigurableChartStyles:Update Completed");
            }
            catch (Exception ex)
            {
                LogHelper.LogError("HarmonicsChart:UpdateConfigurableChartStyles: Failed updating chart styles.", ex);
            }

            // Released after the catch, so a failure in styling still frees the lock.
            _Semaphore.Release();
        }

        /// <summary>
        /// The caller must already hold the semaphore, because this method does not take it. It
        /// clears the chart's series and re-adds all four, with labels and colors for the current
        /// chart type.
        /// </summary>
        private async Task UpdateChartSeries(Classes.Settings.MeterConfigSettings settings)
        {
            var opts = settings.ChartOptions;

            await this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    ChartView.Series.Clear();

                    // Phase labels are looked up by the selected label type. The first three
                    // channels use them, and channel index 3 uses Channel4Label.
                    var channelLabels = settings.PhaseLabelsByType[settings.SelectedPhaseLabel];
                    for (var i = 0; i < this._ChannelEnables.Count; i++)
                    {
                        switch (_ChartType)
                        {
                            case HarmonicsChartType.Voltage:
                                _SeriesList[i].Label = settings.VoltageCharLabelLetter + (i < 3 ? channelLabels[i] : settings.Channel4Label);
                                _SeriesList[i].Interior = (SolidColorBrush)opts.ChannelItems[i].VoltageTraceColor;
                                ChartView.Series.Add(_SeriesList[i]);
                                break;
                            case HarmonicsChartType.Current:
                                _SeriesList[i].Label = "I" + (i < 3 ? channelLabels[i] : settings.Channel4Label);
                                _SeriesList[i].Interior = (SolidColorBrush)opts.ChannelItems[i].CurrentTraceColor;
                                ChartView.Series.Add(_SeriesList[i]);
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError($"HarmonicsChart:UpdateChartSeries:Failed updating chart series.", ex);
                }
            }));
        }

        /// <summary>
        /// Returns false without doing any work when the control is hidden or another operation
        /// holds the lock. Otherwise it copies the reading on the UI thread and returns true only
        /// if the copy finished without an exception.
        /// </summary>
        public async Task<bool> UpdateData(MeterData meterData)
        {
            var updatedChart = false;
            if(!IsVisible)
                return (updatedChart);
            // Wait(0) tests the lock without blocking, so a busy chart skips this reading instead
            // of queueing behind it.
            if (!_Semaphore.Wait(0))
            {
                LogHelper.LogInfo($"HarmonicsChart:{ChartType}:Failed to update chart, resource in use.");
                return updatedChart;
            }

            LogHelper.LogInfo($"HarmonicsChart:{ChartType}:Update Started");
            // Times the update for the completion log line.
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            await this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    List<HarmonicData> harmonics = null;

                    switch (this._ChartType)
                    {
                        case HarmonicsChartType.Voltage:
                            harmonics = meterData.VoltageChannelHarmonics;
                            break;
                        case HarmonicsChartType.Current:
                            harmonics = meterData.CurrentChannelHarmonics;
                            break;
                    }

                    // A null harmonics list from the meter data skips all copying and the series
                    // setup below.
                    for (var i = 0; harmonics != null && i < this._ChannelEnables.Count; i++)
                    {
                        // Channels missing from the reading keep their previous values; with three
                        // channel entries, channel 3 is left unchanged.
                        if (harmonics.Count > i)
                        {
                            // Walks all 51 points and zeroes any order the reading lacks, so a
                            // reading with 40 values sets points 0–39 and zeroes 40–50.
                            for (var j = 0; j < _HarmonicsCollection[i].Count; j++)
                            {
                                if (j < harmonics[i].Harmonics.Count)
                                {
                                    // ListenPropertyChange on the series lets this in-place Y
                                    // change redraw the column.
                                    _HarmonicsCollection[i][j].Y = harmonics[i].Harmonics[j];
                                }
                                else
                                {
                                    _HarmonicsCollection[i][j].Y = 0;
                                }
                            }
                        }
                    }

                    // The first successful pass re-adds the four series directly, without touching
                    // their labels or colors.
                    if (!_Initialized)
                    {
                        ChartView.Series.Clear();
                        for (var i = 0; harmonics != null && i < this._ChannelEnables.Count; i++)
                        {
                            ChartView.Series.Add(_SeriesList[i]);
                        }
                        _Initialized = true;
                    }

                    // Set inside the dispatched action and read after the await, so it is true
                    // only if the copy reached this point.
                    updatedChart = true;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError($"HarmonicsChart:{ChartType}:Error plotting.", ex);
                }
            }));

            LogHelper.LogInfo($"HarmonicsChart:{ChartType}:Update Completed in {stopWatch.ElapsedMilliseconds} ms");
            // Released on every path that acquired the lock, because exceptions inside the
            // dispatched action are caught there.
            _Semaphore.Release();
            return updatedChart;
        }
    }
}
