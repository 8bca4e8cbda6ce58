/*
 * Holds the settings of one binary input and keeps its display values in step with those settings
 * for WPF binding. Setting InputType, Trigger or IsBuzzerOn also sets the matching image source
 * and enabled or visible flags, and each change raises a property-changed notification. InputMode
 * is a one-letter text form of InputType that routes through the InputType setter.
 * VoltageThreshold depends on the current input type: only Voltage mode accepts a new value, and
 * TTL mode reports a fixed constant. The constructor assigns the index before the input type
 * because the InputType setter reads it.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;

namespace PMM2.WPF.Classes.Settings
{
    public class BinaryInput : NotifyPropertyChangedBase
    {
        //Enums
        public enum BinaryInputType
        {
            Contact,
            Voltage,
            TTL
        }

        public enum BinaryInputTrigger
        {
            None,
            High,
            Low
        }

        //Variables
        private BinaryInputType _InputType;
        /// <summary>
        /// This field changes only through the VoltageThreshold setter while in Voltage mode, or
        /// directly in the constructor.
        /// </summary>
        private double _VoltageThreshold;
        private bool _VoltageThresholdVisible;
        private bool _IsVoltageThresholdEnabled;
        private string _InputTypeImageSource;
        private BinaryInputTrigger _Trigger;
        private string _TriggerImageSource;
        private bool _IsTriggerImageVisible;
        private bool _IsSoundOn;
        private string _SoundImageSource;

        //Properties
        public int BinaryInputNdx { get; set; }
        public string BinaryInputName { get; set; }
        /// <summary>
        /// Each type choice sets the image, whether the threshold can be edited, and whether it is
        /// shown. Any value outside the enum is handled the same way as Contact.
        /// </summary>
        public BinaryInputType InputType
        {
            get => _InputType;
            set
            {
                _InputType = value;
                NotifyPropertyChanged(nameof(InputType));
                switch (_InputType)
                {
                    case BinaryInputType.Contact:
                        InputTypeImageSource = ConstantsCollection.BinaryInputConfigContactImage;
                        IsVoltageThresholdEnabled = false;
                        VoltageThresholdVisible = false;
                        break;
                    case BinaryInputType.Voltage:
                        InputTypeImageSource = ConstantsCollection.BinaryInputConfigVoltageImage;
                        IsVoltageThresholdEnabled = true;
                        // The threshold is shown only for the input with index 0. Every other
                        // index keeps it hidden, even in Voltage or TTL mode.
                        if (BinaryInputNdx != 0)
                        {
                            VoltageThresholdVisible = false;
                        }
                        else
                        {
                            VoltageThresholdVisible = true;
                        }
                        // VoltageThreshold is raised here because its getter depends on the type:
                        // switching to or from TTL changes the value it returns without any write
                        // to the threshold.
                        NotifyPropertyChanged(nameof(VoltageThreshold));
                        break;
                    case BinaryInputType.TTL:
                        InputTypeImageSource = ConstantsCollection.BinaryInputConfigTTL;
                        IsVoltageThresholdEnabled = false;
                        if (BinaryInputNdx != 0)
                        {
                            VoltageThresholdVisible = false;
                        }
                        else
                        {
                            VoltageThresholdVisible = true;
                        }                        
                        NotifyPropertyChanged(nameof(VoltageThreshold));                       
                        break;
                    default:
                        InputTypeImageSource = ConstantsCollection.BinaryInputConfigContactImage;
                        IsVoltageThresholdEnabled = false;
                        VoltageThresholdVisible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the type to and from the letters "C", "V" and "T". The getter answers "C" for an
        /// unknown type, and the setter turns any unknown letter into Contact.
        /// </summary>
        public string InputMode
        {
            get
            {
                switch (_InputType)
                {
                    case BinaryInputType.Contact:
                        return "C";
                    case BinaryInputType.Voltage:
                        return "V";
                    case BinaryInputType.TTL:
                        return "T";
                    default:
                        return "C";
                }
            }
            set
            {
                switch (value)
                {
                    case "C":
                        InputType = BinaryInputType.Contact;
                        break;
                    case "V":
                        InputType = BinaryInputType.Voltage;
                        break;
                    case "T":
                        InputType = BinaryInputType.TTL;
                        break;
                    default:
                        InputType = BinaryInputType.Contact;
                        break;
                }
            }
        }

        /// <summary>
        /// In TTL mode the getter returns the fixed TTL constant. In Contact and Voltage modes it
        /// returns the stored value. Writes are kept only in Voltage mode.
        /// </summary>
        public double VoltageThreshold
        {
            get
            {
                if (_InputType != BinaryInputType.TTL)
                {
                    return _VoltageThreshold;
                }
                else
                {
                    return ConstantsCollection.BinaryInputConfigTTLVoltage;
                }
            }
            set
            {
                if (_InputType == BinaryInputType.Voltage)
                {
                    _VoltageThreshold = value;
                }
                // The change is raised even when the write is ignored, so a bound editor shows the
                // unchanged current value again.
                NotifyPropertyChanged(nameof(VoltageThreshold));
            }
        }

        public bool VoltageThresholdVisible
        {
            get => _VoltageThresholdVisible;
            set
            {
                _VoltageThresholdVisible = value;
                NotifyPropertyChanged(nameof(VoltageThresholdVisible));
            }
        }
        public bool IsVoltageThresholdEnabled
        {
            get => _IsVoltageThresholdEnabled;
            set
            {
                _IsVoltageThresholdEnabled = value;
                NotifyPropertyChanged(nameof(IsVoltageThresholdEnabled));
            }
        }

        public string InputTypeImageSource
        {
            get => _InputTypeImageSource;
            set
            {
                _InputTypeImageSource = value;
                NotifyPropertyChanged(nameof(InputTypeImageSource));
            }
        }

        /// <summary>
        /// High, Low and None each select their own trigger image. Any other value falls back to
        /// the None image.
        /// </summary>
        public BinaryInputTrigger Trigger
        {
            get => _Trigger;
            set
            {
                _Trigger = value;
                NotifyPropertyChanged(nameof(Trigger));
                switch(_Trigger)
                {
                    case BinaryInputTrigger.High:
                        TriggerImageSource = ConstantsCollection.BinaryInputConfigTriggerHigh;
                        break;
                    case BinaryInputTrigger.Low:
                        TriggerImageSource = ConstantsCollection.BinaryInputConfigTriggerLow;
                        break;
                    case BinaryInputTrigger.None:
                        TriggerImageSource = ConstantsCollection.BinaryInputConfigTriggerNone;
                        break;
                    default:
                        TriggerImageSource = ConstantsCollection.BinaryInputConfigTriggerNone;
                        break;
                }
            }
        }

        public string TriggerImageSource
        {
            get => _TriggerImageSource;
            set
            {
                _TriggerImageSource = value;
                NotifyPropertyChanged(nameof(TriggerImageSource));
            }
        }

        public bool IsTriggerImageVisible
        {
            get => _IsTriggerImageVisible;
            set
            {
                _IsTriggerImageVisible = value;
                NotifyPropertyChanged(nameof(IsTriggerImageVisible));
            }
        }
        public double DebounceTime { get; set; }

        /// <summary>
        /// Each change also swaps SoundImageSource between the sound and no-sound images.
        /// </summary>
        public bool IsBuzzerOn
        {
            get => _IsSoundOn;
            set 
            {
                _IsSoundOn = value;
                NotifyPropertyChanged(nameof(IsBuzzerOn));
                if(_IsSoundOn)
                {
                    SoundImageSource = ConstantsCollection.BinaryInputConfigSoundImage;
                }
                else
                {
                    SoundImageSource = ConstantsCollection.BinaryInputConfigNoSoundImage;
                }
            }
        }

        public string SoundImageSource
        {
            get => _SoundImageSource;
            set
            {
                _SoundImageSource = value;
                NotifyPropertyChanged(nameof(SoundImageSource));
            }
        }
        //Constructors
        public BinaryInput(int ndx, string name)
        {
            // The index must be set before InputType, because the InputType setter reads
            // BinaryInputNdx to decide whether the threshold is visible.
            BinaryInputNdx = ndx;
            BinaryInputName = name;

            TriggerImageSource = ConstantsCollection.BinaryInputConfigTriggerNone;
            InputType = BinaryInputType.Contact;
            // The backing field is written directly because InputType is already Contact at this
            // point, and the VoltageThreshold setter would ignore the value.
            _VoltageThreshold = 10.0;
            Trigger = BinaryInputTrigger.None;
            DebounceTime = 2;
            IsBuzzerOn = false;
        }

        /// <summary>
        /// Passes an empty property name, which WPF bindings treat as a change to every property of
        /// this object.
        /// </summary>
        public void NotifyChanged()
        {
            NotifyPropertyChanged(string.Empty);
        }
    }
}
