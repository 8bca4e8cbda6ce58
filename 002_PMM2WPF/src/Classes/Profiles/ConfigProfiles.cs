/*
 * Captures the live meter settings as a flat profile object, and keeps a list of such profiles
 * together with the name of the active one. UpdateProfileWithConfigSettings reads a
 * MeterConfigSettings and its sub-settings for channels, phase, CTPT, timers, binary inputs and
 * chart colours. It copies scalar values directly and rebuilds every list as fresh New* holder
 * objects. The constructor that takes settings runs the same copy, so a profile built from
 * settings and one refreshed later are filled the same way. ConfigProfileStore holds the profiles
 * and the active name, and UpdateConfigProfiles replaces both together.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using System.Collections.Generic;

namespace PMM2.WPF.Classes.Profiles
{
    /// <summary>
    /// List fields hold newly built holder objects rather than the live setting objects, so adding
    /// or removing live channels, timers or inputs later does not change a saved profile's lists.
    /// </summary>
    public class ConfigProfile
    {
        public string ProfileName { get; set; }
        public bool IsDefault { get; set; }
        // MeterConfig
        public MeterConfigSettings.SampleRate WaveformSampleRate { get; set; }
        public MeterConfigSettings.PhaseLabel SelectedPhaseLabel { get; set; }
        public string Channel4Label { get; set; }
        public MeterConfigSettings.VoltageChar VoltageCharLabel {  get; set; }
        public FrequencySetting BaseFrequency {  get; set; }
        public string SelectedLanguage { get; set; }
        public MeterConfigSettings.DateTimeType SelectedDateTime { get; set; }
        public MeterConfigSettings.ElecStandardType ElecStandard { get; set; }
        public bool EnableFlyOverText { get; set; }
        public int ApplicationBrightness { get; set; }
        public int ScreenTimeOutBattery { get; set; }
        public int ScreenTimeOutPluggedIn { get; set; }
        public int PretriggerSamples { get; set; }
        // END MeterConfig
        
        // Channel Config
        public MeterConfigSettings.ChannelType SelectedType {get;set;} 
        public PhaseReference ReferenceChannel { get; set; }
        public List<NewChannel> NewVoltageChannels { get; set; }
        public List<NewChannel> NewCurrentChannels { get; set; }
        // END Channel Config
        
        // Phase Config
        public PhaseConfigSettings.VoltageWyeDelta VoltageWyeDelta { get; set; }
        public PhaseConfigSettings.PhaseConvention Convention { get; set; }
        public PhaseConfigSettings.RotationDirection Rotation { get; set; }
        public PhaseConfigSettings.XAxis0Side XAxis0 { get; set; }
        // END Phase Config

        // CTPT Config
        public bool IsPrimaryEnabled { get; set; }
        public double Channel4PrimaryCurrent { get; set; }
        public double Channel4SecondaryCurrent { get; set; }
        public double Channel4PrimaryVoltagePhaseNeutralRaw { get; set; }
        public double Channel4SecondayVoltagePhaseNeutral { get; set; }
        public double PrimaryVoltagePhasePhaseRaw { get; set; }
        public double SecondaryVoltagePhasePhase { get; set; }
        public double PrimaryVoltagePhaseNeutralRaw { get; set; }
        public double SecondaryVoltagePhaseNeutral { get; set; }
        public double PrimaryCurrent { get; set; }
        public double SecondaryCurrent { get; set; }
        /// <summary>
        /// This value is not copied from the CTPT settings; it is an image path chosen from
        /// ElecStandard during the copy.
        /// </summary>
        public string CTPTOneLineSource { get; set; }
        // END CTPT Config

        // Timer Config
        public List<NewTimer> NewTimers { get; set; }
        // END Timer Config

        // Binary Input Config
        public List<NewBinaryInput> NewBinaryInputs { get; set; }
        // END Binary Input Config

        // Chart Options
        public AutoColor BackgroundColor { get; set; }
        public AutoColor LabelColor { get; set; }
        public AutoColor GridColor { get; set; }
        public AutoColor AxisColor { get; set; }
        public List<NewColorChannelItem> ColorChannelItems { get; set; }
        // END Chart Options

        // Meter Panel Displayed By
        public Dictionary<string, bool> MeterPanelsByDisplayed { get; set; }
        // END Meter Panel Displayed By

        public ConfigProfile()
        {
            // Only the dictionary is created here, so every list property stays null until
            // UpdateProfileWithConfigSettings runs or a caller sets it.
            MeterPanelsByDisplayed = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Fills the profile from the live settings at once. settings must be non-null with its
        /// sub-settings present, since the copy dereferences ChannelConfig, PhaseConfig,
        /// CTPTConfig, TimerConfig, BinaryInputs and ChartOptions without checks.
        /// </summary>
        public ConfigProfile(string profileName, MeterConfigSettings settings, Dictionary<string, bool> meterPanelsByDisplayed)
        {
            ProfileName = profileName;
            MeterPanelsByDisplayed = new Dictionary<string, bool>();
            UpdateProfileWithConfigSettings(settings, meterPanelsByDisplayed);
        }

        /// <summary>
        /// Overwrites every captured field from settings. Each list is re-created before its loop,
        /// so a second call replaces the old entries instead of appending to them. An empty source
        /// collection leaves an empty, non-null list.
        /// </summary>
        public void UpdateProfileWithConfigSettings(MeterConfigSettings settings, Dictionary<string, bool> meterPanelsByDisplayed)
        {
            WaveformSampleRate = settings.WaveformSampleRate;
            SelectedPhaseLabel = settings.SelectedPhaseLabel;
            Channel4Label = settings.Channel4Label;
            VoltageCharLabel = settings.VoltageCharLabel;
            BaseFrequency = settings.BaseFrequency;
            SelectedDateTime = settings.SelectedDateTime;
            ElecStandard = settings.ElecStandard;
            EnableFlyOverText = settings.EnableFlyOverText;
            PretriggerSamples = settings.PretriggerSamples;
            ApplicationBrightness = settings.ApplicationBrightness;
            ScreenTimeOutBattery = settings.ScreenTimeOutBattery;
            ScreenTimeOutPluggedIn = settings.ScreenTimeOutPluggedIn;

            SelectedType = settings.ChannelConfig.SelectedType;
            ReferenceChannel = settings.ChannelConfig.ReferenceChannel;
            // Voltage and current channels go into separate lists, and each list keeps the order
            // of its source collection.
            NewVoltageChannels = new List<NewChannel>();
            foreach(var voltageChannel in settings.ChannelConfig.VoltageChannelItems)
            {
                // IsExtCTSwitchOn and SelectedRange are stored under the holder's IsExtCTEnabled
                // and Range names. The argument order must match NewChannel's constructor, where
                // several neighbouring parameters are doubles, so a swap would still compile.
                NewChannel channel = new NewChannel(voltageChannel.IsEnabled, voltageChannel.Mode, voltageChannel.IntegrationCycles, voltageChannel.IntegrationSeconds, 
                                                    voltageChannel.SelectedRange, voltageChannel.TriggerType, voltageChannel.TriggerLevel, voltageChannel.IsLowPassEnabled, 
                                                    voltageChannel.IsExtCTSwitchOn, voltageChannel.ExternalCTScale, voltageChannel.AnalogZeroThreshold, voltageChannel.AnalogDebounceMs);
                NewVoltageChannels.Add(channel);
            }
            NewCurrentChannels = new List<NewChannel>();
            foreach (var currentChannel in settings.ChannelConfig.CurrentChannelItems)
            {
                NewChannel channel = new NewChannel(currentChannel.IsEnabled, currentChannel.Mode, currentChannel.IntegrationCycles, currentChannel.IntegrationSeconds, 
                                                    currentChannel.SelectedRange, currentChannel.TriggerType, currentChannel.TriggerLevel, currentChannel.IsLowPassEnabled, 
                                                    currentChannel.IsExtCTSwitchOn, currentChannel.ExternalCTScale, currentChannel.AnalogZeroThreshold, currentChannel.AnalogDebounceMs);
                NewCurrentChannels.Add(channel);
            }

            // Only the active wye/delta choice and the three orientation values are stored.
            // Derived values such as rotation degrees and axis labels are not captured, because
            // PhaseConfigSettings recomputes them in its setters.
            VoltageWyeDelta = settings.PhaseConfig.ActiveVoltageWyeDelta;
            Convention = settings.PhaseConfig.Convention;
            Rotation = settings.PhaseConfig.Rotation;
            XAxis0 = settings.PhaseConfig.XAxis0;

            IsPrimaryEnabled = settings.CTPTConfig.IsPrimaryEnabled;
            PrimaryVoltagePhasePhaseRaw = settings.CTPTConfig.PrimaryVoltagePhasePhaseRaw;
            SecondaryVoltagePhasePhase = settings.CTPTConfig.SecondaryVoltagePhasePhase;
            PrimaryVoltagePhaseNeutralRaw = settings.CTPTConfig.PrimaryVoltagePhaseNeutralRaw;
            SecondaryVoltagePhaseNeutral = settings.CTPTConfig.SecondaryVoltagePhaseNeutral;
            PrimaryCurrent = settings.CTPTConfig.PrimaryCurrent;
            SecondaryCurrent = settings.CTPTConfig.SecondaryCurrent;
            Channel4PrimaryVoltagePhaseNeutralRaw = settings.CTPTConfig.Channel4PrimaryVoltagePhaseNeutralRaw;
            Channel4SecondayVoltagePhaseNeutral = settings.CTPTConfig.Channel4SecondayVoltagePhaseNeutral;
            Channel4PrimaryCurrent = settings.CTPTConfig.Channel4PrimaryCurrent;
            Channel4SecondaryCurrent = settings.CTPTConfig.Channel4SecondaryCurrent;
            // ANSI yields the ANSI one-line image constant, and any other standard value falls to
            // the IEC image.
            CTPTOneLineSource = settings.ElecStandard == MeterConfigSettings.ElecStandardType.ANSI ? ConstantsCollection.CTPTOnelineANSIImage : ConstantsCollection.CTPTOnelineIECImage;

            NewTimers = new List<NewTimer>();
            foreach(var timer in settings.TimerConfig.Timers)
            {
                // Only name, enable flag, start and stop conditions, channels, binary inputs and
                // mode are passed, so per-timer flags such as IsStartChannelEnabled are not part
                // of the profile.
                NewTimer newTimer = new NewTimer(timer.TimerName, timer.IsEnabled, timer.StartCondition, timer.StartChannel, timer.StartBinaryInput, timer.StopCondition,
                                                 timer.StopChannel, timer.StopBinaryInput, timer.Mode);
                NewTimers.Add(newTimer);
            }

            NewBinaryInputs = new List<NewBinaryInput>();
            foreach (var binaryInput in settings.BinaryInputs)
            {
                // Arguments follow NewBinaryInput's constructor, which takes Trigger before
                // VoltageThreshold.
                NewBinaryInput newBinaryInput = new NewBinaryInput(binaryInput.BinaryInputNdx, binaryInput.BinaryInputName, binaryInput.InputType, 
                                                                   binaryInput.Trigger, binaryInput.VoltageThreshold, binaryInput.DebounceTime);
                NewBinaryInputs.Add(newBinaryInput);
            }

            BackgroundColor = settings.ChartOptions.BackgroundColor;
            LabelColor = settings.ChartOptions.LabelColor;
            GridColor = settings.ChartOptions.GridColor;
            AxisColor = settings.ChartOptions.AxisColor;
            ColorChannelItems = new List<NewColorChannelItem>();
            // One entry per chart channel item, in source order, each pairing a voltage trace
            // colour with a current trace colour.
            foreach ( var channelItem in settings.ChartOptions.ChannelItems)
            {
                NewColorChannelItem newChannel = new NewColorChannelItem(channelItem.VoltageTraceColor, channelItem.CurrentTraceColor);
                ColorChannelItems.Add(newChannel);
            }

            // Stores the caller's dictionary itself rather than a copy, so later edits to that
            // dictionary are visible through this profile.
            MeterPanelsByDisplayed = meterPanelsByDisplayed;
        }
    }

    /// <summary>
    /// The active profile is identified only by its name, so that string must equal some profile's
    /// ProfileName to refer to one.
    /// </summary>
    public class ConfigProfileStore
    {
        public string ActiveProfileName { get; set; }
        public List<ConfigProfile> ConfigProfiles { get; set; }

        public ConfigProfileStore()
        {
            // Starts with an empty name and an empty list instead of nulls, so both can be read
            // before any update.
            ActiveProfileName = "";
            ConfigProfiles = new List<ConfigProfile>();
        }

        /// <summary>
        /// Keeps the given list reference, so after this call the store and the caller share one
        /// list.
        /// </summary>
        public void UpdateConfigProfiles(string activeConfigProfile,  List<ConfigProfile> configProfiles)
        {
            ActiveProfileName = activeConfigProfile;
            ConfigProfiles = configProfiles;
        }
    }
}
