/*
 * Draws live meter readings as a phasor diagram. Each enabled voltage and current channel becomes
 * a radial line from the center, plus a one-point tip series that carries an arrow and a text
 * label. UpdateConfigurableStyles rebuilds the axes, caption, legend colors and the whole series
 * list from configuration, binding each series to per-channel point collections made in the
 * constructor. UpdateData then only refills those collections, so a style update must have run
 * before data can appear. Both methods share a one-slot semaphore and do their work on the UI
 * dispatcher, and the tip-label handler reads the unscaled readings that UpdateData stores in two
 * display lists.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Views.Meter.ViewModel;
using Syncfusion.Licensing;
using Syncfusion.UI.Xaml.Charts;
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
using System.Windows.Media;
using System.Windows.Shapes;

namespace PMM2.WPF.Views.Meter
{
    /// <summary>
    /// Interaction logic for MeterPolarChartView.xaml
    /// </summary>
    public partial class MeterPolarChartView : UserControl, IUpdatableContentView
    {
        /// <summary>
        /// Legend built in code and docked at the bottom; its text color follows the configured
        /// label color on each style update.
        /// </summary>
        private ChartLegend _Legend;
        /// <summary>
        /// Angular axis of the polar chart. Its range, start angle and direction come from the
        /// phase convention, and GetPhaseAxisOffset reads them back for every plotted point.
        /// </summary>
        private NumericalAxis _PhaseAxis;
        /// <summary>
        /// Radial axis shared by volts and amps. It is hidden because currents and voltages are
        /// rescaled to one common radius, so its numbers would not read as either unit.
        /// </summary>
        private NumericalAxis _Voltage_CurrentAxis;

        /// <summary>
        /// Points for each voltage channel's radial line: an origin point and a tip point, plus a
        /// link point in the MeasLNDispLL mode.
        /// </summary>
        private ObservableCollection<NotifyPolarPointCollection> _VoltageData;
        /// <summary>
        /// A single tip point per voltage channel, drawn by the adorned series that shows the arrow
        /// and the reading label.
        /// </summary>
        private ObservableCollection<NotifyPolarPointCollection> _VoltageEndPointData;
        private ObservableCollection<NotifyPolarPointCollection> _CurrentData;
        private ObservableCollection<NotifyPolarPointCollection> _CurrentEndPointData;

        /// <summary>
        /// Unscaled amplitudes in channel order, rebuilt by each UpdateData. The tip-label handler
        /// reads them so labels show real readings rather than the scaled plot radius.
        /// </summary>
        private List<double> _VoltageDisplayList;
        private List<double> _CurrentDisplayList;

        /// <summary>
        /// Settings applied by the last style update, read by UpdateData and the label handler. It
        /// is assigned only inside the dispatched style callback.
        /// </summary>
        protected MeterConfigSettings _ConfigSettings;

        // Used to synchronize access to the chart.
        private readonly SemaphoreSlim _Semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Builds the legend, the axes and one point collection of each kind per configured channel
        /// item, then starts a style update. The collections are created only here, and every later
        /// loop indexes them by channel position, so their count fixes how many channels the view
        /// can hold.
        /// </summary>
        public MeterPolarChartView()
        {
            InitializeComponent();
            DataContext = this;

            App app = Application.Current as App;

            // ItemsPanel is taken from the chart's WrapPanelTemplate resource;
            // ToggleSeriesVisibility lets a click on a legend entry hide its series.
            _Legend = new ChartLegend()
            {
                Visibility = Visibility.Visible,
                DockPosition = ChartDock.Bottom,
                IconHeight = 16,
                IconWidth = 16,
                ToggleSeriesVisibility = true,
                FontSize = 16,
                FontWeight = FontWeights.Bold,
                ItemsPanel = PolarChartView.Resources["WrapPanelTemplate"] as ItemsPanelTemplate
            };
            PolarChartView.Legend = _Legend;
            
            
            _PhaseAxis = new NumericalAxis();
            _Voltage_CurrentAxis = new NumericalAxis();

            _VoltageData = new ObservableCollection<NotifyPolarPointCollection>();
            _VoltageEndPointData = new ObservableCollection<NotifyPolarPointCollection>();
            _CurrentData = new ObservableCollection<NotifyPolarPointCollection>();
            _CurrentEndPointData = new ObservableCollection<NotifyPolarPointCollection>();

            _VoltageDisplayList = new List<double>();
            _CurrentDisplayList = new List<double>();

            // One entry per channel item in the application's configuration;
            // UpdateConfigurableStyles loops over the same count.
            for (int i = 0; i < app.CommonCollections.ConfigSettings.ChartOptions.ChannelItems.Count; i++)
            {
                _VoltageData.Add(new NotifyPolarPointCollection());
                _VoltageEndPointData.Add(new NotifyPolarPointCollection());
                _CurrentData.Add(new NotifyPolarPointCollection());
                _CurrentEndPointData.Add(new NotifyPolarPointCollection());
            }

            // Not awaited, because the method is async void. The chart setup finishes later on the
            // dispatcher, after the constructor returns. The semaphore it takes at once makes an
            // early UpdateData drop its frame instead of running alongside it.
            UpdateConfigurableStyles(app.CommonCollections.ConfigSettings);

            // The axis instances are attached here; the queued style work configures these same
            // objects in place.
            PolarChartView.PrimaryAxis = _PhaseAxis;
            PolarChartView.SecondaryAxis = _Voltage_CurrentAxis;
            PolarChartView.Margin = new Thickness(0);
            PolarChartView.Padding = new Thickness(0);

        }

        /// <summary>
        /// Raised when the full-screen button is clicked, passing the button's sender and args
        /// through unchanged.
        /// </summary>
        public event EventHandler FullScreenClicked;
        private void FullScreenButton_Clicked(object sender, EventArgs e)
        {
            FullScreenClicked?.Invoke(sender, e);
        }


        /// <summary>
        /// Interface Function
        /// Forces setup function to rerun, and reload resources
        /// </summary>
        public async void UpdateConfigurableStyles(MeterConfigSettings configSettings)
        {
            // Waits asynchronously for the semaphore, so a style change queues behind a running
            // update instead of being dropped as UpdateData frames are.
            await _Semaphore.WaitAsync();
            
            try
            {
                // All chart work runs inside this callback on the UI thread. Awaiting the
                // operation keeps the semaphore held until the callback, including the series
                // rebuild, has finished.
                await Dispatcher.BeginInvoke(new Action(() =>
                {
                    LogHelper.LogInfo("MeterPolarChartView:UpdateConfigurableChartStyles:Update Started");

                    // Stored before anything else, because the label handler and UpdateData read
                    // labels, channel settings and the phase config from this field.
                    _ConfigSettings = configSettings;

                    ChartOptions co = _ConfigSettings.ChartOptions;
                    PhaseConfigSettings pcs = _ConfigSettings.PhaseConfig;

                    _Legend.Foreground = (SolidColorBrush)co.LabelColor;
                    PolarConventionLabel.Foreground = (SolidColorBrush)co.LabelColor;

                    // Builds the caption as rotation text, a space, then convention text. A
                    // convention or rotation outside the listed cases leaves its part empty.
                    string PhaseConventionString = "";
                    switch (pcs.Convention)
                    {
                        case PhaseConfigSettings.PhaseConvention.ThreeSixtyLead:
                            PhaseConventionString = AppResources.PhaseConfigView_Lead_ToggleButton;
                            break;
                        case PhaseConfigSettings.PhaseConvention.ThreeSixtyLag:
                            PhaseConventionString = AppResources.PhaseConfigView_Lag_ToggleButton;
                            break;
                        case PhaseConfigSettings.PhaseConvention.OneEighty:
                            PhaseConventionString = "±180°";
                            break;
                    }
                    string RotationString = "";
                    switch (pcs.Rotation)
                    {
                        case PhaseConfigSettings.RotationDirection.CCW:
                            RotationString = AppResources.PhaseConfigView_Ccw_ToggleButton;
                            break;
                        case PhaseConfigSettings.RotationDirection.CW:
                            RotationString = AppResources.PhaseConfigView_Cw_ToggleButton;
                            break;
                    }
                    PolarConventionLabel.Content = RotationString + " " + PhaseConventionString;

                    PolarChartView.Background = new SolidColorBrush(co.BackgroundColor);

                    //chart style setup
                    Style lsLine = new Style(typeof(Line));
                    // Axis lines and tick marks share one style in the axis color; grid lines get
                    // their own style in the grid color.
                    lsLine.Setters.Add(new Setter(Shape.StrokeProperty, new SolidColorBrush(co.AxisColor)));
                    Style GridLineStyle = new Style(typeof(Line));
                    GridLineStyle.Setters.Add(new Setter(Shape.StrokeProperty, new SolidColorBrush(co.GridColor)));
                    // Tick labels use the axis color, while axis headers use the label color.
                    LabelStyle lsAxis = new LabelStyle
                    {
                        Foreground = (SolidColorBrush)co.AxisColor
                    };

                    LabelStyle lsLabel = new LabelStyle
                    {
                        Foreground = (SolidColorBrush)co.LabelColor
                    };

                    ChartAxis axis;
                    
                    //"x-axis" is phase
                    axis = _PhaseAxis;
                    axis.Name = "XAxis";
                    axis.ShowGridLines = true;
                    axis.AxisLineStyle = lsLine;
                    axis.MajorGridLineStyle = GridLineStyle;
                    axis.MajorTickLineStyle = lsLine;
                    // Ticks and grid lines fall every 15 degrees; PhaseAxis_LabelCreated then
                    // blanks every label that is not a multiple of 45.
                    _PhaseAxis.Interval = 15;
                    axis.LabelStyle = lsAxis;
                    axis.LabelCreated += PhaseAxis_LabelCreated;
                    axis.HeaderStyle = lsLabel;
                    axis.Header = AppResources.MeterPolarChart_Phase;

                    // Sets range, start angle and direction. In both 0-360 modes an XAxis0 of 0
                    // starts at Angle0, otherwise at Angle180. Lag is inversed for clockwise and
                    // lead for counter-clockwise, so the two run opposite ways for the same
                    // rotation setting.
                    switch(pcs.Convention)
                    {
                        case PhaseConfigSettings.PhaseConvention.ThreeSixtyLag:
                            _PhaseAxis.Minimum = 0;
                            _PhaseAxis.Maximum = 360;
                            _PhaseAxis.PolarAngle = (int)pcs.XAxis0 == 0 ? ChartPolarAngle.Angle0 : ChartPolarAngle.Angle180;
                            _PhaseAxis.IsInversed = pcs.Rotation == PhaseConfigSettings.RotationDirection.CW;
                            break;
                        case PhaseConfigSettings.PhaseConvention.ThreeSixtyLead:
                            _PhaseAxis.Minimum = 0;
                            _PhaseAxis.Maximum = 360;
                            _PhaseAxis.PolarAngle = (int)pcs.XAxis0 == 0 ? ChartPolarAngle.Angle0 : ChartPolarAngle.Angle180;
                            _PhaseAxis.IsInversed = pcs.Rotation == PhaseConfigSettings.RotationDirection.CCW;
                            break;
                        // The ±180 mode reverses the start-angle choice: an XAxis0 of 0 gives
                        // Angle180, otherwise Angle0. It is inversed only for counter-clockwise
                        // rotation. A rotation value other than CW or CCW leaves the previous
                        // angle and direction in place.
                        case PhaseConfigSettings.PhaseConvention.OneEighty:
                            _PhaseAxis.Minimum = -180;
                            _PhaseAxis.Maximum = 180;

                            if (pcs.Rotation == PhaseConfigSettings.RotationDirection.CCW)
                            {
                                _PhaseAxis.IsInversed = true;
                                _PhaseAxis.PolarAngle = (int)pcs.XAxis0 == 0 ? ChartPolarAngle.Angle180 : ChartPolarAngle.Angle0;
                            }
                            else if (pcs.Rotation == PhaseConfigSettings.RotationDirection.CW)
                            {
                                _PhaseAxis.IsInversed = false;
                                _PhaseAxis.PolarAngle = (int)pcs.XAxis0 == 0 ? ChartPolarAngle.Angle180 : ChartPolarAngle.Angle0;
                            }
                            break;
                    }

                    
                    //"y-axis" is amplitude V&A
                    axis = _Voltage_CurrentAxis;
                    axis.Name = "YAxis";
                    // The radial minimum is fixed at 0; each UpdateData sets the maximum from the
                    // largest reading.
                    _Voltage_CurrentAxis.Minimum = 0;
                    _Voltage_CurrentAxis.Visibility = Visibility.Hidden;
                    axis.ShowGridLines = true;
                    axis.AxisLineStyle = lsLine;
                    axis.MajorGridLineStyle = GridLineStyle;
                    axis.MajorTickLineStyle = lsLine;
                    axis.LabelStyle = lsAxis;
                    // Grid rings fall every 20 units of the scaled magnitude.
                    _Voltage_CurrentAxis.Interval = 20;
                    axis.TickLinesPosition = AxisElementPosition.Inside;
                    axis.HeaderStyle = lsLabel;
                    axis.Header = AppResources.MeterPolarChart_VoltageAnCurrent;

                    // Series building has its own catch, so a failure here is logged after the
                    // axis settings above have already taken effect.
                    try
                    {
                        //clear existing
                        PolarChartView.Series.Clear();

                        // Letter appended to voltage labels; current labels use a fixed A instead.
                        string vaAppend = _ConfigSettings.VoltageCharLabelLetter;

                        // The voltage pass runs first, so in the series list all voltage pairs
                        // come before all current pairs.
                        for (int i = 0; i < co.ChannelItems.Count; i++)
                        {
                            //clear prior endpoint data
                            _VoltageEndPointData[i].Collection.Clear();

                            //populate voltage channel data
                            string Channel = _ConfigSettings.GetPhaseLabelFromList(i);

                            // A disabled voltage channel gets no series. Its collections remain
                            // and UpdateData may still fill them, but nothing is bound to them.
                            if (_ConfigSettings.ChannelConfig.VoltageChannelItems[i].IsEnabled)
                            {
                                // Radial line series, bound to the channel's origin and tip points
                                // and shown in the legend under the channel label, drawn thick and
                                // semi-transparent.
                                PolarSeries polarLineSeries = new PolarSeries()
                                {
                                    Label = vaAppend + Channel,
                                    LegendIcon = ChartLegendIcon.Line,
                                    ShowTooltip = false,
                                    EnableAnimation = false,
                                    IsClosed = false,
                                    DrawType = ChartSeriesDrawType.Line,
                                    Opacity = 0.7,
                                    ItemsSource = _VoltageData[i].Collection,
                                    XBindingPath = "Phase",
                                    YBindingPath = "Magnitude",
                                    Interior = (SolidColorBrush)co.ChannelItems[i].VoltageTraceColor,
                                    StrokeThickness = 6,
                                };
                                PolarChartView.Series.Add(polarLineSeries);

                                // Tip series, which plots the single end point and carries the
                                // arrow symbol and the reading label.
                                PolarSeries polarScatterSeries = new PolarSeries();
                                // Bound to the line series' Visibility, so hiding the line from
                                // the legend hides its tip too; the tip itself is kept out of the
                                // legend.
                                polarScatterSeries.SetBinding(VisibilityProperty, new Binding("Visibility")
                                {
                                    Source = polarLineSeries
                                });
                                polarScatterSeries.VisibilityOnLegend = Visibility.Collapsed;
                                polarScatterSeries.ShowTooltip = false;
                                polarScatterSeries.EnableAnimation = true;
                                polarScatterSeries.IsClosed = false;
                                polarScatterSeries.DrawType = ChartSeriesDrawType.Line;
                                polarScatterSeries.ItemsSource = _VoltageEndPointData[i].Collection;
                                polarScatterSeries.XBindingPath = "Phase";
                                polarScatterSeries.YBindingPath = "Magnitude";
                                polarScatterSeries.Interior = (SolidColorBrush)co.ChannelItems[i].VoltageTraceColor;
                                polarScatterSeries.AdornmentsInfo = new ChartAdornmentInfo();
                                polarScatterSeries.AdornmentsInfo.ShowLabel = true;
                                polarScatterSeries.AdornmentsInfo.LabelPosition = AdornmentsLabelPosition.Center;
                                polarScatterSeries.AdornmentsInfo.ShowConnectorLine = true;
                                polarScatterSeries.AdornmentsInfo.FontSize = 16;
                                // The format starts with the channel label and ends with the
                                // voltage letter. EndPointSeries_DataMarkerLabelCreated reads its
                                // first character to find the channel and its last to tell voltage
                                // from current, then replaces it.
                                polarScatterSeries.AdornmentsInfo.SegmentLabelFormat = Channel + " #.#" + vaAppend;
                                polarScatterSeries.AdornmentsInfo.Background = new SolidColorBrush(Colors.Transparent);
                                polarScatterSeries.AdornmentsInfo.Foreground = (SolidColorBrush)co.ChannelItems[i].VoltageTraceColor;
                                // Voltage tip markers are shown when the wye/delta setting equals
                                // zero, or for channel index 3 and above. In any other mode the
                                // first three channels get no marker.
                                polarScatterSeries.AdornmentsInfo.ShowMarker = _ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == 0 || i >= 3;
                                polarScatterSeries.AdornmentsInfo.SymbolTemplate = PolarChartView.Resources["ArrowTemplate"] as DataTemplate;
                                // Label margin and rotation follow the Margin and TextRotation
                                // properties of the channel's tip collection, so they can change
                                // without rebuilding the series.
                                BindingOperations.SetBinding(polarScatterSeries.AdornmentsInfo, ChartAdornmentInfoBase.MarginProperty, new Binding("Margin")
                                {
                                    Source = _VoltageEndPointData[i]
                                });
                                BindingOperations.SetBinding(polarScatterSeries.AdornmentsInfo, ChartAdornmentInfoBase.LabelRotationAngleProperty, new Binding("TextRotation")
                                {
                                    Source = _VoltageEndPointData[i]
                                });
                                polarScatterSeries.AdornmentLabelCreated += EndPointSeries_DataMarkerLabelCreated;
                                // Lets the series redraw when an existing point's properties
                                // change, which AddOrUpdateDataPoint depends on when it updates
                                // points in place.
                                polarScatterSeries.ListenPropertyChange = true;
                                PolarChartView.Series.Add(polarScatterSeries);
                            }
                        }


                        //current channel data setup
                        for (int i = 0; i < co.ChannelItems.Count; i++)
                        {
                            // Same construction for currents, keyed on each current channel's own
                            // enabled flag.
                            _CurrentEndPointData[i].Collection.Clear();

                            string Channel = _ConfigSettings.GetPhaseLabelFromList(i);

                            // Current tips never set ShowMarker or ShowConnectorLine, and have no
                            // wye/delta rule.
                            if (_ConfigSettings.ChannelConfig.CurrentChannelItems[i].IsEnabled)
                            {
                                PolarSeries polarLineSeries = new PolarSeries()
                                {
                                    Label = "I" + Channel,
                                    LegendIcon = ChartLegendIcon.Line,
                                    ShowTooltip = false,
                                    EnableAnimation = false,
                                    IsClosed = false,
                                    DrawType = ChartSeriesDrawType.Line,
                                    Opacity = 0.7,
                                    ItemsSource = _CurrentData[i].Collection,
                                    XBindingPath = "Phase",
                                    YBindingPath = "Magnitude",
                                    Interior = (SolidColorBrush)co.ChannelItems[i].CurrentTraceColor,
                                    StrokeThickness = 6,
                                };
                                PolarChartView.Series.Add(polarLineSeries);

                                PolarSeries polarScatterSeries = new PolarSeries();
                                polarScatterSeries.SetBinding(VisibilityProperty, new Binding("Visibility")
                                {
                                    Source = polarLineSeries
                                });
                                polarScatterSeries.VisibilityOnLegend = Visibility.Collapsed;
                                polarScatterSeries.ShowTooltip = false;
                                polarScatterSeries.EnableAnimation = true;
                                polarScatterSeries.IsClosed = false;
                                polarScatterSeries.DrawType = ChartSeriesDrawType.Line;
                                polarScatterSeries.ItemsSource = _CurrentEndPointData[i].Collection;
                                polarScatterSeries.XBindingPath = "Phase";
                                polarScatterSeries.YBindingPath = "Magnitude";
                                polarScatterSeries.Interior = (SolidColorBrush)co.ChannelItems[i].CurrentTraceColor;
                                polarScatterSeries.AdornmentsInfo = new ChartAdornmentInfo();
                                polarScatterSeries.AdornmentsInfo.ShowLabel = true;
                                polarScatterSeries.AdornmentsInfo.LabelPosition = AdornmentsLabelPosition.Center;
                                polarScatterSeries.AdornmentsInfo.FontSize = 16;
                                // The fixed A suffix is what marks these labels as current in the
                                // label handler.
                                polarScatterSeries.AdornmentsInfo.SegmentLabelFormat = Channel + " #.#A";
                                polarScatterSeries.AdornmentsInfo.Background = new SolidColorBrush(Colors.Transparent);
                                polarScatterSeries.AdornmentsInfo.Foreground = (SolidColorBrush)co.ChannelItems[i].CurrentTraceColor;
                                polarScatterSeries.AdornmentsInfo.SymbolTemplate = PolarChartView.Resources["ArrowTemplate"] as DataTemplate;
                                BindingOperations.SetBinding(polarScatterSeries.AdornmentsInfo, ChartAdornmentInfoBase.MarginProperty, new Binding("Margin")
                                {
                                    Source = _CurrentEndPointData[i]
                                });
                                BindingOperations.SetBinding(polarScatterSeries.AdornmentsInfo, ChartAdornmentInfoBase.LabelRotationAngleProperty, new Binding("TextRotation")
                                {
                                    Source = _CurrentEndPointData[i]
                                });
                                polarScatterSeries.AdornmentLabelCreated += EndPointSeries_DataMarkerLabelCreated;
                                polarScatterSeries.ListenPropertyChange = true;
                                PolarChartView.Series.Add(polarScatterSeries);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError("MeterPolarChartView:UpdateConfigurableChartStyles: Failed udpating configurable chart styles.",ex);
                    }
                }), null);
            }
            catch (Exception ex)
            {
                LogHelper.LogError("MeterPolarChartView:UpdateConfigurableChartStyles: Failed udpating configurable chart styles.",ex);
            }

            // Released after the awaited dispatcher work, including when that work logged an
            // error, so the next update can proceed.
            _Semaphore.Release();

        }

        /// <summary>
        /// Runs once per phase-axis label. Numeric labels that are not multiples of 45 are blanked,
        /// so with the 15-degree interval 30 and 60 disappear while 45 and 90 stay. In the ±180
        /// range, -180 is shown as 180, the same direction as the +180 end. Non-numeric labels pass
        /// through unchanged.
        /// </summary>
        private void PhaseAxis_LabelCreated(object sender, LabelCreatedEventArgs e)
        {
            if(Double.TryParse((string)e.AxisLabel.LabelContent,out double phase))
            {
                if (phase % 45 != 0)
                {
                    e.AxisLabel.LabelContent = "";
                }
                if(phase == -180)
                {
                    e.AxisLabel.LabelContent = "180";
                }
            }
        }

        //changes data label content post bind
        private void EndPointSeries_DataMarkerLabelCreated(object sender, AdornmentLabelCreatedEventArgs e)
        {
            // UpdateConfigurableStyles built this format as channel label, number pattern and unit
            // letter.
            string CurrentLabelFormat = e.AdornmentLabel.SegmentLabelFormat;

            // Only the first character is taken as the phase label, so lookups can match only
            // single-character labels; an empty format yields an empty label.
            string PhaseValue = CurrentLabelFormat.Length > 0 ? CurrentLabelFormat.First().ToString() : "";
            int ndx = _ConfigSettings.GetChannelNdxOfPhaseLabel(PhaseValue);

            // Any format not ending in 'A' counts as voltage; an empty format counts as current.
            bool isVoltage = CurrentLabelFormat.Length > 0 ?
                                    CurrentLabelFormat.Last() != 'A' :
                                    false;


            // A negative index means no channel matched, and the label keeps its pattern.
            if(ndx >= 0)
            {
                if (isVoltage)
                {
                    // The bound check covers frames where UpdateData has not yet filled the list
                    // that far.
                    if(ndx < _VoltageDisplayList.Count)
                    {
                        // Single quotes turn the whole format into a literal, so the label shows
                        // this text instead of the plotted, scaled value. A reading of 120.34 with
                        // letter V ends in 120.3V.
                        e.AdornmentLabel.SegmentLabelFormat = String.Format("'{0} {1:F1}{2}'",
                            PhaseValue, _VoltageDisplayList[ndx], _ConfigSettings.VoltageCharLabelLetter);
                    }
                }
                else
                {
                    if (ndx < _CurrentDisplayList.Count)
                    {
                        e.AdornmentLabel.SegmentLabelFormat = String.Format("'{0} {1:F1}A'",
                            PhaseValue, _CurrentDisplayList[ndx]);
                    }
                }
            }
        }

        /// <summary>
        /// Interface Function
        /// </summary>
        public async Task<bool> UpdateData(MeterData meterData)
        {
            // Hidden views and null data are skipped and reported as false.
            if (!IsVisible || meterData == null)
                return false;

            // Wait(0) does not block: if a style update or an earlier frame holds the semaphore,
            // this frame is dropped and false is returned.
            if (!_Semaphore.Wait(0))
            {
                LogHelper.LogInfo("MeterPolarChartView:UpdateChart:Failed to update chart, resource in use.");
                return false;
            }

            // Runs on the UI thread because it changes bound collections and axis properties.
            // Awaiting keeps the semaphore held until the work finishes.
            await Dispatcher.BeginInvoke(new Action(() => 
            {
                try
                {
                    Stopwatch timer = new Stopwatch();
                    timer.Start();

                    ChartOptions co = _ConfigSettings.ChartOptions;
                    PhaseConfigSettings pcs = _ConfigSettings.PhaseConfig;
                    
                    // Missing amplitudes count as 0. An empty channel list makes Max throw, which
                    // the catch below logs.
                    double maxVoltage = meterData.VoltageChannelData.Max(voltage => { return voltage.Amplitude == null ? 0 : (double)voltage.Amplitude; });
                    double maxCurrent = meterData.CurrentChannelData.Max(current => { return current.Amplitude == null? 0 : (double)current.Amplitude; });

                    //scale each to max value seen
                    double VaScale = maxVoltage >= maxCurrent || maxVoltage == 0 ? 1.0 : maxCurrent / maxVoltage;
                    // The smaller group is scaled up to the larger group's peak. Max voltage 120
                    // and max current 5 give VaScale 1 and ViScale 120 / 5 = 24, so a 5 A current
                    // is drawn at radius 120 and the axis maximum becomes 132. A zero maximum
                    // keeps its scale at 1 and so avoids dividing by zero.
                    double ViScale = maxCurrent > maxVoltage || maxCurrent == 0 ? 1.0 : maxVoltage / maxCurrent;

                    //vectors in volt and am used for annotation from primary channel indexing
                    _VoltageDisplayList.Clear();
                    // Cleared each frame; AppendLNVector refills both lists in channel order.
                    _CurrentDisplayList.Clear();

                    //chart scales based on channel data from y axis
                    _Voltage_CurrentAxis.Maximum = maxVoltage >= maxCurrent ? maxVoltage * 1.1 : maxCurrent * 1.1;

                    //graph data
                    //voltages
                    for (int i = 0; i < meterData.VoltageChannelData.Count; i++)
                    {
                        // Each voltage channel's points are cleared and rebuilt, so
                        // AddOrUpdateDataPoint appends fresh points this frame.
                        _VoltageData[i].Collection.Clear();
                        _VoltageEndPointData[i].Collection.Clear();

                        // Line-to-neutral and line-to-line modes both draw each channel as its own
                        // radial vector, and MeasLNDispLL also links the tips. Any other setting
                        // leaves the channel cleared and draws nothing.
                        switch (_ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta)
                        {
                            case PhaseConfigSettings.VoltageWyeDelta.MeasLNDispLN:
                                AppendLNVector(isVoltage: true, i, VaScale, meterData.VoltageChannelData[i]);
                                break;
                            case PhaseConfigSettings.VoltageWyeDelta.MeasLLDispLL:
                                AppendLNVector(isVoltage: true, i, VaScale, meterData.VoltageChannelData[i]);
                                break;
                            case PhaseConfigSettings.VoltageWyeDelta.MeasLNDispLL:
                                AppendLNVector(isVoltage: true, i, VaScale, meterData.VoltageChannelData[i]);
                                
                                // From the second channel on, the previous channel's line gets one
                                // more point at the target tip, so its trace runs origin, own tip,
                                // next tip. From index 3 on, the target is channel 0's tip, so at
                                // i = 3 the triangle over channels 0, 1 and 2 closes.
                                if(i > 0)
                                {
                                    int phaseNdx = i < 3 ? i : 0;
                                   
                                    int prevNdx = i - 1;

                                    // When that channel had no amplitude its tip collection stayed
                                    // empty, and no link is drawn for it.
                                    NotifyPolarPoint phasePoint = _VoltageEndPointData[phaseNdx].Collection.FirstOrDefault();
                                    if (phasePoint == null) { break; }
                                    _VoltageData[prevNdx].Collection.Add(new NotifyPolarPoint(phasePoint.Phase, phasePoint.Magnitude,
                                                                                        false, _PhaseAxis.IsInversed, GetPhaseAxisOffset()));

                                    // A tip farther out than half the largest reading is pulled in
                                    // by a factor of 1.5, after the link point has copied its full
                                    // magnitude. The line still reaches the true tip while only
                                    // the arrow and label move inward: with a peak of 120, a tip
                                    // at 90 moves to 60.
                                    if (phasePoint.Magnitude > Math.Max(maxVoltage, maxCurrent) / 2)
                                    {
                                        phasePoint.Magnitude = phasePoint.Magnitude / 1.5;
                                    }
                                }
                                break;
                        }
                    }

                    //currents
                    for (int i = 0; i < meterData.CurrentChannelData.Count; i++)
                    {
                        // Currents have no wye/delta handling, and each channel is drawn as a
                        // single radial vector.
                        _CurrentData[i].Collection.Clear();
                        _CurrentEndPointData[i].Collection.Clear();
                        AppendLNVector(isVoltage: false, i, ViScale, meterData.CurrentChannelData[i]);
                    }

                    LogHelper.LogInfo(String.Format("MeterPolarChartView:UpdateChart:Completed in {0} ms",timer.ElapsedMilliseconds));
                
                }
                catch(Exception ex)
                {
                    LogHelper.LogError("$MeterPolarChartView:UpdateChart:Failed updating chart.",ex);
                }

            }),null);

            // Reached after the dispatched work finishes, whether or not it logged an error, so
            // true means the frame was processed, not that it succeeded.
            _Semaphore.Release();
            return true;
        }

        /// <summary>
        /// Adds one channel's vector: a display reading, a two-point radial line from the center
        /// and a one-point tip. UpdateData clears the collections first; the points go to indexes 0
        /// and 1 of the line and index 0 of the tip.
        /// </summary>
        private void AppendLNVector(
                            bool isVoltage,
                            int channelNdx,
                            double magnitudeScale,
                            ChannelVector channelVector)
        {
            // A channel without an amplitude draws nothing and adds a zero display reading to keep
            // channel positions. UpdateData has already cleared its collections, so it disappears
            // for that frame.
            if (channelVector.Amplitude == null)
            {
                (isVoltage ? _VoltageDisplayList : _CurrentDisplayList).Add(0);
                return;
            }

            // Only the plotted radius is scaled, and the display lists keep the raw amplitude. The
            // phase reading is treated as 0-360 lag and translated to the configured convention
            // before plotting.
            double scaledMag = magnitudeScale * (double)channelVector.Amplitude;

            //convert meter data to active ViewOption convention 
            double phase = PhaseConfigSettings.TranslatePhase(
                PhaseConfigSettings.PhaseConvention.ThreeSixtyLag,
                _ConfigSettings.PhaseConfig.Convention,
                (double)channelVector.PhaseAngle);

            // Readings are added in channel order, one per channel. The tip label handler indexes
            // these lists by channel position.
            if (isVoltage) //save off for annotation row display
                _VoltageDisplayList.Add((double)channelVector.Amplitude);
            else
                _CurrentDisplayList.Add((double)channelVector.Amplitude);

            // Origin point at the same phase with magnitude 0, so the line runs straight out from
            // the center; its tick is hidden.
            AddOrUpdateDataPoint(isVoltage ? _VoltageData[channelNdx].Collection : _CurrentData[channelNdx].Collection, 0, phase, 0, false);
            // Second line point at the scaled magnitude; together with the origin it forms the
            // radial line.
            AddOrUpdateDataPoint(isVoltage ? _VoltageData[channelNdx].Collection : _CurrentData[channelNdx].Collection, 1, phase, scaledMag, false);
            // The tip point is the only one with its tick visible, and the tip series adorns it
            // with the arrow and label.
            AddOrUpdateDataPoint(isVoltage ? _VoltageEndPointData[channelNdx].Collection : _CurrentEndPointData[channelNdx].Collection, 0, phase, scaledMag, true);
        }

        /// <summary>
        /// Reuses the point at the index when it exists, updating its fields in place so
        /// property-change listeners redraw it; otherwise it appends a new point. Either way the
        /// point gets the current axis inversion and offset. An index more than one past the end
        /// still appends, so the point lands at Count rather than at that index.
        /// </summary>
        private void AddOrUpdateDataPoint(ObservableCollection<NotifyPolarPoint> collection,int index, double x, double y, bool visible)
        {
            if (collection.Count <= index)
            {
                collection.Add(new NotifyPolarPoint(x, y, visible, _PhaseAxis.IsInversed, GetPhaseAxisOffset()));
                return;
            }

            collection[index].Phase = x;
            collection[index].Magnitude = y;
            collection[index].TickVisible = visible;
            collection[index].PhaseAxisIsInversed = _PhaseAxis.IsInversed;
            collection[index].PhaseAxisOffset = GetPhaseAxisOffset();
        }

        /// <summary>
        /// Turns the axis start angle into degrees and adds 180 when the axis maximum is 180, which
        /// is the ±180 range. In ±180 mode with XAxis0 of 0 the angle is Angle180, giving 180 + 180
        /// = 360, while a 0-360 axis at Angle0 gives 0. Any angle not listed falls to 0.
        /// </summary>
        private double GetPhaseAxisOffset()
        {
            double offset;
            switch (_PhaseAxis.PolarAngle)
            {
                case ChartPolarAngle.Angle0:
                default:
                    offset = 0;
                    break;
                case ChartPolarAngle.Angle90:
                    offset = 90;
                    break;
                case ChartPolarAngle.Angle180:
                    offset = 180;
                    break;
                case ChartPolarAngle.Angle270:
                    offset = 270;
                    break;
            }

            if (_PhaseAxis.Maximum == 180)
            {
                offset += 180;
            }//else normal range 0-360; keep inside axis
            
            return offset;
        }
    }
}
