/*
 * Backs a timer settings view. Each binary input has a Start/Stop pair kept as exact opposites,
 * and each of three time units has its own stored value. TimeBinding is the single value the view
 * edits. Setting Unit (directly or through its description text in UnitBinding) copies that unit's
 * stored time into TimeBinding and picks the decimal precision. Editing TimeBinding writes back
 * only into the current unit's field. No conversion happens between units.
 */
using PMM2.WPF.Classes.Helpers;

namespace PMM2.WPF.ViewModels
{
    public class TimerViewModel : NotifyPropertyChangedBase
    {
        #region Private Variables
        private bool _BinaryInput1Start;
        private bool _BinaryInput1Stop;
        private bool _BinaryInput2Start;
        private bool _BinaryInput2Stop;
        private double _TimeSeconds;
        private double _TimeMilliseconds;
        private double _TimeCycles;
        private double _TimeBinding;
        private int _MaxDecimalDigits;
        private string _UnitBinding;
        private TimeUnit _Unit;
        #endregion

        #region Public Variables
        /// <summary>
        /// Setting either member of a Start/Stop pair sets the other to its negation and raises
        /// notifications for both, so the view always sees exactly one of them true.
        /// </summary>
        public bool BinaryInput1Start
        {
            get { return _BinaryInput1Start; }
            set
            {
                _BinaryInput1Start = value;
                _BinaryInput1Stop = !_BinaryInput1Start;
                NotifyPropertyChanged("BinaryInput1Start");
                NotifyPropertyChanged("BinaryInput1Stop");
            }
        }
        public bool BinaryInput1Stop
        {
            get { return _BinaryInput1Stop; }
            set
            {
                _BinaryInput1Stop = value;
                _BinaryInput1Start = !_BinaryInput1Stop;
                NotifyPropertyChanged("BinaryInput1Stop");
                NotifyPropertyChanged("BinaryInput1Start");
            }
        }

        public bool BinaryInput2Start
        {
            get { return _BinaryInput2Start; }
            set
            {
                _BinaryInput2Start = value;
                _BinaryInput2Stop = !_BinaryInput2Start;
                NotifyPropertyChanged("BinaryInput2Start");
                NotifyPropertyChanged("BinaryInput2Stop");
            }
        }

        public bool BinaryInput2Stop
        {
            get { return _BinaryInput2Stop; }
            set
            {
                _BinaryInput2Stop = value;
                _BinaryInput2Start = !_BinaryInput2Stop;
                NotifyPropertyChanged("BinaryInput2Stop");
                NotifyPropertyChanged("BinaryInput2Start");
            }
        }

        /// <summary>
        /// The three time fields are independent. With TimeSeconds 1.5 and TimeMilliseconds 250,
        /// switching to Milliseconds shows 250, and typing 300 leaves TimeSeconds at 1.5.
        /// </summary>
        public double TimeSeconds
        {
            get { return _TimeSeconds; }
            set
            {
                _TimeSeconds = value;
                NotifyPropertyChanged("TimeSeconds");
            }
        }
        public double TimeMilliseconds
        {
            get { return _TimeMilliseconds; }
            set
            {
                _TimeMilliseconds = value;
                NotifyPropertyChanged("TimeMilliseconds");
            }
        }
        public double TimeCycles
        {
            get { return _TimeCycles; }
            set
            {
                _TimeCycles = value;
                NotifyPropertyChanged("TimeCycles");
            }
        }

        public double TimeBinding
        {
            get { return _TimeBinding; }
            set
            {
                _TimeBinding = value;
                NotifyPropertyChanged("TimeBinding");

                // Writes the edited value back to the active unit's field. This setter never
                // touches Unit, so the Unit→TimeBinding→field chain cannot loop.
                switch (Unit)
                {
                    case TimeUnit.Seconds:
                        TimeSeconds = _TimeBinding;
                        break;
                    case TimeUnit.Milliseconds:
                        TimeMilliseconds = _TimeBinding;
                        break;
                    case TimeUnit.Cycles:
                        TimeCycles = _TimeBinding;
                        break;
                    default:
                        break;
                }
            }
        }

        public int MaxDecimalDigits
        {
            get { return _MaxDecimalDigits; }
            set
            {
                _MaxDecimalDigits = value;
                NotifyPropertyChanged("MaxDecimalDigits");
            }
        }
        public string UnitBinding
        {
            get { return _UnitBinding; }
            set
            {
                _UnitBinding = value;
                NotifyPropertyChanged("UnitBinding");
                // The description text must match one of TimeUnit's descriptions, as EnumHelper
                // resolves it to the enum value that drives all the unit logic.
                Unit = EnumHelper.GetValueFromDescription<TimeUnit>(_UnitBinding);
            }
        }

        public TimeUnit Unit
        {
            get { return _Unit; }
            set
            {
                _Unit = value;
                NotifyPropertyChanged("Unit");
                // _Unit is assigned before TimeBinding is set, so the TimeBinding setter stores
                // the value back into the new unit's field. Precision is 2 decimals for seconds, 3
                // for milliseconds and 0 for whole cycles.
                switch (_Unit)
                {
                    case TimeUnit.Seconds:
                        TimeBinding = _TimeSeconds;
                        MaxDecimalDigits = 2;
                        break;
                    case TimeUnit.Milliseconds:
                        TimeBinding = _TimeMilliseconds;
                        MaxDecimalDigits = 3;
                        break;
                    case TimeUnit.Cycles:
                        TimeBinding = _TimeCycles;
                        MaxDecimalDigits = 0;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        public TimerViewModel() : base()
        {
            // Sets both Start flags, and so both Stop flags, to their opposites, and notifies the
            // view of both.
            BinaryInput1Start = true;
            BinaryInput2Start = true;
            TimeSeconds = 0.0;
            TimeMilliseconds = 0.0;
            TimeCycles = 0.0;
            // Goes through UnitBinding so that Unit, TimeBinding and MaxDecimalDigits are all
            // initialized: Seconds gives TimeBinding 0.0 and 2 decimals.
            UnitBinding = EnumHelper.GetDescription(TimeUnit.Seconds);
        }

        public enum TimeUnit
        {
            Seconds,
            Milliseconds,
            Cycles
        }
    }
}
