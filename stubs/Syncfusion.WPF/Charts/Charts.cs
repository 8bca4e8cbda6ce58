// Stand-in for the Syncfusion WPF suite (written from the callers in 002): the chart controls.
// Plain WPF elements that hold what the views set on them and draw nothing of their own.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Charts
{
    #region Enumerations

    public enum ChartDock { Top, Bottom }

    public enum AxisElementPosition { Inside, Outside }

    public enum ChartPolarAngle { Angle0, Angle90, Angle180, Angle270 }

    public enum ChartLegendIcon { Line, Diamond }

    public enum ChartSeriesDrawType { Line }

    public enum AdornmentsLabelPosition { Center }

    #endregion

    #region Chart

    /// <summary>
    /// The chart element: its legend, its two axes, its series and its behaviours.
    /// </summary>
    public class SfChart : Control
    {
        public object Legend { get; set; }

        public ChartAxis PrimaryAxis { get; set; }

        public ChartAxis SecondaryAxis { get; set; }

        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();

        public ChartBehaviorsCollection Behaviors { get; } = new ChartBehaviorsCollection();
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    public class ChartBehaviorsCollection : ObservableCollection<ChartBehavior>
    {
    }

    public abstract class ChartBehavior : DependencyObject
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnableSelectionZooming { get; set; }

        public bool EnableZoomingToolBar { get; set; }

        public double StrokeThickness { get; set; }
    }

    public class ChartLegend : ItemsControl
    {
        public ChartDock DockPosition { get; set; }

        public double IconHeight { get; set; }

        public double IconWidth { get; set; }

        public bool ToggleSeriesVisibility { get; set; }
    }

    #endregion

    #region Axes

    /// <summary>
    /// Text style of axis labels and headers.
    /// </summary>
    public class LabelStyle : DependencyObject
    {
        public Brush Foreground { get; set; }

        public double FontSize { get; set; }
    }

    public class ChartAxis : Control
    {
        public object Header { get; set; }

        public LabelStyle HeaderStyle { get; set; }

        public LabelStyle LabelStyle { get; set; }

        /// <summary>
        /// Format of the label values; null for the default format.
        /// </summary>
        public string LabelFormat { get; set; }

        public AxisElementPosition LabelsPosition { get; set; }

        public AxisElementPosition TickLinesPosition { get; set; }

        public bool ShowGridLines { get; set; }

        /// <summary>
        /// Styles of type Line for the axis line, the grid lines and the tick lines.
        /// </summary>
        public Style AxisLineStyle { get; set; }

        public Style MajorGridLineStyle { get; set; }

        public Style MajorTickLineStyle { get; set; }

        public bool IsInversed { get; set; }

        public ChartPolarAngle PolarAngle { get; set; }

        public bool OpposedPosition { get; set; }

        /// <summary>
        /// Raised for each label the axis creates; this stand-in draws no labels.
        /// </summary>
        public event EventHandler<LabelCreatedEventArgs> LabelCreated;
    }

    /// <summary>
    /// An axis over numbers; a null bound or interval lets the axis choose it.
    /// </summary>
    public class NumericalAxis : ChartAxis
    {
        public double? Minimum { get; set; }

        public double? Maximum { get; set; }

        public double? Interval { get; set; }
    }

    public class ChartAxisLabel
    {
        public object LabelContent { get; set; }
    }

    public class LabelCreatedEventArgs : EventArgs
    {
        public ChartAxisLabel AxisLabel { get; set; }
    }

    #endregion

    #region Series

    public abstract class ChartSeriesBase : Control
    {
        /// <summary>
        /// Whether the series is shown; the legend toggles it, and views bind it two-way.
        /// </summary>
        public static readonly DependencyProperty IsSeriesVisibleProperty =
            DependencyProperty.Register(nameof(IsSeriesVisible), typeof(bool), typeof(ChartSeriesBase),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsSeriesVisible
        {
            get { return (bool)GetValue(IsSeriesVisibleProperty); }
            set { SetValue(IsSeriesVisibleProperty, value); }
        }

        public object ItemsSource { get; set; }

        /// <summary>
        /// Name of the item property that gives the X value.
        /// </summary>
        public string XBindingPath { get; set; }

        public string Label { get; set; }

        public Brush Interior { get; set; }

        public bool ShowTooltip { get; set; }

        /// <summary>
        /// Whether the series follows property changes of its items.
        /// </summary>
        public bool ListenPropertyChange { get; set; }
    }

    public abstract class ChartSeries : ChartSeriesBase
    {
        public ChartLegendIcon LegendIcon { get; set; }

        public Visibility VisibilityOnLegend { get; set; }

        public bool EnableAnimation { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }
    }

    /// <summary>
    /// A series that can carry labels and markers at its points.
    /// </summary>
    public abstract class AdornmentSeries : ChartSeries
    {
        public ChartAdornmentInfo AdornmentsInfo { get; set; }

        /// <summary>
        /// Raised for each point label the series creates; this stand-in draws no labels.
        /// </summary>
        public event EventHandler<AdornmentLabelCreatedEventArgs> AdornmentLabelCreated;
    }

    public abstract class CartesianSeries : AdornmentSeries
    {
        /// <summary>
        /// The Y axis of this series; null for the chart's secondary axis.
        /// </summary>
        public ChartAxis YAxis { get; set; }
    }

    public abstract class XyDataSeries : CartesianSeries
    {
        public string YBindingPath { get; set; }
    }

    public class ColumnSeries : XyDataSeries
    {
    }

    public class FastLineSeries : XyDataSeries
    {
    }

    public class RangeAreaSeries : CartesianSeries
    {
        /// <summary>
        /// Names of the item properties that give the upper and lower values.
        /// </summary>
        public string High { get; set; }

        public string Low { get; set; }
    }

    public class PolarSeries : AdornmentSeries
    {
        public string YBindingPath { get; set; }

        public bool IsClosed { get; set; }

        public ChartSeriesDrawType DrawType { get; set; }
    }

    #endregion

    #region Adornments

    public abstract class ChartAdornmentInfoBase : Control
    {
        public static readonly DependencyProperty LabelRotationAngleProperty =
            DependencyProperty.Register(nameof(LabelRotationAngle), typeof(double), typeof(ChartAdornmentInfoBase),
                new PropertyMetadata(0d));

        public double LabelRotationAngle
        {
            get { return (double)GetValue(LabelRotationAngleProperty); }
            set { SetValue(LabelRotationAngleProperty, value); }
        }

        public bool ShowLabel { get; set; }

        public AdornmentsLabelPosition LabelPosition { get; set; }

        public bool ShowConnectorLine { get; set; }

        public string SegmentLabelFormat { get; set; }

        public bool ShowMarker { get; set; }

        public DataTemplate SymbolTemplate { get; set; }
    }

    public class ChartAdornmentInfo : ChartAdornmentInfoBase
    {
    }

    /// <summary>
    /// The data context of a marker drawn at a point of a series.
    /// </summary>
    public class ChartAdornment
    {
        public ChartSeriesBase Series { get; set; }

        public double YData { get; set; }

        public Brush Interior { get; set; }
    }

    public class ChartAdornmentLabel
    {
        public string SegmentLabelFormat { get; set; }
    }

    public class AdornmentLabelCreatedEventArgs : EventArgs
    {
        public ChartAdornmentLabel AdornmentLabel { get; set; }
    }

    #endregion
}
