/*
 * Manages the list of measurement timers and the rules that tie each timer's controls to its mode
 * and its start and stop conditions. The Timers setter moves the collection-changed handler from
 * the old collection to the new one, so adding or removing a timer raises a full refresh
 * notification for this object. The condition and mode handlers take 1-based timer numbers and
 * toggle whether a timer's channel selectors, or the timers after it, can be enabled.
 * UpdatePhaseLabelsForTimer refreshes the display text of analog start and stop channels from the
 * app's phase references.
 */
using PMM2.WPF.Classes.Helpers;
using System.Windows;
using System;
using System.Collections.Specialized;
using System.Linq;

namespace PMM2.WPF.Classes.Settings
{
    public class TimerConfigSettings : NotifyPropertyChangedBase
    {
        private App _App;

        public TimerUnit Unit { get; set; }

        protected NotifyCollection<Timer> _Timers;
        public NotifyCollection<Timer> Timers
        {
            get { return _Timers; }
            set
            {
                // Unhooking the old collection first stops a replaced list from still raising
                // notifications on this object.
                if (_Timers != null)
                {
                    _Timers.CollectionChanged -= Timers_CollectionChanged;
                }
                _Timers = value;
                if (_Timers != null)
                {
                    _Timers.CollectionChanged += Timers_CollectionChanged;
                }
                NotifyPropertyChanged(string.Empty);
            }
        }

        private void Timers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(string.Empty);
        }

        private GridLength _TimerGridRowHeight;
        public GridLength TimerGridRowHeight
        {
            get { return _TimerGridRowHeight; }
            set
            {
                _TimerGridRowHeight = value;
                NotifyPropertyChanged(nameof(TimerGridRowHeight));
            }
        }

        public TimerConfigSettings(App app)
        {
            _App = app;
            // A GridLength built from a plain number is a fixed height of 50 device-independent
            // pixels.
            TimerGridRowHeight = new GridLength(50);
            // Starts with an empty collection; InitializeTimerConfig fills it.
            Timers = new NotifyCollection<Timer>();
        }

        public void InitializeTimerConfig()
        {
            // Creates exactly ten timers numbered 1 to 10 in order, so a timer's number is its
            // list index plus one, which the 1-based methods below rely on. The setter has already
            // raised a refresh before the extra notification that follows.
            Timers =  new NotifyCollection<Timer>() { new Timer(1, _App), new Timer(2, _App), new Timer(3, _App), new Timer(4, _App), new Timer(5, _App),
                                                                   new Timer(6, _App), new Timer(7, _App), new Timer(8, _App), new Timer(9, _App), new Timer(10, _App) };
            NotifyPropertyChanged(string.Empty);
        }

        /// <summary>
        /// For each timer with an analog start or stop source, looks up the phase reference by the
        /// channel's ReferenceID and copies its display text into the matching binding. A negative
        /// index means no match and leaves the binding unchanged. The final notification refreshes
        /// all bound timer properties at once.
        /// </summary>
        public void UpdatePhaseLabelsForTimer()
        {
            for (int i = 0; i < _App.CommonCollections.ConfigSettings.TimerConfig.Timers.Count; i++)
            {
                // Start TimerChannel phase reference update
                if (_App.CommonCollections.ConfigSettings.TimerConfig.Timers[i].IsTimerSourceAnalog(StartStop.Start))
                {
                    int index = _App.CommonCollections.ConfigSettings.GetNdxOfPhaseReferencID(Timers[i].StartChannel.ReferenceID);
                    if (index >= 0)
                    {
                        Timers[i].StartChannelBinding = _App.CommonCollections.ConfigSettings.PhaseReferences[index].ReferenceDisplay;
                    }
                }
                // Stop TimerChannel phase reference update
                if (_App.CommonCollections.ConfigSettings.TimerConfig.Timers[i].IsTimerSourceAnalog(StartStop.Stop))
                {
                    int index = _App.CommonCollections.ConfigSettings.GetNdxOfPhaseReferencID(Timers[i].StopChannel.ReferenceID);
                    if (index >= 0)
                    {
                        Timers[i].StopChannelBinding = _App.CommonCollections.ConfigSettings.PhaseReferences[index].ReferenceDisplay;
                    }
                }
            }
            NotifyPropertyChanged(string.Empty);
        }

        /// <summary>
        /// timerNumber is 1-based and must lie between 1 and Timers.Count, or the indexer throws.
        /// Software disables the chosen channel selector, both binary-input conditions and both
        /// analog conditions make the selector follow the timer's enable flag, and Empty changes
        /// nothing.
        /// </summary>
        public void TimerConditionChanged(int timerNumber, StartStop startStop)
        {
            TimerCondition timerCondition;
            if (startStop == StartStop.Start)
            {
                timerCondition = Timers[timerNumber - 1].StartCondition;
            }
            else
            {
                timerCondition = Timers[timerNumber - 1].StopCondition;
            }
            switch (timerCondition)
            {
                case TimerCondition.BinaryInputHigh:
                    TimerNotSetToSoftware(timerNumber, startStop);
                    break;
                case TimerCondition.BinaryInputLow:
                    TimerNotSetToSoftware(timerNumber, startStop);
                    break;
                case TimerCondition.AnalogZero:
                    TimerNotSetToSoftware(timerNumber, startStop);
                    break;
                case TimerCondition.AnalogNonZero:
                    TimerNotSetToSoftware(timerNumber, startStop);
                    break;
                case TimerCondition.Software:
                    TimerSetToSoftware(timerNumber, startStop);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// OneShot and Accumulate free the timers after this one, Sequence locks them, and Empty
        /// changes nothing.
        /// </summary>
        public void TimerModeChanged(int timerNumber)
        {
            switch (Timers[timerNumber - 1].Mode)
            {
                case TimerMode.OneShot:
                    TimerNotSetToSequence(timerNumber);
                    break;
                case TimerMode.Accumulate:
                    TimerNotSetToSequence(timerNumber);
                    break;
                case TimerMode.Sequence:
                    TimerSetToSequence(timerNumber);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The loop starts at index timerNumber, which is the timer after the 1-based timerNumber,
        /// so every later timer is locked. For example, putting timer 3 in Sequence marks timers 4
        /// to 10 as not enableable, and each is marked as updated.
        /// </summary>
        public void TimerSetToSequence(int timerNumber)
        {
            for (int i = timerNumber; i < Timers.Count; i++)
            {
                Timers[i].TimerCanBeEnabled = false;
                Timers[i].MarkAsUpdated();
            }
        }

        /// <summary>
        /// Covers the same range as TimerSetToSequence; every later timer becomes enableable again
        /// and is marked as updated.
        /// </summary>
        public void TimerNotSetToSequence(int timerNumber)
        {
            for (int i = timerNumber; i < Timers.Count; i++)
            {
                Timers[i].TimerCanBeEnabled = true;
                Timers[i].MarkAsUpdated();
            }
        }

        public void TimerSetToSoftware(int timerNumber, StartStop startStop)
        {
            if (startStop == StartStop.Start)
            {
                Timers[timerNumber - 1].IsStartChannelEnabled = false;
            }
            else
            {
                Timers[timerNumber - 1].IsStopChannelEnabled = false;
            }
        }

        /// <summary>
        /// The selector becomes enabled only if the timer itself is enabled, so a disabled timer
        /// keeps its selector off.
        /// </summary>
        public void TimerNotSetToSoftware(int timerNumber, StartStop startStop)
        {
            if (startStop == StartStop.Start)
            {
                Timers[timerNumber - 1].IsStartChannelEnabled = Timers[timerNumber - 1].IsEnabled;
            }
            else
            {
                Timers[timerNumber - 1].IsStopChannelEnabled = Timers[timerNumber - 1].IsEnabled;
            }
        }

        /// <summary>
        /// Returns false when any timer with a strictly lower TimerNum is in Sequence mode, and
        /// true otherwise. For example, with timer 2 in Sequence, timer 5 cannot be enabled but
        /// timer 2 itself can. The check compares TimerNum, not list position.
        /// </summary>
        public bool CanEnableTimer(int timerNumber)
        {
            if (Timers.ToList().FindIndex(t => t.Mode == TimerMode.Sequence && t.TimerNum < timerNumber) < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears every timer's IsUpdated flag after the sequence handlers have marked timers as
        /// updated.
        /// </summary>
        public void TimersUpdated()
        {
            foreach (var timer in Timers)
            {
                timer.IsUpdated = false;
            }
        }

        /// <summary>
        /// Counts the timers whose IsEnabled is true; an empty list gives 0.
        /// </summary>
        public int GetNumberTimersEnabled()
        {
            return Timers.Where(t => t.IsEnabled).Count();
        }
    
    public enum StartStop
    {
        Start,
        Stop
    }

    public enum TimerCondition
    {
        Software,
        BinaryInputHigh,
        BinaryInputLow,
        AnalogNonZero,
        AnalogZero,
        [System.ComponentModel.Description("")]
        Empty
    }

    public enum TimerMode
    {
        OneShot,
        Accumulate,
        Sequence,
        [System.ComponentModel.Description("")]
        Empty
    }

    public enum TimerUnit
    {
        Seconds,
        Milliseconds,
        Cycles
    }
}
}
