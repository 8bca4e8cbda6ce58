/*
 * Plain holders that a configuration profile fills when copying binary input and channel settings,
 * one object per input or channel. Each constructor only stores its arguments, so no range or null
 * checks happen here. The caller fully decides argument order and values.
 */
using PMM2.WPF.Classes.Settings;

namespace PMM2.WPF.Classes.Profiles
{
    public class NewBinaryInput
    {
        public int BinaryInputNdx { get; set; }
        public string BinaryInputName { get; set; }
        public BinaryInput.BinaryInputType InputType { get; set; }
        public double VoltageThreshold { get; set; }
        public BinaryInput.BinaryInputTrigger Trigger { get; set; }
        public double DebounceTime { get; set; }

        /// <summary>
        /// The parameter order puts trigger before voltageThreshold while the properties list them
        /// the other way round, so positional callers must follow this signature.
        /// </summary>
        public NewBinaryInput(int ndx, string name, BinaryInput.BinaryInputType binaryInputType, BinaryInput.BinaryInputTrigger trigger, double voltageThreshold, double debounceTime)
        {
            BinaryInputNdx = ndx;
            BinaryInputName = name;
            InputType = binaryInputType;
            VoltageThreshold = voltageThreshold;
            Trigger = trigger;
            DebounceTime = debounceTime;
        }
    }

    /// <summary>
    /// The same per-channel shape serves both voltage and current channels; the profile keeps them
    /// in two separate lists.
    /// </summary>
    public class NewChannel
    {
        public bool IsEnabled {  get; set; }
        public ChannelConfigSettings.ChannelMode Mode { get; set; }
        public int IntegrationCycles { get; set; }
        public double IntegrationSeconds { get; set; }
        public ChannelRangeSetting Range { get; set; }
        public ChannelConfigSettings.TriggerType TriggerType { get; set; }
        public double TriggerLevel { get; set; }
        public bool IsLowPassEnabled { get; set; }
        public bool IsExtCTEnabled { get; set; }
        public double ExtCTScale { get; set; }
        public double AnalogZeroThreshold { get; set; }
        public double AnalogDebounceMs { get; set; }

        /// <summary>
        /// isExtCT and range set IsExtCTEnabled and Range. Several adjacent parameters are doubles,
        /// so swapped positional arguments compile without error.
        /// </summary>
        public NewChannel(bool isEnabled, ChannelConfigSettings.ChannelMode mode, int intCycles, double intSeconds, ChannelRangeSetting range, ChannelConfigSettings.TriggerType triggerType, double triggerLevel, bool isLowPass,
                          bool isExtCT, double extCTScale, double analogZeroThreshold, double analogDebounceMs)
        {
            IsEnabled = isEnabled;
            Mode = mode;
            IntegrationCycles = intCycles;
            IntegrationSeconds = intSeconds;
            Range = range;
            TriggerType = triggerType;
            TriggerLevel = triggerLevel;
            IsLowPassEnabled = isLowPass;
            IsExtCTEnabled = isExtCT;
            ExtCTScale = extCTScale;
            AnalogZeroThreshold = analogZeroThreshold;
            AnalogDebounceMs = analogDebounceMs;
        }
    }
}
