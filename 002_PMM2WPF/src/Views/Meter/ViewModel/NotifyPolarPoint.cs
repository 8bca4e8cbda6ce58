/*
 * Represents one point on a polar plot: a phase in degrees, a magnitude, tick visibility and a
 * label. It also derives the angles used to draw its tick and its text. The axis can be mirrored
 * and rotated, and both derived angles apply the mirroring before adding the offset. Setters raise
 * PropertyChanged only on real changes, and they also raise the names of any derived angle that
 * depends on them.
 */
using PMM2.WPF.Classes.Helpers;

namespace PMM2.WPF.Views.Meter.ViewModel
{
    public class NotifyPolarPoint : NotifyPropertyChangedBase
    {
        /// <summary>
        /// When set, this replaces the phase for the text angle only; the tick still follows the
        /// true phase.
        /// </summary>
        private double? _TextPhaseOverride;
        private bool _PhaseAxisIsInversed;
        private double _PhaseAxisOffset;
        private double _Phase;
        private double _Magnitude;
        private bool _TickVisible;
        private string _Label;
        public NotifyPolarPoint(double phase, double amplitude, bool tickVisible, bool phaseAxisIsInversed, double phaseAxisOffset)
        {
            // Values are assigned through the setters, so construction raises the same
            // notifications as later edits.
            Phase = phase;
            Magnitude = amplitude;
            TickVisible = tickVisible;
            PhaseAxisIsInversed = phaseAxisIsInversed;
            PhaseAxisOffset = phaseAxisOffset;
            // The backing field already defaults to null, so this assignment raises nothing.
            TextPhaseOverride = null;
        }
        public double? TextPhaseOverride
        {
            get => _TextPhaseOverride;
            set
            {
                if (_TextPhaseOverride != value)
                {
                    _TextPhaseOverride = value;
                    NotifyPropertyChanged("TextPhaseOverride");
                    // Only TextPhase depends on the override, so TickPhase is not raised.
                    NotifyPropertyChanged("TextPhase");
                }
            }
        }
        public bool PhaseAxisIsInversed
        {
            get => _PhaseAxisIsInversed;
            set
            {
                if (_PhaseAxisIsInversed != value)
                {
                    _PhaseAxisIsInversed = value;
                    NotifyPropertyChanged("PhaseAxisIsInversed");
                    NotifyPropertyChanged("TextPhase");
                    NotifyPropertyChanged("TickPhase");
                }
            }
        }
        public double PhaseAxisOffset
        {
            get => _PhaseAxisOffset;
            set
            {
                if (_PhaseAxisOffset != value)
                {
                    _PhaseAxisOffset = value;
                    NotifyPropertyChanged("PhaseAxisOffset");
                    NotifyPropertyChanged("TextPhase");
                    NotifyPropertyChanged("TickPhase");
                }
            }
        }
        public double Phase
        {
            get => _Phase;
            set
            {
                if (_Phase != value)
                {
                    _Phase = value;
                    NotifyPropertyChanged("Phase");
                    NotifyPropertyChanged("TextPhase");
                    NotifyPropertyChanged("TickPhase");
               }
            }
        }
        /// <summary>
        /// The mirrored angle is 360 minus the phase, and then the offset is added, with no wrap to
        /// 0–360. For example, phase 30, inverted, offset 90 gives 330 + 90 = 420. Not inverted, it
        /// gives 120.
        /// </summary>
        public double TickPhase
        {
            get
            {
                return (PhaseAxisIsInversed ? (360 - _Phase) : _Phase) + PhaseAxisOffset;
            }
        }
        public double TextPhase
        {
            get
            {
                // A null override falls back to the true phase.
                double rslt = TextPhaseOverride == null ? _Phase : (double)TextPhaseOverride;
                // This uses the same mirror-then-offset rule as TickPhase. For example, override
                // 45, inverted, offset 0 gives 315.
                return (PhaseAxisIsInversed ? (360 - rslt) : rslt) + PhaseAxisOffset;
            }
        }
        /// <summary>
        /// Magnitude does not feed either derived angle, so only its own name is raised.
        /// </summary>
        public double Magnitude
        {
            get => _Magnitude;
            set
            {
                if (_Magnitude != value)
                {
                    _Magnitude = value;
                    NotifyPropertyChanged("Magnitude");
                }
            }
        }
        public bool TickVisible
        {
            get => _TickVisible;
            set
            {
                if (_TickVisible != value)
                {
                    _TickVisible = value;
                    NotifyPropertyChanged("TickVisible");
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
