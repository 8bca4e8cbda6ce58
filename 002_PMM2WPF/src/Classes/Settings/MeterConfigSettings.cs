/*
 * Holds the meter-wide configuration for the WPF app: waveform sample rate, phase-label scheme,
 * fourth-channel label, voltage letter, base frequency, maintenance values, and the phase, CT/PT,
 * channel, timer and chart sub-settings. The constructor builds defaults and the sub-settings, and
 * InitializeConfigSettings then initializes the timer and channel settings and refreshes their
 * labels. A label change is made in two steps: set SelectedPhaseLabel, Channel4Label or
 * VoltageCharLabel, then call UpdatePhaseLabels, Update4thPhaseLabels or UpdateVoltageChar. Those
 * methods rewrite the phase references' display strings, push labels into the meter tables held by
 * the App's CommonCollections, and refresh the config screens. UpdateConfigSettings copies a saved
 * ConfigProfile into this object, and UpdateSampleRate turns the chosen rate into a decimation
 * factor for the meter controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.Classes.Profiles;
using System.Linq;
using System.Windows;

namespace PMM2.WPF.Classes.Settings
{
    /// <summary>
    /// Bindable settings object; it raises PropertyChanged through NotifyPropertyChangedBase only
    /// for the members whose setters call NotifyPropertyChanged, or when NotifyChanged is called.
    /// </summary>
    public class MeterConfigSettings : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Gives access to CommonCollections (meter controller, selected view, meter tables) and is
        /// passed to each sub-settings constructor.
        /// </summary>
        private App _App;

        /// <summary>
        /// Maps each PhaseLabel scheme to the three labels for channel indexes 0 to 2; index 3
        /// always uses Channel4Label instead. It is a public field, so replacing it raises no
        /// change notification.
        /// </summary>
        public Dictionary<PhaseLabel, List<string>> PhaseLabelsByType;

        #region Public properties

        public SampleRate WaveformSampleRate { get; set; }
        /// <summary>
        /// Built once in the constructor in the order detected, 50, 60, 400; BaseFrequency starts
        /// as element 0.
        /// </summary>
        public List<FrequencySetting> Frequencies { get; }

        public PhaseConfigSettings PhaseConfig { get; set; }
        public CTPTConfigSettings CTPTConfig { get; set; }
        public ChannelConfigSettings ChannelConfig { get; set; }
        public TimerConfigSettings TimerConfig { get; set; }
        public ChartOptions ChartOptions { get; set; }

        private PhaseLabel _SelectedPhaseLabel = PhaseLabel.ABC;
        /// <summary>
        /// The setter notifies even when the value is unchanged, and it does not touch the phase
        /// references or tables; UpdatePhaseLabels does that.
        /// </summary>
        public PhaseLabel SelectedPhaseLabel
        {
            get => _SelectedPhaseLabel;
            set
            {
                _SelectedPhaseLabel = value;
                NotifyPropertyChanged(nameof(SelectedPhaseLabel));
            }
        }
        public List<BinaryInput> BinaryInputs { get; set; }
        private string _Channel4Label = ConstantsCollection.DefaultChannel4Label;
        /// <summary>
        /// Notifies only on a real change; the reference display strings and tables keep the old
        /// label until Update4thPhaseLabels runs.
        /// </summary>
        public string Channel4Label
        {
            get => _Channel4Label;
            set
            {
                if (_Channel4Label != value)
                {
                    _Channel4Label = value;
                    NotifyPropertyChanged(nameof(Channel4Label));
                }
            }
        }
        private VoltageChar _VoltageCharLabel = VoltageChar.V;
        /// <summary>
        /// Also notifies VoltageCharLabelLetter, because that property is computed from this one
        /// and would otherwise stay stale in bindings.
        /// </summary>
        public VoltageChar VoltageCharLabel
        {
            get => _VoltageCharLabel;
            set
            {
                if (_VoltageCharLabel != value)
                {
                    _VoltageCharLabel = value;
                    NotifyPropertyChanged(nameof(VoltageCharLabel));
                    NotifyPropertyChanged(nameof(VoltageCharLabelLetter));
                }
            }
        }
        /// <summary>
        /// Description text of the current VoltageCharLabel, read through EnumHelper; it is used as
        /// the prefix of every voltage reference display string.
        /// </summary>
        public string VoltageCharLabelLetter => EnumHelper.GetDescription(VoltageCharLabel);
        public FrequencySetting BaseFrequency { get; set; }
        public DateTimeType SelectedDateTime { get; set; }
        public bool EnableFlyOverText { get; set; }
        private ElecStandardType _ElecStandardType;
        /// <summary>
        /// Besides storing the value, it picks the ANSI or IEC one-line image for the CT/PT
        /// settings; the null check lets it be set before CTPTConfig exists. No PropertyChanged is
        /// raised here.
        /// </summary>
        public ElecStandardType ElecStandard
        {
            get => _ElecStandardType;
            set
            {
                _ElecStandardType = value;
                if (CTPTConfig != null)
                {
                    CTPTConfig.CTPTOneLineSource = _ElecStandardType == ElecStandardType.ANSI
                        ? ConstantsCollection.CTPTOnelineANSIImage : ConstantsCollection.CTPTOnelineIECImage;
                }
            }
        }
        public List<InstrumentInfo> InstrumentInfos { get; set; }

        /// <summary>
        /// Read from the executing assembly on every get; an empty string comes back when the
        /// assembly or its name is unavailable.
        /// </summary>
        public string SoftwareVersion
        {
            get
            {
                System.Reflection.Assembly execAssembly = System.Reflection.Assembly.GetExecutingAssembly();

                if (execAssembly != null)
                {
                    System.Reflection.AssemblyName assemblyName = execAssembly.GetName();

                    if (assemblyName != null)
                    {
                        return assemblyName.Version.ToString();
                    }
                }

                return "";
            }
        }

        public int ActiveInstrumentNdx { get; set; }


        #region Maintenance

        private string _FirmwareVersion;
        /// <summary>
        /// The getter reads the live meter controller, returning an empty string when none exists,
        /// not _FirmwareVersion; setting raises PropertyChanged so bound views re-read the
        /// controller value.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                if (_App.CommonCollections.MeterController == null)
                {
                    return "";
                }
                return _App.CommonCollections.MeterController.FirmwareVersion;
            }
            set
            {
                _FirmwareVersion = value;
                NotifyPropertyChanged(nameof(FirmwareVersion));
            }
        }

        /// <summary>
        /// Defaults are 500 pretrigger samples, brightness 50 and battery timeout 4; the plugged-in
        /// timeout starts at 0.
        /// </summary>
        public int PretriggerSamples { get; set; } = 500;
        public int ApplicationBrightness { get; set; } = 50;
        public int ScreenTimeOutBattery { get; set; } = 4;
        public int ScreenTimeOutPluggedIn { get; set; }
        public double IdleTimeThreshold { get; set; }

        /// <summary>
        /// A threshold of 0, which the constructor sets, or any negative value disables the idle
        /// timer.
        /// </summary>
        public bool IsIdleTimeEnabled => IdleTimeThreshold > 0;
        #endregion
        #endregion

        /// <summary>
        /// Reverse of GetDescriptionString: scans every SampleRate and keeps the one whose text
        /// equals the description exactly and case-sensitively, so "9.6 kHz" gives Rate_9600hz.
        /// Null, empty or unmatched text falls back to Rate_7200hz. Both sides are formatted under
        /// the same current culture, so the match holds whichever decimal separator that culture
        /// uses.
        /// </summary>
        public SampleRate GetSampleRateEnumFromDescription(string description)
        {
            var sampleRate = SampleRate.Rate_7200hz;
            if (!string.IsNullOrEmpty(description))
            {
                foreach (SampleRate enumValue in Enum.GetValues(typeof(SampleRate)))
                {
                    if (description.Equals(GetDescriptionString(enumValue)))
                    {
                        sampleRate = enumValue;
                    }
                }
            }
           
            return sampleRate;
        }
        /// <summary>
        /// Returns one text per SampleRate in enum declaration order, so list index i matches the
        /// i-th enum value, from "3.6 kHz" up to "28.8 kHz".
        /// </summary>
        public List<string> GetListEnumsSampleRate()
        {
            var enumsDescriptions = new List<string>();
            foreach (SampleRate enumVal in Enum.GetValues(typeof(SampleRate)))
            {
                enumsDescriptions.Add(GetDescriptionString(enumVal));
            }
            return enumsDescriptions;
        }
        /// <summary>
        /// Builds "&lt;kHz value&gt; kHz" through string.Format with the current culture, so
        /// Rate_14400hz gives "14.4 kHz"; a value outside the cases returns just "kHz".
        /// </summary>
        public string GetDescriptionString(SampleRate sampleRate)
        {
            var suffix = "kHz";
            switch (sampleRate)
            {
                case SampleRate.Rate_3600hz:
                    suffix = string.Format("{0} {1}", 3.6, suffix);
                    break;
                case SampleRate.Rate_4800hz:
                    suffix = string.Format("{0} {1}", 4.8, suffix);
                    break;
                case SampleRate.Rate_7200hz:
                    suffix = string.Format("{0} {1}", 7.2, suffix);
                    break;
                case SampleRate.Rate_9600hz:
                    suffix = string.Format("{0} {1}", 9.6, suffix);
                    break;
                case SampleRate.Rate_14400hz:
                    suffix = string.Format("{0} {1}", 14.4, suffix);
                    break;
                case SampleRate.Rate_28800hz:
                    suffix = string.Format("{0} {1}", 28.8, suffix);
                    break;
                default:
                    break;
            }
            return suffix;
        }


        public List<PhaseReference> VoltagePhaseReferences { get; set; }
        public List<PhaseReference> CurrentPhaseReferences { get; set; }
        /// <summary>
        /// A new list is built on every read, voltage references first and current references
        /// after, so with the default lists V1 to V4 sit at indexes 0 to 3 and I1 to I4 at 4 to 7.
        /// </summary>
        public List<PhaseReference> PhaseReferences => VoltagePhaseReferences.Concat(CurrentPhaseReferences).ToList();

        public double UnitBaseFrequency { get; set; }
        
        /// <summary>
        /// An empty <c>Phase Reference</c> list item
        /// </summary>
        public PhaseReference EmptyPhaseReference => new PhaseReference(PhaseReferenceID.Empty, ChannelType.Voltage, 0, "");

        /// <summary>
        /// Sub-settings get the App here but are not initialized; InitializeConfigSettings must be
        /// called afterwards for that.
        /// </summary>
        public MeterConfigSettings(App app)
        {
            _App = app;
            Frequencies = new List<FrequencySetting>
            {
                new FrequencySetting(FrequencySetting.FrequencyType.FrequencyDetected),
                new FrequencySetting(FrequencySetting.FrequencyType.Frequency50),
                new FrequencySetting(FrequencySetting.FrequencyType.Frequency60),
                new FrequencySetting(FrequencySetting.FrequencyType.Frequency400)
            };
            // Every scheme has exactly three labels, which is the count UpdatePhaseReferences
            // loops over.
            PhaseLabelsByType = new Dictionary<PhaseLabel, List<string>>()
            {
                { PhaseLabel.ABC, new List<string>{ "A", "B", "C" } },
                { PhaseLabel.OneTwoThree, new List<string>{ "1", "2", "3" } },
                { PhaseLabel.XYZ, new List<string>{ "X", "Y", "Z" } },
                { PhaseLabel.RST, new List<string>{ "R", "S", "T" } },
            };
            // Voltage and current references
            VoltagePhaseReferences = new List<PhaseReference>()
            {
                new PhaseReference(PhaseReferenceID.V1, ChannelType.Voltage, 0, "V1"),
                new PhaseReference(PhaseReferenceID.V2, ChannelType.Voltage, 1, "V2"),
                new PhaseReference(PhaseReferenceID.V3, ChannelType.Voltage, 2, "V3"),
                new PhaseReference(PhaseReferenceID.V4, ChannelType.Voltage, 3, "V4")
            };
            CurrentPhaseReferences = new List<PhaseReference>()
            {
                new PhaseReference(PhaseReferenceID.I1, ChannelType.Current, 0, "I1"),
                new PhaseReference(PhaseReferenceID.I2, ChannelType.Current, 1, "I2"),
                new PhaseReference(PhaseReferenceID.I3, ChannelType.Current, 2, "I3"),
                new PhaseReference(PhaseReferenceID.I4, ChannelType.Current, 3, "I4")
            };
            WaveformSampleRate = SampleRate.Rate_7200hz;
            SelectedPhaseLabel = PhaseLabel.ABC;
            Channel4Label = ConstantsCollection.DefaultChannel4Label;
            VoltageCharLabel = VoltageChar.V;
            // Starts on the detected-frequency entry, the same object held at index 0 of
            // Frequencies.
            BaseFrequency = Frequencies[0];
            SelectedDateTime = DateTimeType.Internal;
            EnableFlyOverText = false;
            IdleTimeThreshold = 0;

            PhaseConfig = new PhaseConfigSettings(_App);
            CTPTConfig = new CTPTConfigSettings(_App);
            ChannelConfig = new ChannelConfigSettings(_App);
            TimerConfig = new TimerConfigSettings(_App);
            ChartOptions = new ChartOptions(4);
            // Assigned after CTPTConfig is created so the setter can give it the ANSI one-line
            // image.
            ElecStandard = ElecStandardType.ANSI;
            // One default instrument entry, which ActiveInstrumentNdx 0 points at.
            InstrumentInfos = new List<InstrumentInfo> { new InstrumentInfo() };
            // Two binary inputs at indexes 0 and 1; UpdateConfigSettings overwrites them by index.
            BinaryInputs = new List<BinaryInput>(){
                new BinaryInput(0, "BI #1"),
                new BinaryInput(1, "BI #2")
            };
            ActiveInstrumentNdx = 0;
            IdleTimeThreshold = 0; 
        }

        /// <summary>
        /// Timers and channels are initialized first, and the label refresh runs last so it sees
        /// the initialized objects, because UpdateAllLabelsConfigScreens calls into ChannelConfig,
        /// CTPTConfig and TimerConfig.
        /// </summary>
        public void InitializeConfigSettings()
        {
            TimerConfig.InitializeTimerConfig();
            ChannelConfig.InitializeChannelConfig();
            UpdateAllLabelsConfigScreens();
        }

        /// <summary>
        /// Index 3 returns Channel4Label; 0 to 2 read the selected scheme, so with RST index 1
        /// gives "S". If the scheme is missing from the dictionary, the "1","2","3" set is used.
        /// Any other index throws ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public string GetPhaseLabelFromList(int channelNdx) 
        {
            if(channelNdx == 3) {
                return Channel4Label;
            }
            // Retrieve from selected labels
            if(PhaseLabelsByType.ContainsKey(SelectedPhaseLabel))
            {
                return PhaseLabelsByType[SelectedPhaseLabel][channelNdx];
            } else {
                return PhaseLabelsByType[PhaseLabel.OneTwoThree][channelNdx];
            } 
        }
        /// <summary>
        /// Inverse of GetPhaseLabelFromList. Channel4Label is checked first, so a label that equals
        /// both it and a scheme label gives 3. With ABC, "C" gives 2; an unknown label yields
        /// IndexOf -1 and is mapped to 0, as is a missing scheme through FirstOrDefault. phaseLabel
        /// must not be null, since Equals is called on it.
        /// </summary>
        public int GetChannelNdxOfPhaseLabel(string phaseLabel)
        {
            if(phaseLabel.Equals(Channel4Label))
            {
                return 3;
            }

            int ret = PhaseLabelsByType.Where(p => p.Key == SelectedPhaseLabel).Select(p => p.Value.IndexOf(phaseLabel)).FirstOrDefault();
            if(ret < 0)
            {
                return 0;
            }

            return ret;
        }

        /// <summary>
        /// Searches the combined voltage-then-current list, so V2 gives 1 and I1 gives 4; Empty,
        /// not in the default lists, gives -1.
        /// </summary>
        public int GetNdxOfPhaseReferencID(PhaseReferenceID referenceID)
        {
            return PhaseReferences.FindIndex(p => p.ReferenceID == referenceID);
        }

        /// <summary>
        /// In the Harmonics view the chosen WaveformSampleRate is ignored and the controller's
        /// harmonics defaults are sent instead. The meter controller must exist, since it is used
        /// without a null check.
        /// </summary>
        public void UpdateSampleRate()
        {
            if (_App.CommonCollections.SelectedView == CommonCollections.PMM2ViewType.Harmonics)
            {
                _App.CommonCollections.MeterController.SetSampleRate(
                    _App.CommonCollections.MeterController.WaveformSampleCountDefaultForHarmonics,
                    _App.CommonCollections.MeterController.WaveformSampleDecimationDefaultForHarmonics);
                return;
            }

            // Decimation maps 28800 Hz down to the chosen rate: 28800 / 8 = 3600, / 6 = 4800, / 4
            // = 7200, / 3 = 9600, / 2 = 14400, / 1 = 28800. A value not listed keeps 4.
            int waveformSampleDecimation = 4;

            switch (WaveformSampleRate)
            {
                case SampleRate.Rate_3600hz:
                    waveformSampleDecimation = 8;
                    break;
                case SampleRate.Rate_4800hz:
                    waveformSampleDecimation = 6;
                    break;
                case SampleRate.Rate_7200hz:
                    waveformSampleDecimation = 4;
                    break;
                case SampleRate.Rate_9600hz:
                    waveformSampleDecimation = 3;
                    break;
                case SampleRate.Rate_14400hz:
                    waveformSampleDecimation = 2;
                    break;
                case SampleRate.Rate_28800hz:
                    waveformSampleDecimation = 1;
                    break;
            }
            // Non-harmonics views always use a sample count of 250 with the decimation chosen
            // above.
            _App.CommonCollections.MeterController.SetSampleRate(250, waveformSampleDecimation);
        }

        /// <summary>
        /// Writes the voltage letter plus label and "I" plus label into the first three voltage and
        /// current references; for example, with XYZ, index 1 becomes "IY". The last entry of each
        /// list then takes Channel4Label. This relies on each list holding at least three entries,
        /// with the fourth channel last.
        /// </summary>
        private void UpdatePhaseReferences()
        {
            var phaseLabels = PhaseLabelsByType[SelectedPhaseLabel];
            var referencesCount = phaseLabels.Count;
            for (var i = 0; i < referencesCount; ++i)
            {
                VoltagePhaseReferences[i].ReferenceDisplay = VoltageCharLabelLetter + phaseLabels[i];
                CurrentPhaseReferences[i].ReferenceDisplay = "I" + phaseLabels[i];
            }
            // Update Fourth Channel too - assumes 4 channels
            VoltagePhaseReferences.Last().ReferenceDisplay = VoltageCharLabelLetter + Channel4Label;
            CurrentPhaseReferences.Last().ReferenceDisplay = "I" + Channel4Label;
        }

        /// <summary>
        /// References are rebuilt before the tables get the new labels. PhaseConfig is flagged
        /// through PhaseLabelsChanged, and the config screens are refreshed last. The foreach casts
        /// each table view to MeterTable, so a view of another type would throw
        /// InvalidCastException.
        /// </summary>
        public void UpdatePhaseLabels()
        {
            UpdatePhaseReferences();
            var selectedLabelPhases = PhaseLabelsByType[SelectedPhaseLabel];
            
            var tableViews = _App.CommonCollections.GetTableViewsByType(TableViewModel.TableType.Meter);
            foreach (MeterTable table in tableViews)
            {
                table.ChannelPhaseLabels = selectedLabelPhases;
            }
            PhaseConfig.PhaseLabelsChanged = true;
            UpdateAllLabelsConfigScreens();
        }

        /// <summary>
        /// Touches only the fourth voltage and current references and each meter table's
        /// Channel4PhaseLabel, leaving channels 1 to 3 as they were.
        /// </summary>
        public void Update4thPhaseLabels()
        {
            VoltagePhaseReferences.Last().ReferenceDisplay = VoltageCharLabelLetter + Channel4Label;
            CurrentPhaseReferences.Last().ReferenceDisplay = "I" + Channel4Label;
            var tableViews = _App.CommonCollections.GetTableViewsByType(TableViewModel.TableType.Meter);
            foreach (MeterTable table in tableViews)
            {
                table.Channel4PhaseLabel = Channel4Label;
            }

            PhaseConfig.PhaseLabelsChanged = true;
            UpdateAllLabelsConfigScreens();
        }

        /// <summary>
        /// The property is set first so that VoltageCharLabelLetter returns the new letter before
        /// the references are rebuilt. The meter table column titles and config screens are
        /// refreshed afterwards.
        /// </summary>
        public void UpdateVoltageChar(VoltageChar voltageChar)
        {
            VoltageCharLabel = voltageChar;

            // Update tables
            UpdatePhaseReferences();
            UpdateVoltageCharInTables();

            UpdateAllLabelsConfigScreens();
        }

        /// <summary>
        /// Pushes the current labels to the channel, CT/PT and timer settings in that order.
        /// </summary>
        public void UpdateAllLabelsConfigScreens()
        {
            ChannelConfig.UpdatePhaseLabelsForChannels();
            CTPTConfig.UpdatePhaseLabelsForCTPT();
            TimerConfig.UpdatePhaseLabelsForTimer();
        }

        /// <summary>
        /// Re-titles the Voltage, VoltageFreq, VoltageMinMax and Frequency meter tables;
        /// GetMeterTableByType must return a table for each of these types.
        /// </summary>
        private void UpdateVoltageCharInTables()
        {
            UpdateVoltageCharInTable(MeterTable.MeterTableType.Voltage);
            UpdateVoltageCharInTable(MeterTable.MeterTableType.VoltageFreq);
            UpdateVoltageCharInTable(MeterTable.MeterTableType.VoltageMinMax);
            UpdateVoltageCharInTable(MeterTable.MeterTableType.Frequency);
        }

        private void UpdateVoltageCharInTable(MeterTable.MeterTableType tableType)
        {
            _App.CommonCollections.GetMeterTableByType(tableType).UpdateColumnTitles();
        }

        /// <summary>
        /// An empty property name tells WPF bindings that every property on this object may have
        /// changed.
        /// </summary>
        private void NotifyChanged()
        {
            NotifyPropertyChanged(String.Empty);
        }

        /// <summary>
        /// Copies a saved profile into this object and its sub-settings, then notifies each one.
        /// Loops run over the profile's channel, timer and binary-input counts, so a profile with
        /// more entries than the target lists throws ArgumentOutOfRangeException; the chart loop
        /// runs over ChartOptions' own count instead. Phase reference display strings and the
        /// controller's sample rate are left as they were; UpdatePhaseLabels and UpdateSampleRate
        /// apply those.
        /// </summary>
        public void UpdateConfigSettings(Profiles.ConfigProfile configProfile)
        {
            // Main view
            WaveformSampleRate = configProfile.WaveformSampleRate;
            SelectedPhaseLabel = configProfile.SelectedPhaseLabel;
            Channel4Label = configProfile.Channel4Label;
            VoltageCharLabel = configProfile.VoltageCharLabel;
            BaseFrequency = configProfile.BaseFrequency;
            SelectedDateTime = configProfile.SelectedDateTime;

            // Maintenance view
            PretriggerSamples = configProfile.PretriggerSamples;
            ApplicationBrightness = configProfile.ApplicationBrightness;
            ScreenTimeOutBattery = configProfile.ScreenTimeOutBattery;
            ScreenTimeOutPluggedIn = configProfile.ScreenTimeOutPluggedIn;

            // One notification for everything set above, which covers properties such as
            // WaveformSampleRate and BaseFrequency whose setters raise none.
            NotifyChanged();

            var numberVChannels = configProfile.NewVoltageChannels.Count;
            var numberIChannels = configProfile.NewCurrentChannels.Count;
            // Channels view
            ChannelConfig.ReferenceChannel = configProfile.ReferenceChannel;
            ChannelConfig.SelectedType = configProfile.SelectedType;
            ChannelConfig.NotifyChanged();
            // Voltage
            for (var ndx = 0; ndx < numberVChannels; ndx++)
            {
                // Every field of each voltage channel item is overwritten by index, and the item
                // is notified once after all of them are set.
                ChannelConfig.VoltageChannelItems[ndx].TriggerType = configProfile.NewVoltageChannels[ndx].TriggerType;
                ChannelConfig.VoltageChannelItems[ndx].IsEnabled = configProfile.NewVoltageChannels[ndx].IsEnabled;
                ChannelConfig.VoltageChannelItems[ndx].Mode = configProfile.NewVoltageChannels[ndx].Mode;
                ChannelConfig.VoltageChannelItems[ndx].IntegrationCycles = configProfile.NewVoltageChannels[ndx].IntegrationCycles;
                ChannelConfig.VoltageChannelItems[ndx].IntegrationSeconds = configProfile.NewVoltageChannels[ndx].IntegrationSeconds;
                ChannelConfig.VoltageChannelItems[ndx].SelectedRange = configProfile.NewVoltageChannels[ndx].Range;
                ChannelConfig.VoltageChannelItems[ndx].TriggerLevel = configProfile.NewVoltageChannels[ndx].TriggerLevel;
                ChannelConfig.VoltageChannelItems[ndx].IsLowPassEnabled = configProfile.NewVoltageChannels[ndx].IsLowPassEnabled;
                ChannelConfig.VoltageChannelItems[ndx].IsExtCTSwitchOn = configProfile.NewVoltageChannels[ndx].IsExtCTEnabled;
                ChannelConfig.VoltageChannelItems[ndx].ExternalCTScale = configProfile.NewVoltageChannels[ndx].ExtCTScale;
                ChannelConfig.VoltageChannelItems[ndx].AnalogZeroThreshold = configProfile.NewVoltageChannels[ndx].AnalogZeroThreshold;
                ChannelConfig.VoltageChannelItems[ndx].AnalogDebounceMs = configProfile.NewVoltageChannels[ndx].AnalogDebounceMs;

                ChannelConfig.VoltageChannelItems[ndx].NotifyChanged();
            }
            // Current
            for (var ndx = 0; ndx < numberIChannels; ndx++)
            {
                // Same per-index copy and single notification for the current channel items.
                ChannelConfig.CurrentChannelItems[ndx].TriggerType = configProfile.NewCurrentChannels[ndx].TriggerType;
                ChannelConfig.CurrentChannelItems[ndx].IsEnabled = configProfile.NewCurrentChannels[ndx].IsEnabled;
                ChannelConfig.CurrentChannelItems[ndx].Mode = configProfile.NewCurrentChannels[ndx].Mode;
                ChannelConfig.CurrentChannelItems[ndx].IntegrationCycles = configProfile.NewCurrentChannels[ndx].IntegrationCycles;
                ChannelConfig.CurrentChannelItems[ndx].IntegrationSeconds = configProfile.NewCurrentChannels[ndx].IntegrationSeconds;
                ChannelConfig.CurrentChannelItems[ndx].SelectedRange = configProfile.NewCurrentChannels[ndx].Range;
                ChannelConfig.CurrentChannelItems[ndx].TriggerLevel = configProfile.NewCurrentChannels[ndx].TriggerLevel;
                ChannelConfig.CurrentChannelItems[ndx].IsLowPassEnabled = configProfile.NewCurrentChannels[ndx].IsLowPassEnabled;
                ChannelConfig.CurrentChannelItems[ndx].IsExtCTSwitchOn = configProfile.NewCurrentChannels[ndx].IsExtCTEnabled;
                ChannelConfig.CurrentChannelItems[ndx].ExternalCTScale = configProfile.NewCurrentChannels[ndx].ExtCTScale;
                ChannelConfig.CurrentChannelItems[ndx].AnalogZeroThreshold = configProfile.NewCurrentChannels[ndx].AnalogZeroThreshold;
                ChannelConfig.CurrentChannelItems[ndx].AnalogDebounceMs = configProfile.NewCurrentChannels[ndx].AnalogDebounceMs;
                ChannelConfig.CurrentChannelItems[ndx].NotifyChanged();
            }

            // Phase view
            PhaseConfig.Rotation = configProfile.Rotation;
            PhaseConfig.Convention = configProfile.Convention;
            PhaseConfig.XAxis0 = configProfile.XAxis0;
            PhaseConfig.ActiveVoltageWyeDelta = configProfile.VoltageWyeDelta;
            PhaseConfig.NotifyChanged();

            // CT & PT view
            ElecStandard = configProfile.ElecStandard;
            CTPTConfig.IsPrimaryEnabled = configProfile.IsPrimaryEnabled;
            CTPTConfig.PrimaryCurrent = configProfile.PrimaryCurrent;
            CTPTConfig.SecondaryCurrent = configProfile.SecondaryCurrent;
            CTPTConfig.PrimaryVoltagePhasePhaseRaw = configProfile.PrimaryVoltagePhasePhaseRaw;
            CTPTConfig.SecondaryVoltagePhasePhase = configProfile.SecondaryVoltagePhasePhase;
            CTPTConfig.PrimaryVoltagePhaseNeutralRaw = configProfile.PrimaryVoltagePhaseNeutralRaw;
            CTPTConfig.SecondaryVoltagePhaseNeutral = configProfile.SecondaryVoltagePhaseNeutral;
            CTPTConfig.Channel4PrimaryVoltagePhaseNeutralRaw = configProfile.Channel4PrimaryVoltagePhaseNeutralRaw;
            CTPTConfig.Channel4SecondayVoltagePhaseNeutral = configProfile.Channel4SecondayVoltagePhaseNeutral;
            CTPTConfig.Channel4PrimaryCurrent = configProfile.Channel4PrimaryCurrent;
            CTPTConfig.Channel4SecondaryCurrent = configProfile.Channel4SecondaryCurrent;
            CTPTConfig.NotifyChanged();

            // Triggers view
            for(var ndx = 0; ndx < configProfile.NewTimers.Count; ndx ++) {
                    // Each timer is overwritten by index. Each condition-binding text is computed
                    // from the condition assigned just before it, so that assignment order must
                    // stay.
                    TimerConfig.Timers[ndx].IsEnabled = configProfile.NewTimers[ndx].IsEnabled;
                    TimerConfig.Timers[ndx].TimerName = configProfile.NewTimers[ndx].Name;
                    TimerConfig.Timers[ndx].StartCondition = configProfile.NewTimers[ndx].StartCondition;
                    TimerConfig.Timers[ndx].StartConditionBinding = EnumHelper.GetDescription(TimerConfig.Timers[ndx].StartCondition);
                    TimerConfig.Timers[ndx].StartChannel = configProfile.NewTimers[ndx].StartChannel;
                    TimerConfig.Timers[ndx].StartBinaryInput = configProfile.NewTimers[ndx].StartBinaryInput;
                    TimerConfig.Timers[ndx].StopCondition = configProfile.NewTimers[ndx].StopCondition;
                    TimerConfig.Timers[ndx].StopConditionBinding = EnumHelper.GetDescription(TimerConfig.Timers[ndx].StopCondition);
                    TimerConfig.Timers[ndx].StopChannel = configProfile.NewTimers[ndx].StopChannel;
                    TimerConfig.Timers[ndx].StopBinaryInput = configProfile.NewTimers[ndx].StopBinaryInput;
                    TimerConfig.Timers[ndx].Mode = configProfile.NewTimers[ndx].Mode;
                    TimerConfig.Timers[ndx].NotifyChanged();
            }

            for (var ndx = 0; ndx < configProfile.NewBinaryInputs.Count; ndx++)
            {
                // Binary inputs are copied by index, so the profile must not hold more than the
                // two created in the constructor.
                BinaryInputs[ndx].InputType = configProfile.NewBinaryInputs[ndx].InputType;
                BinaryInputs[ndx].VoltageThreshold = configProfile.NewBinaryInputs[ndx].VoltageThreshold;
                BinaryInputs[ndx].Trigger = configProfile.NewBinaryInputs[ndx].Trigger;
                BinaryInputs[ndx].DebounceTime = configProfile.NewBinaryInputs[ndx].DebounceTime;
                BinaryInputs[ndx].NotifyChanged();
            }
            ChartOptions.AxisColor = configProfile.AxisColor;
            ChartOptions.BackgroundColor = configProfile.BackgroundColor;
            ChartOptions.GridColor = configProfile.GridColor;
            ChartOptions.LabelColor = configProfile.LabelColor;
            // Iterates over ChartOptions' channel items, so the profile's ColorChannelItems must
            // have at least that many entries.
            for (var ndx = 0; ndx < ChartOptions.ChannelItems.Count; ndx++)
            {
                ChartOptions.ChannelItems[ndx].VoltageTraceColor = configProfile.ColorChannelItems[ndx].VoltageTraceColor;
                ChartOptions.ChannelItems[ndx].CurrentTraceColor = configProfile.ColorChannelItems[ndx].CurrentTraceColor;
            }
            ChartOptions.NotifyChanged();
        }

        public enum ChannelType 
        {
            Current,
            Voltage 
        }
        public enum DateTimeType 
        {
            IRIG,
            Internal,
            SetInternal
        }
        public enum ElecStandardType 
        {
            ANSI,
            IEC
        }

        /// <summary>
        /// Only OneTwoThree carries a Description attribute, giving the display text "123".
        /// </summary>
        public enum PhaseLabel 
        {
            ABC,
            [Description("123")]
            OneTwoThree,
            XYZ,
            RST
        }
        /// <summary>
        /// Empty follows the four voltage and four current IDs and is not in either default
        /// reference list.
        /// </summary>
        public enum PhaseReferenceID 
        {
            V1,
            V2,
            V3,
            V4,
            I1,
            I2,
            I3,
            I4,
            Empty,
        };

        /// <summary>
        /// Declared in ascending rate order, which is the order GetListEnumsSampleRate lists them
        /// in.
        /// </summary>
        public enum SampleRate 
        {
            Rate_3600hz,
            Rate_4800hz,
            Rate_7200hz,
            Rate_9600hz,
            Rate_14400hz,
            Rate_28800hz
        };
        /// <summary>
        /// The chosen value's description is the prefix letter of the voltage reference display
        /// strings.
        /// </summary>
        public enum VoltageChar 
        {
            V,
            U
        }
    }
}
