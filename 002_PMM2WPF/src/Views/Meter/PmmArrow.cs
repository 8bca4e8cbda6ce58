/*
 * Draws a small filled triangle for a Syncfusion chart adornment and turns the element to the
 * phase angle of the series' most recent polar point.
 */
using PMM2.WPF.LocalizationResources;
using Syncfusion.UI.Xaml.Charts;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Collections.ObjectModel;
using PMM2.WPF.Classes;
using System.Windows.Controls;
using PMM2.WPF.Views.Meter.ViewModel;
using Syncfusion.Licensing;

namespace PMM2.WPF.Views.Meter
{
    public class PmmArrow : FrameworkElement
    {
        protected override void OnRender(System.Windows.Media.DrawingContext dc)
        {
            try
            {
                ChartAdornment adornment = DataContext as ChartAdornment;
                ObservableCollection<NotifyPolarPoint> notifyPolarPoints = adornment.Series.ItemsSource as ObservableCollection<NotifyPolarPoint>;
                // Drawing happens only for a positive Y value on a series whose items are an
                // ObservableCollection of NotifyPolarPoint; anything thrown here, such as a null
                // adornment or an empty collection, is caught and nothing is drawn.
                if (adornment.YData > 0 && notifyPolarPoints != null)
                {
                    NotifyPolarPoint pp = notifyPolarPoints.Last();
                    // The closed triangle has its tip at (4,0) and a base 20 units tall at x = -6,
                    // so it points along +x before rotation.
                    Point pt = new Point(4, 0);
                    LineSegment[] lineSegments = new LineSegment[2];
                    lineSegments[0] = new LineSegment(new Point(-6, 10), true);
                    lineSegments[1] = new LineSegment(new Point(-6, -10), true);
                    PathFigure pathFig = new PathFigure(pt, lineSegments, true);
                    PathFigure[] pathFigs = { pathFig };
                    PathGeometry pathGeo = new PathGeometry(pathFigs);
                    dc.DrawGeometry(adornment.Interior, null, pathGeo);
                    RotateTransform rotateTransform = new RotateTransform();
                    // The angle comes from the last point in the collection, not from the
                    // adornment's own point, and is read in degrees around the element's origin.
                    rotateTransform.Angle = pp.TickPhase;
                    this.RenderTransform = rotateTransform;
                }

            }
            catch { }
        }
    }
}
