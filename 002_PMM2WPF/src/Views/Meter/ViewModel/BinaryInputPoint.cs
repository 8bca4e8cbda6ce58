/*
 * Holds one sample of a binary input trace for binding: a time, a vertical offset that places its
 * lane, whether the input is high, and a label. Max and Min derive a band centred on the offset,
 * and the band is three times taller when the input is high.
 */
using PMM2.WPF.Classes.Helpers;

namespace PMM2.WPF.Views.Meter.ViewModel
{
    public class BinaryInputPoint : NotifyPropertyChangedBase
    {
        private double _Time;
        public double _Offset;
        private bool _IOIsHigh;
        private string _Label;

        /// <summary>
        /// yValue is stored as the offset. Label stays null until it is set.
        /// </summary>
        public BinaryInputPoint(double time, double yValue, bool ioIsHigh = false)
        {
            _Time = time;
            _Offset = yValue;
            _IOIsHigh = ioIsHigh;
        }
        public double Time
        {
            get => _Time;
            set
            {
                // Like the other setters, this raises PropertyChanged only when the value actually
                // differs.
                if (_Time != value)
                {
                    _Time = value;
                    NotifyPropertyChanged("Time");
                }
            }

        }
        public double Offset
        {
            get => _Offset;
            set
            {
                if (_Offset != value)
                {
                    _Offset = value;
                    NotifyPropertyChanged("Offset");
                }
            }

        }
        public bool IOIsHigh
        {
            get => _IOIsHigh;
            set
            {
                if (_IOIsHigh != value)
                {
                    // Max and Min both read IOIsHigh, so their names are raised as well and bound
                    // band edges redraw.
                    _IOIsHigh = value;
                    NotifyPropertyChanged("IOIsHigh");
                    NotifyPropertyChanged("Max");
                    NotifyPropertyChanged("Min");
                }
            }

        }
        /// <summary>
        /// Upper band edge. With an offset of 5, it is 6 when the input is low and 8 when it is
        /// high.
        /// </summary>
        public double Max
        {
            get
            {
                if (!IOIsHigh)
                {
                    return 1 + _Offset;
                }
                else
                {
                    return 3 + _Offset;
                }
            }
        }
        /// <summary>
        /// Lower band edge. With an offset of 5, it is 4 when low and 2 when high, so the band
        /// spans 2 units low and 6 units high.
        /// </summary>
        public double Min
        {
            get
            {
                if (!IOIsHigh)
                {
                    return -1 + _Offset;
                }
                else
                {
                    return -3 + _Offset;
                }
            }
        }
        public string Label
        {
            get => _Label;
            set
            {
                if (_Label != value)
                {
                    _Label = value;
                    NotifyPropertyChanged("Label");
                }
            }
        }
    }
}
