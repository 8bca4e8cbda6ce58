/*
 * An X/Y pair that raises a change notification for each coordinate whose value actually changes,
 * for use as a bindable point.
 */
using PMM2.WPF.Classes.Helpers;

namespace PMM2.WPF.Views.Harmonics.ViewModel
{
    public class NotifyPoint : NotifyPropertyChangedBase
    {
        private double _X;
        private double _Y;
        public NotifyPoint(double x,double y)
        {
            // Fields start at 0, so a zero coordinate raises nothing here; NaN always notifies
            // because NaN != NaN.
            this.X = x;
            this.Y = y; 
        }
        public double X
        {
            get { return _X; }
            set
            {
                if (_X != value)
                {
                    _X = value;
                    NotifyPropertyChanged(nameof(X));
                }
            }
        }
        public double Y
        {
            get { return _Y; }
            set
            {
                if (_Y != value)
                {
                    _Y = value;
                    NotifyPropertyChanged(nameof(Y));
                }
            }
        }
    }
}
