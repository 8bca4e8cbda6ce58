/*
 * View model for one timer, numbered 1 to 3. Each timer has a start condition, a stop condition
 * and a mode. Each condition has a source, which is a binary input for BinaryInputHigh or
 * BinaryInputLow, none for Empty or Software, and a phase channel for any other condition. The UI
 * binds to the "Binding" text properties. Their setters turn text back into enum values through
 * EnumHelper, and into BinaryInput or PhaseReference objects looked up in the App's shared
 * ConfigSettings collections. IsEnabled drives a cascade: EnableTimer and DisableTimer set the
 * Is*Enabled flags, and those fill or clear the text properties while the enum and object values
 * stay in place. Start and stop members mirror each other, and StartBinaryInput and
 * StopBinaryInput must be set before any condition or channel text is assigned.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using static PMM2.WPF.Classes.Settings.BinaryInput;
using static PMM2.WPF.Classes.Settings.TimerConfigSettings;
using System;
using System.Linq;

namespace PMM2.WPF.Classes
{
    public class Timer : NotifyPropertyChangedBase
    {
        //Variables
        private readonly App _App;
        private string _TimerName;
        private bool _TimerCanBeEnabled;
        private bool _IsEnabled;

        #region StartProperties
        private string _StartConditionBinding; //Holds non-enabled/enabled value for start condition.
        private bool _IsStartConditionEnabled;
        private string _StartChannelBinding; //Holds non-enabled/enabled value for start channel/starting binary input.
        private bool _IsStartChannelEnabled;
        #endregion StartProperties

        #region StopProperties
        private string _StopConditionBinding; //Holds non-enabled/enabled value for stop condition.
        private bool _IsStopConditionEnabled;
        private string _StopChannelBinding; //Holds non-enabled/enabled value for stop channel/ending binary input.
        private bool _IsStopChannelEnabled;
        #endregion StopProperties

        private string _ModeBinding; //Holds non-enabled/enabled value for timer mode.
        private bool _IsModeEnabled;

        //Properties
        /// <summary>
        /// This can be 1, 2, or 3.
        /// </summary>
        public int TimerNum { get; set; }

        public string TimerName
        {
            get => _TimerName;
            set
            {
                _TimerName = value;
                NotifyPropertyChanged(nameof(TimerName));
            }
        }

        /// <summary>
        /// Setting this to false also forces IsEnabled to false. Setting it to true leaves
        /// IsEnabled as it was.
        /// </summary>
        public bool TimerCanBeEnabled
        {
            get => _TimerCanBeEnabled;
            set
            {
                _TimerCanBeEnabled = value;
                NotifyPropertyChanged(nameof(TimerCanBeEnabled));
                if (!_TimerCanBeEnabled)
                {
                    IsEnabled = _TimerCanBeEnabled;
                }
            }
        }

        /// <summary>
        /// Every write runs EnableTimer or DisableTimer, even when the value has not changed. This
        /// refills or clears all of the text properties below.
        /// </summary>
        public bool IsEnabled
        {
            get => _IsEnabled;
            set
            {
                _IsEnabled = value;
                NotifyPropertyChanged(nameof(IsEnabled));
                if (_IsEnabled)
                {
                    EnableTimer();
                }
                else
                {
                    DisableTimer();
                }
            }
        }

        #region StartProperties
        public TimerCondition StartCondition { get; set; }
        /// <summary>
        /// The getter hides the stored text while the timer is disabled. The setter parses the text
        /// into StartCondition, then enables or disables the channel to match.
        /// </summary>
        public string StartConditionBinding
        {
            get { if (!string.IsNullOrEmpty(_StartConditionBinding) && _IsEnabled) { return _StartConditionBinding; } return ""; }
            set
            {
                _StartConditionBinding = value;
                StartCondition = EnumHelper.GetValueFromDescription<TimerCondition>(value);

                NotifyPropertyChanged(nameof(StartConditionBinding));
                if (StartCondition == TimerCondition.Empty)
                {
                    IsStartChannelEnabled = false;
                }
                else
                {
                    // Enabling the channel already sets StartChannelBinding, and the next line
                    // sets it again. Both calls dereference StartBinaryInput, so it must not be
                    // null here.
                    IsStartChannelEnabled = true;
                    StartChannelBinding = SetChannelBindingText(StartBinaryInput.BinaryInputName, StartChannel, StartStop.Start);
                }
            }
        }

        /// <summary>
        /// Writes the backing field directly, so StartCondition is not parsed again and the channel
        /// cascade in the StartConditionBinding setter does not run. Disabling only clears the
        /// text. StartCondition is kept, so enabling again restores its description.
        /// </summary>
        public bool IsStartConditionEnabled
        {
            get => _IsStartConditionEnabled;
            set
            {
                _IsStartConditionEnabled = value;
                NotifyPropertyChanged(nameof(IsStartConditionEnabled));
                if (_IsStartConditionEnabled)
                {
                    _StartConditionBinding = EnumHelper.GetDescription(StartCondition);
                    NotifyPropertyChanged(nameof(StartConditionBinding));
                }
                else
                {
                    _StartConditionBinding = "";
                    NotifyPropertyChanged(nameof(StartConditionBinding));
                }
            }
        }

        public PhaseReference StartChannel { get; set; }
        public BinaryInput StartBinaryInput { get; set; }
        /// <summary>
        /// The stored text only acts as an on/off marker. When it is set and the timer is enabled,
        /// the shown text is rebuilt from the current StartBinaryInput or StartChannel.
        /// </summary>
        public string StartChannelBinding
        {
            get
            {
                if (string.IsNullOrEmpty(_StartChannelBinding) || !_IsEnabled)
                {
                    return "";
                }
                else
                {
                    return SetChannelBindingText(StartBinaryInput.BinaryInputName, StartChannel, StartStop.Start);
                }
            }
            // A non-empty value is resolved against the App's collections. A binary input is
            // matched by name and falls back to the first input. A phase is matched by display
            // text and falls back to EmptyPhaseReference. The stored text then becomes the
            // resolved name, so an unknown name such as "X" is stored as the first input's name.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // When _App is null, a non-empty value leaves the stored text unchanged,
                    // though the change is still raised.
                    if (_App != null)
                    {
                        if (IsTimerSourceBinary(StartStop.Start))
                        {
                            StartBinaryInput = _App.CommonCollections.ConfigSettings.BinaryInputs.FirstOrDefault(c => c.BinaryInputName.Equals(value));
                            if (StartBinaryInput == null)
                            {
                                StartBinaryInput = _App.CommonCollections.ConfigSettings.BinaryInputs[0];
                            }
                            _StartChannelBinding = StartBinaryInput.BinaryInputName;
                        }
                        else
                        {
                            PhaseReference phase = _App.CommonCollections.ConfigSettings.PhaseReferences.FirstOrDefault(p => p.ReferenceDisplay.Equals(value));
                            if (phase != null)
                            {
                                StartChannel = phase;
                            }
                            else
                            {
                                StartChannel = _App.CommonCollections.ConfigSettings.EmptyPhaseReference;
                            }
                            _StartChannelBinding = StartChannel.ReferenceDisplay;
                        }
                    }
                }
                else
                {
                    // An empty value only clears the text. StartBinaryInput and StartChannel keep
                    // their objects.
                    _StartChannelBinding = value;
                }
                NotifyPropertyChanged(nameof(StartChannelBinding));
            }
        }

        /// <summary>
        /// Returns the binary input index for binary-input conditions. Every other condition,
        /// including sourceless ones, reports StartChannel.ChannelNdx with IsBinary set to false.
        /// </summary>
        public (bool IsBinary, int Ndx) StartSourceData
        {
            get
            {
                var isBinary = IsTimerSourceBinary(StartStop.Start);
                int ndx;

                if (isBinary)
                {
                    ndx = StartBinaryInput.BinaryInputNdx;
                }
                else
                {
                    ndx = StartChannel.ChannelNdx;
                }

                return (IsBinary: isBinary, Ndx: ndx);
            }
        }

        /// <summary>
        /// When enabled, the channel text is rebuilt and sent through the StartChannelBinding
        /// setter so it is resolved. For Empty or Software conditions that text is "", so the
        /// channel ends up cleared.
        /// </summary>
        public bool IsStartChannelEnabled
        {
            get => _IsStartChannelEnabled;
            set
            {
                _IsStartChannelEnabled = value;
                NotifyPropertyChanged(nameof(IsStartChannelEnabled));
                if (_IsStartChannelEnabled)
                {
                    StartChannelBinding = SetChannelBindingText(StartBinaryInput.BinaryInputName, StartChannel, StartStop.Start);
                }
                else
                {
                    StartChannelBinding = "";
                }
            }
        }
        #endregion StartProperties

        #region StopProperties
        public TimerCondition StopCondition { get; set; }
        /// <summary>
        /// This mirrors StartConditionBinding for the stop side. StopBinaryInput must not be null
        /// when the condition is not Empty.
        /// </summary>
        public string StopConditionBinding
        {
            get { if (!string.IsNullOrEmpty(_StopConditionBinding) && _IsEnabled) { return _StopConditionBinding; } return ""; }
            set
            {
                _StopConditionBinding = value;
                StopCondition = EnumHelper.GetValueFromDescription<TimerCondition>(value);

                NotifyPropertyChanged(nameof(StopConditionBinding));
                if (StopCondition == TimerCondition.Empty)
                {
                    IsStopChannelEnabled = false;
                }
                else
                {
                    IsStopChannelEnabled = true;
                    StopChannelBinding = SetChannelBindingText(StopBinaryInput.BinaryInputName, StopChannel, StartStop.Stop);
                }
            }
        }

        public bool IsStopConditionEnabled
        {
            get => _IsStopConditionEnabled;
            set
            {
                _IsStopConditionEnabled = value;
                NotifyPropertyChanged(nameof(IsStopConditionEnabled));
                if (_IsStopConditionEnabled)
                {
                    _StopConditionBinding = EnumHelper.GetDescription(StopCondition);
                    NotifyPropertyChanged(nameof(StopConditionBinding));
                }
                else
                {
                    _StopConditionBinding = "";
                    NotifyPropertyChanged(nameof(StopConditionBinding));
                }
            }
        }

        public PhaseReference StopChannel { get; set; }
        public BinaryInput StopBinaryInput { get; set; }
        /// <summary>
        /// Like the start side, the stored text only marks whether the channel is shown. The
        /// displayed value is rebuilt from StopBinaryInput or StopChannel.
        /// </summary>
        public string StopChannelBinding
        {
            get
            {
                if (string.IsNullOrEmpty(_StopChannelBinding) || !_IsEnabled)
                {
                    return "";
                }
                else
                {
                    return SetChannelBindingText(StopBinaryInput.BinaryInputName, StopChannel, StartStop.Stop);
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (_App != null)
                    {
                        if (IsTimerSourceBinary(StartStop.Stop))
                        {
                            StopBinaryInput = _App.CommonCollections.ConfigSettings.BinaryInputs.FirstOrDefault(c => c.BinaryInputName.Equals(value));
                            if (StopBinaryInput == null)
                            {
                                StopBinaryInput = _App.CommonCollections.ConfigSettings.BinaryInputs[0];
                            }
                            _StopChannelBinding = StopBinaryInput.BinaryInputName;
                        }
                        else
                        {
                            PhaseReference phase = _App.CommonCollections.ConfigSettings.PhaseReferences.FirstOrDefault(p => p.ReferenceDisplay.Equals(value));
                            if (phase != null)
                            {
                                StopChannel = phase;
                            }
                            else
                            {
                                StopChannel = _App.CommonCollections.ConfigSettings.EmptyPhaseReference;
                            }
                            _StopChannelBinding = StopChannel.ReferenceDisplay;
                        }
                    }
                }
                else
                {
                    _StopChannelBinding = value;
                }
                NotifyPropertyChanged(nameof(StopChannelBinding));
            }
        }

        /// <summary>
        /// Like StartSourceData: binary conditions give the input index, and all other conditions
        /// give StopChannel.ChannelNdx.
        /// </summary>
        public (bool IsBinary, int Ndx) StopSourceData
        {
            get
            {
                var isBinary = IsTimerSourceBinary(StartStop.Stop);
                int ndx;

                if (isBinary)
                {
                    ndx = StopBinaryInput.BinaryInputNdx;
                }
                else
                {
                    ndx = StopChannel.ChannelNdx;
                }

                return (IsBinary: isBinary, Ndx: ndx);
            }
        }

        public bool IsStopChannelEnabled
        {
            get => _IsStopChannelEnabled;
            set
            {
                _IsStopChannelEnabled = value;
                NotifyPropertyChanged(nameof(IsStopChannelEnabled));
                if (_IsStopChannelEnabled)
                {
                    StopChannelBinding = SetChannelBindingText(StopBinaryInput.BinaryInputName, StopChannel, StartStop.Stop);
                }
                else
                {
                    StopChannelBinding = "";
                }
            }
        }
        #endregion StopProperties

        public TimerMode Mode { get; set; }
        /// <summary>
        /// Mode is parsed from the text before the text is stored. Unlike the condition texts, the
        /// getter does not check IsEnabled. It relies on IsModeEnabled to clear the text.
        /// </summary>
        public string ModeBinding
        {
            get => _ModeBinding;
            set
            {
                Mode = EnumHelper.GetValueFromDescription<TimerMode>(value);
                _ModeBinding = value;
                NotifyPropertyChanged(nameof(ModeBinding));
            }
        }

        /// <summary>
        /// Writes the backing field directly, so Mode is not parsed again. Turning the flag off
        /// clears only the text, and turning it on restores the description of the kept Mode.
        /// </summary>
        public bool IsModeEnabled
        {
            get => _IsModeEnabled;
            set
            {
                _IsModeEnabled = value;
                NotifyPropertyChanged(nameof(IsModeEnabled));
                if (_IsModeEnabled)
                {
                    _ModeBinding = EnumHelper.GetDescription(Mode);
                    NotifyPropertyChanged(nameof(ModeBinding));
                }
                else
                {
                    _ModeBinding = "";
                    NotifyPropertyChanged(nameof(ModeBinding));
                }
            }
        }

        public bool IsUpdated { get; set; }
        #region Constructors
        /// <summary>
        /// _App must be set first, because each line below reads its ConfigSettings.
        /// </summary>
        public Timer(int timerNum, App app)
        {
            _App = app;
            //TimerNum can be 1 - 3.
            TimerNum = timerNum;
            // The field is written directly, so for timer 1 the name becomes "T1" without raising
            // a change.
            _TimerName = $"T{TimerNum}";

            //The default start condition is 'Binary Input High'; Timer 2 uses the second binary input, the others the first.
            StartCondition = TimerCondition.BinaryInputHigh;
            // The start channel comes from CurrentPhaseReferences, while the stop channel below
            // comes from PhaseReferences.
            StartChannel = _App.CommonCollections.ConfigSettings.CurrentPhaseReferences[0];
            // The binary input is assigned before StartConditionBinding, because that setter
            // enables the channel and reads StartBinaryInput.BinaryInputName.
            StartBinaryInput = _App.CommonCollections.ConfigSettings.BinaryInputs[(timerNum == 2) ? 1 : 0];
            StartConditionBinding = EnumHelper.GetDescription(StartCondition);
            StartChannelBinding = StartBinaryInput.BinaryInputName;


            //The default stop condition is 'Binary Input Low'; Timer 2 uses the second binary input, the others the first.
            StopCondition = TimerCondition.BinaryInputLow;
            StopChannel = _App.CommonCollections.ConfigSettings.PhaseReferences[0];
            StopBinaryInput = _App.CommonCollections.ConfigSettings.BinaryInputs[(timerNum == 2) ? 1 : 0];
            StopConditionBinding = EnumHelper.GetDescription(StopCondition);
            StopChannelBinding = StopBinaryInput.BinaryInputName;

            //The default timer mode is 'Accumulate'.
            Mode = TimerMode.Accumulate;

            //All timers can be enabled. Timers 1 and 2 are enabled by default, Timer 3 is not.
            TimerCanBeEnabled = true;
            // This assignment runs EnableTimer for timers 1 and 2. For timer 3 it runs
            // DisableTimer, which blanks the text properties but keeps the conditions, inputs and
            // mode set above.
            IsEnabled = timerNum < 3 ? true : false;

            //This is false because we have not gotten results back for this timer from the meter.
            IsUpdated = false;
        }
        #endregion Constructors

        /// <summary>
        /// Each flag setter clears its text. The enum and object values stay, so EnableTimer can
        /// restore them later.
        /// </summary>
        private void DisableTimer()
        {
            IsStartConditionEnabled = false;
            IsStartChannelEnabled = false;
            IsStopConditionEnabled = false;
            IsStopChannelEnabled = false;
            IsModeEnabled = false;
        }

        /// <summary>
        /// The condition texts are restored first. Each channel is enabled only when its condition
        /// has a source, since Empty and Software have none to show.
        /// </summary>
        private void EnableTimer()
        {
            IsStartConditionEnabled = true;
            if (IsTimerSourceless(StartStop.Start))
            {
                IsStartChannelEnabled = false;
            }
            else
            {
                IsStartChannelEnabled = true;
            }
            IsStopConditionEnabled = true;
            if (IsTimerSourceless(StartStop.Stop))
            {
                IsStopChannelEnabled = false;

            }
            else
            {
                IsStopChannelEnabled = true;
            }

            IsModeEnabled = true;

        }

        /// <summary>
        /// Returns "" for sourceless conditions. For binary conditions it returns the given input
        /// name, or the first input's name when that is empty. For every other condition it returns
        /// the phase display text, or that of PhaseReferences[0] when the phase is null.
        /// </summary>
        private string SetChannelBindingText(string binaryInput, PhaseReference phaseReference, StartStop startStop)
        {
            if (IsTimerSourceless(startStop))
            {
                return "";
            }
            else if (IsTimerSourceBinary(startStop))
            {
                if (string.IsNullOrEmpty(binaryInput))
                {
                    return _App.CommonCollections.ConfigSettings.BinaryInputs[0].BinaryInputName;
                }
                else
                {
                    return binaryInput;
                }
            }
            else
            {
                if (phaseReference == null)
                {
                    return _App.CommonCollections.ConfigSettings.PhaseReferences[0].ReferenceDisplay;
                }
                else
                {
                    return phaseReference.ReferenceDisplay;
                }
            }
        }

        /// <summary>
        /// True only for BinaryInputHigh and BinaryInputLow on the chosen side. The other checks
        /// below follow the same pattern for their own conditions.
        /// </summary>
        public bool IsTimerSourceBinary(StartStop startStop)
        {
            if (startStop == StartStop.Start)
            {
                return (StartCondition == TimerCondition.BinaryInputHigh || StartCondition == TimerCondition.BinaryInputLow) ? true : false;
            }
            else
            {
                return (StopCondition == TimerCondition.BinaryInputHigh || StopCondition == TimerCondition.BinaryInputLow) ? true : false;
            }
        }

        /// <summary>
        /// Empty and Software count as sourceless, so their channel text stays blank.
        /// </summary>
        public bool IsTimerSourceless(StartStop startStop)
        {
            if (startStop == StartStop.Start)
            {
                return (StartCondition == TimerCondition.Empty || StartCondition == TimerCondition.Software) ? true : false;
            }
            else
            {
                return (StopCondition == TimerCondition.Empty || StopCondition == TimerCondition.Software) ? true : false;
            }
        }

        /// <summary>
        /// True for AnalogNonZero and AnalogZero on the chosen side.
        /// </summary>
        public bool IsTimerSourceAnalog(StartStop startStop)
        {
            if (startStop == StartStop.Start)
            {
                return (StartCondition == TimerCondition.AnalogNonZero || StartCondition == TimerCondition.AnalogZero) ? true : false;
            }
            else
            {
                return (StopCondition == TimerCondition.AnalogNonZero || StopCondition == TimerCondition.AnalogZero) ? true : false;
            }
        }
        public void MarkAsUpdated()
        {
            IsUpdated = false;
        }
        /// <summary>
        /// Raises a change with an empty name, so WPF refreshes every bound property of this timer.
        /// </summary>
        public void NotifyChanged()
        {
            NotifyPropertyChanged(string.Empty);
        }
    }
}
