using PmmDriver;
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.Views.CustomUserForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PMM2.WPF.Controllers
{
    /// <summary>
    /// The one link between the app and the instrument: it holds the driver's Pmm, turns each
    /// packet the Pmm's reader applies into a MeterData for the pages, maps the app's settings
    /// onto the Pmm's configuration, and writes the recording and snapshot files.
    /// </summary>
    public class MeterReadingService
    {
        #region Types
        /// <summary>
        /// The part of the configuration a page has changed.
        /// </summary>
        public enum PmmConfigurationType
        {
            System,
            BinaryInput,
            Channel,
            Timer
        }
        #endregion

        #region Variables
        /// <summary>
        /// The instrument's command port.
        /// </summary>
        private const int PmmPort = 8002;

        /// <summary>
        /// How long a snapshot waits for the next packet.
        /// </summary>
        private const int SnapshotTimeoutMs = 5000;

        private readonly App _App;
        private Pmm _Pmm;

        /// <summary>
        /// True once the settings have been sent, so m_Cfg is what the instrument holds.
        /// </summary>
        private bool _bConfigSent;

        private int _WaveformSampleCount = 250;
        private int _WaveformDecimation = 4;

        /// <summary>
        /// Set while a MeterData waits for the UI thread; packets arriving meanwhile are not shown.
        /// </summary>
        private volatile bool _bMeterDataPending;
        private bool? _LastTriggerState;

        private volatile bool _bIsRecording;
        private string _RecordingFileName;
        private SelectedHarmoicsData _RecordingHarmonics;
        private TimeSpan _RecordingPeriod;
        private DateTime _RecordingEnd;
        private DateTime _NextRecordingTime;
        private int _RecordingRowNumber;
        private int _RecordingFileCount;

        private volatile TaskCompletionSource<MeterData> _SnapshotRequest;
        private volatile bool _bSnapshotHarmonics;

        private readonly List<ScheduledEvents> _ScheduledEvents = new List<ScheduledEvents>();
        private readonly System.Threading.Timer _ScheduleTimer;
        #endregion

        #region Events
        /// <summary>
        /// Raised on the UI thread with the readings of a packet.
        /// </summary>
        public event EventHandler<MeterData> MeterDataUpdated;
        public event EventHandler<bool> TriggerStateChanged;
        /// <summary>
        /// Raised on whichever thread starts or stops the recording.
        /// </summary>
        public event EventHandler<bool> RecordingStateChanged;
        /// <summary>
        /// The scheduled list changed; true when an entry left it.
        /// </summary>
        public event EventHandler<bool> ChangingRecordingList;
        #endregion

        #region Properties
        public bool IsConnected => _Pmm != null && _Pmm.m_Sock != null && _Pmm.m_Sock.Connected;
        public bool IsRecording => _bIsRecording;

        /// <summary>
        /// The waveform capture the harmonics view asks for: 1024 samples at 7.2 kHz span several
        /// cycles of any system frequency, enough for the 50 harmonics.
        /// </summary>
        public int WaveformSampleCountDefaultForHarmonics => 1024;
        public int WaveformSampleDecimationDefaultForHarmonics => 4;

        public string SerialNumber => DeviceField(info => info.m_SN);
        public string Model => DeviceField(info => info.m_Model);
        public string FirmwareVersion => DeviceField(info => info.m_FirmwareVer);
        public string BootloaderVersion => DeviceField(info => info.m_BootloaderVer);
        public string CpldVersion => DeviceField(info => info.m_CpldVer);
        public string IPAddress => DeviceField(info => info.m_IPaddress);
        public string DspBoardRevision => DeviceField(info => info.m_DspVer);
        public string VpmmBoardRevision => DeviceField(info => info.m_VpmmVer);
        public string IpmmBoardRevision => DeviceField(info => info.m_IpmmVer);
        public string CalibrationDate => DeviceField(info => info.m_CalDate);
        #endregion

        #region Constructor
        /// <summary>
        /// Runs inside CommonCollections' constructor, so nothing of CommonCollections is read
        /// here.
        /// </summary>
        public MeterReadingService(App app)
        {
            _App = app;
            _ScheduleTimer = new System.Threading.Timer(state => CheckRecordingTimes(), null, 1000, 1000);
        }
        #endregion

        #region Connection
        /// <summary>
        /// Makes the device the instrument in use (also g.m_Pmm) and connects to it, filling the
        /// device's QC fields. A device in its bootloader is only kept for the firmware loader and
        /// gives false, as does a failed connection.
        /// </summary>
        public bool SetInstrument(DeviceInfo deviceInfo)
        {
            if (_Pmm != null)
            {
                StopAndFlushPacketReader();
                _Pmm.Close();
            }
            _Pmm = new Pmm();
            _Pmm.m_DeviceInfo = deviceInfo;
            _bConfigSent = false;
            _LastTriggerState = null;
            if (deviceInfo.m_IsInBFmode)
            {
                return false;
            }
            if (!_Pmm.Open(PmmPort))
            {
                LogHelper.LogError("MeterReadingService: could not connect to " + deviceInfo.m_IPaddress + ".");
                return false;
            }
            deviceInfo.GetQCInfo(_Pmm);
            LogHelper.LogInfo("MeterReadingService: connected to " + deviceInfo.m_SN + " at " + deviceInfo.m_IPaddress + ".");
            return true;
        }

        public bool IsPmmSet()
        {
            return _Pmm != null;
        }

        public DeviceInfo GetActivePmmDeviceInfo()
        {
            return _Pmm?.m_DeviceInfo;
        }

        public BlackfinDownloaderLite GetBlackfinDownloaderLiteForCurrentPmm()
        {
            return new BlackfinDownloaderLite(GetActivePmmDeviceInfo());
        }

        /// <summary>
        /// The instrument as user-form scripts see it ("Pmm").
        /// </summary>
        public object GetInterfaceObj()
        {
            return new PmmInterfaceObj(_Pmm);
        }

        private string DeviceField(Func<DeviceInfo, string> field)
        {
            DeviceInfo deviceInfo = GetActivePmmDeviceInfo();
            return deviceInfo != null ? field(deviceInfo) ?? "" : "";
        }
        #endregion

        #region Readings
        /// <summary>
        /// Starts the Pmm's reader with the waveform capture last asked for.
        /// </summary>
        public void StartPacketReader()
        {
            if (!IsConnected)
            {
                return;
            }
            _Pmm.DataUpdated -= Pmm_DataUpdated;
            _Pmm.DataUpdated += Pmm_DataUpdated;
            _Pmm.SetSampleRate(_WaveformSampleCount, _WaveformDecimation);
            _Pmm.StartReader();
        }

        /// <summary>
        /// Stops the reader; a MeterData still on its way to the UI is the last one shown.
        /// </summary>
        public void StopAndFlushPacketReader()
        {
            if (_Pmm == null)
            {
                return;
            }
            _Pmm.StopReader();
            _Pmm.DataUpdated -= Pmm_DataUpdated;
            _SnapshotRequest?.TrySetCanceled();
        }

        public void SetSampleRate(int count, int decimation)
        {
            _WaveformSampleCount = count;
            _WaveformDecimation = decimation;
            if (IsConnected)
            {
                _Pmm.SetSampleRate(count, decimation);
            }
        }

        public void ToggleTrigger()
        {
            if (IsConnected)
            {
                _Pmm.ToggleTrigger();
            }
        }

        public void ResetMinMax()
        {
            if (IsConnected)
            {
                _Pmm.ResetMinMax();
            }
        }

        public void ResetTimers()
        {
            if (IsConnected)
            {
                _Pmm.ResetTimers();
            }
        }

        /// <summary>
        /// On the reader thread, after each packet: the harmonics are computed only when the
        /// harmonics view shows or a row that records them is due, since the FFT is costly.
        /// </summary>
        private void Pmm_DataUpdated(object sender, EventArgs e)
        {
            try
            {
                Pmm pmm = (Pmm)sender;
                DateTime now = DateTime.Now;
                bool recordRow = _bIsRecording && now >= _NextRecordingTime && now < _RecordingEnd;
                TaskCompletionSource<MeterData> snapshotRequest = _SnapshotRequest;
                bool calculateHarmonics = _App.CommonCollections.SelectedView == CommonCollections.PMM2ViewType.Harmonics
                    || (recordRow && MeterDataCsv.WantsHarmonics(_RecordingHarmonics))
                    || (snapshotRequest != null && _bSnapshotHarmonics);

                MeterData meterData = new MeterData();
                meterData.UpdateFromPmmData(pmm, _App.CommonCollections.ConfigSettings.BaseFrequency, pmm.m_WaveformSamples, pmm.m_WaveformDecimation, calculateHarmonics);

                if (recordRow)
                {
                    _NextRecordingTime = now + _RecordingPeriod;
                    RecordRow(now, meterData);
                    // Each row's min and max cover the time since the previous row.
                    pmm.ResetMinMax();
                }
                snapshotRequest?.TrySetResult(meterData);

                if (!_bMeterDataPending)
                {
                    _bMeterDataPending = true;
                    bool triggerChanged = meterData.TriggerState != _LastTriggerState;
                    _LastTriggerState = meterData.TriggerState;
                    _App.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        _bMeterDataPending = false;
                        if (triggerChanged)
                        {
                            TriggerStateChanged?.Invoke(this, meterData.TriggerState == true);
                        }
                        MeterDataUpdated?.Invoke(this, meterData);
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("MeterReadingService: failed to handle a packet.", ex);
            }
        }
        #endregion

        #region Configuration
        /// <summary>
        /// Maps the changed part of the settings onto the Pmm's configuration and sends it.
        /// </summary>
        public void UpdateConfigs(PmmConfigurationType configurationType)
        {
            if (!IsConnected)
            {
                return;
            }
            MeterConfigSettings settings = _App.CommonCollections.ConfigSettings;
            switch (configurationType)
            {
                case PmmConfigurationType.System:
                    MapSystemConfig(settings, _Pmm.m_Cfg);
                    break;
                case PmmConfigurationType.BinaryInput:
                    MapBinaryInputConfig(settings, _Pmm.m_Cfg);
                    break;
                case PmmConfigurationType.Channel:
                    MapChannelConfig(settings, _Pmm.m_Cfg);
                    break;
                case PmmConfigurationType.Timer:
                    MapTimerConfig(settings, _Pmm.m_Cfg);
                    break;
            }
            SendConfig();
        }

        public void UpdateAllConfigs()
        {
            if (!IsConnected)
            {
                return;
            }
            UpdatePmmClassConfigs();
            SendConfig();
        }

        /// <summary>
        /// Maps all the settings onto the Pmm's configuration without sending it.
        /// </summary>
        public void UpdatePmmClassConfigs()
        {
            if (_Pmm == null)
            {
                return;
            }
            MeterConfigSettings settings = _App.CommonCollections.ConfigSettings;
            MapSystemConfig(settings, _Pmm.m_Cfg);
            MapChannelConfig(settings, _Pmm.m_Cfg);
            MapBinaryInputConfig(settings, _Pmm.m_Cfg);
            MapTimerConfig(settings, _Pmm.m_Cfg);
        }

        /// <summary>
        /// The settings as the instrument holds them. Channel items are added when the settings
        /// have none yet.
        /// </summary>
        public MeterConfigSettings GetConfigValuesFromUnit()
        {
            MeterConfigSettings settings = new MeterConfigSettings(_App);
            if (_Pmm != null)
            {
                CopyConfigToSettings(_Pmm.m_Cfg, settings);
            }
            return settings;
        }

        /// <summary>
        /// Fills the settings from the connected instrument. The instrument reports no
        /// configuration, so it is known only once this program has sent it; before that the
        /// answer is false and the caller keeps its own defaults.
        /// </summary>
        public bool GetConfigsDefault(MeterConfigSettings settings)
        {
            if (!IsConnected || !_bConfigSent)
            {
                return false;
            }
            CopyConfigToSettings(_Pmm.m_Cfg, settings);
            return true;
        }

        private void SendConfig()
        {
            _Pmm.SendConfig();
            _bConfigSent = true;
            foreach (ChannelConfigItem item in _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems.Concat(_App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems))
            {
                item.NeedsUpdate = false;
                item.NeedsAnalgZeroUpdate = false;
            }
            foreach (Classes.Timer timer in _App.CommonCollections.ConfigSettings.TimerConfig.Timers)
            {
                timer.IsUpdated = true;
            }
        }

        /// <summary>
        /// Display mode, primary or secondary values, pretrigger and the CT and PT ratios (phases
        /// A to C share one pair, the fourth channel has its own).
        /// </summary>
        private static void MapSystemConfig(MeterConfigSettings settings, Config cfg)
        {
            cfg.m_MeasDispMode = (MEAS_DISP_MODE)(int)settings.PhaseConfig.ActiveVoltageWyeDelta;
            cfg.m_bDisplayAsPrimary = settings.CTPTConfig.IsPrimaryEnabled;
            cfg.m_PretriggerSamples = settings.PretriggerSamples;
            for (int channelNdx = 0; channelNdx < 4; channelNdx++)
            {
                cfg.m_VChans[channelNdx].m_VtCtRatio = channelNdx < 3 ? settings.CTPTConfig.VTRatio : settings.CTPTConfig.VTRatioChannel4;
                cfg.m_IChans[channelNdx].m_VtCtRatio = channelNdx < 3 ? settings.CTPTConfig.CTRatio : settings.CTPTConfig.CTRatioChannel4;
            }
        }

        /// <summary>
        /// The range is the index in the channel's range list (0 is auto). A channel whose trigger
        /// is off triggers below 0, which an amplitude never is.
        /// </summary>
        private static void MapChannelConfig(MeterConfigSettings settings, Config cfg)
        {
            ChannelConfigSettings channelConfig = settings.ChannelConfig;
            int referenceNdx = channelConfig.ReferenceChannel != null ? settings.GetNdxOfPhaseReferencID(channelConfig.ReferenceChannel.ReferenceID) : -1;
            cfg.m_RefChanNdx = referenceNdx >= 0 ? referenceNdx : 0;
            cfg.m_bUseOneCycleMinMax = channelConfig.VoltageMinMax == ChannelConfigSettings.MinMaxPeriodType.OneCycle ? 1 : 0;
            for (int flatNdx = 0; flatNdx < 8; flatNdx++)
            {
                cfg.GetChanCfg(flatNdx).m_bIsReference = flatNdx == cfg.m_RefChanNdx;
            }
            foreach (ChannelConfigItem item in channelConfig.VoltageChannelItems.Concat(channelConfig.CurrentChannelItems).Where(item => item.ChannelItemNdx < 4))
            {
                ChanConfig chan = cfg.GetChanCfg(item.Type == MeterConfigSettings.ChannelType.Voltage, item.ChannelItemNdx);
                chan.m_Range = item.SelectedRange != null ? item.SelectedRange.RangeNdx : 0;
                chan.m_Mode = (ModeEnum)(int)item.Mode;
                chan.m_IntegrationCycles = item.IntegrationCycles;
                chan.m_DcIntegrationSeconds = item.IntegrationSeconds;
                chan.m_DcIntegrationSamples = item.IntegrationSeconds * 1000.0 / PmmDefs.SAMPLE_TIME_MS;
                chan.m_bLowPassFilterOn = item.IsLowPassEnabled;
                chan.m_bExternalCt = item.IsExtCTSwitchOn;
                chan.m_ExternalScale = item.ExternalCTScale;
                chan.m_bTriggerLessThan = item.TriggerType != ChannelConfigSettings.TriggerType.GreaterThan;
                chan.m_TriggerLevel = item.TriggerType == ChannelConfigSettings.TriggerType.Off ? 0 : item.TriggerLevel;
                chan.m_AnalogZeroThreshold = item.AnalogZeroThreshold;
                chan.m_AnalogZeroThresholdCT = item.Type == MeterConfigSettings.ChannelType.Current ? item.AnalogZeroThreshold : 0;
                chan.m_AnalogDebounceMs = item.AnalogDebounceMs;
            }
        }

        private static void MapBinaryInputConfig(MeterConfigSettings settings, Config cfg)
        {
            foreach (BinaryInput binaryInput in settings.BinaryInputs.Where(input => input.BinaryInputNdx < cfg.m_Bi.Length))
            {
                BinaryInputCfg bi = cfg.m_Bi[binaryInput.BinaryInputNdx];
                bi.m_Mode = binaryInput.InputMode;
                bi.m_Threshold = binaryInput.VoltageThreshold;
                bi.m_DebounceMs = binaryInput.DebounceTime;
                bi.m_TrigCaptureMode = (BiCaptureMode)(int)binaryInput.Trigger;
                bi.m_bBuzzerOn = binaryInput.IsBuzzerOn;
            }
        }

        /// <summary>
        /// A timer's source is its binary input's index, or for the other conditions the channel
        /// as Config.GetChanCfg counts them (V1-V4 then I1-I4).
        /// </summary>
        private static void MapTimerConfig(MeterConfigSettings settings, Config cfg)
        {
            foreach (Classes.Timer timer in settings.TimerConfig.Timers.Where(timer => timer.TimerNum >= 1 && timer.TimerNum <= cfg.m_TimerCfg.Length))
            {
                TimerCfg timerCfg = cfg.m_TimerCfg[timer.TimerNum - 1];
                timerCfg.m_bEnabled = timer.IsEnabled;
                timerCfg.m_Mode = timer.Mode == TimerConfigSettings.TimerMode.Empty ? TMODE.OneShot : (TMODE)(int)timer.Mode;
                timerCfg.m_StartMode = ToTStart(timer.StartCondition);
                timerCfg.m_StartSrc = TimerSource(settings, timer.IsTimerSourceBinary(TimerConfigSettings.StartStop.Start), timer.StartBinaryInput, timer.StartChannel);
                timerCfg.m_StopMode = ToTStart(timer.StopCondition);
                timerCfg.m_StopSrc = TimerSource(settings, timer.IsTimerSourceBinary(TimerConfigSettings.StartStop.Stop), timer.StopBinaryInput, timer.StopChannel);
            }
        }

        private static TSTART ToTStart(TimerConfigSettings.TimerCondition condition)
        {
            return condition == TimerConfigSettings.TimerCondition.Empty ? TSTART.Software : (TSTART)(int)condition;
        }

        private static int TimerSource(MeterConfigSettings settings, bool isBinary, BinaryInput binaryInput, PhaseReference channel)
        {
            if (isBinary)
            {
                return binaryInput != null ? binaryInput.BinaryInputNdx : 0;
            }
            int channelNdx = channel != null ? settings.GetNdxOfPhaseReferencID(channel.ReferenceID) : -1;
            return channelNdx >= 0 ? channelNdx : 0;
        }

        /// <summary>
        /// The way back from the Pmm's configuration, for what the settings can take from it.
        /// </summary>
        private void CopyConfigToSettings(Config cfg, MeterConfigSettings settings)
        {
            settings.PhaseConfig.ActiveVoltageWyeDelta = (PhaseConfigSettings.VoltageWyeDelta)(int)cfg.m_MeasDispMode;
            settings.CTPTConfig.IsPrimaryEnabled = cfg.m_bDisplayAsPrimary;
            settings.PretriggerSamples = cfg.m_PretriggerSamples;

            ChannelConfigSettings channelConfig = settings.ChannelConfig;
            if (cfg.m_RefChanNdx >= 0 && cfg.m_RefChanNdx < settings.PhaseReferences.Count)
            {
                channelConfig.ReferenceChannel = settings.PhaseReferences[cfg.m_RefChanNdx];
            }
            channelConfig.VoltageMinMax = channelConfig.CurrentMinMax = cfg.m_bUseOneCycleMinMax != 0 ? ChannelConfigSettings.MinMaxPeriodType.OneCycle : ChannelConfigSettings.MinMaxPeriodType.Integrated;
            if (channelConfig.VoltageChannelItems.Count == 0 && channelConfig.CurrentChannelItems.Count == 0)
            {
                for (int channelNdx = 0; channelNdx < 4; channelNdx++)
                {
                    channelConfig.VoltageChannelItems.Add(new ChannelConfigItem(channelNdx, settings.VoltagePhaseReferences[channelNdx].ReferenceDisplay, MeterConfigSettings.ChannelType.Voltage, _App));
                    channelConfig.CurrentChannelItems.Add(new ChannelConfigItem(channelNdx, settings.CurrentPhaseReferences[channelNdx].ReferenceDisplay, MeterConfigSettings.ChannelType.Current, _App));
                }
            }
            foreach (ChannelConfigItem item in channelConfig.VoltageChannelItems.Concat(channelConfig.CurrentChannelItems).Where(item => item.ChannelItemNdx < 4))
            {
                bool isVoltage = item.Type == MeterConfigSettings.ChannelType.Voltage;
                ChanConfig chan = cfg.GetChanCfg(isVoltage, item.ChannelItemNdx);
                List<ChannelRangeSetting> ranges = isVoltage ? channelConfig.VoltageChannelRanges : channelConfig.CurrentChannelRanges;
                item.SelectedRange = ranges.FirstOrDefault(range => range.RangeNdx == chan.m_Range) ?? item.SelectedRange;
                item.Mode = (ChannelConfigSettings.ChannelMode)(int)chan.m_Mode;
                item.IntegrationCycles = chan.m_IntegrationCycles;
                item.IntegrationSeconds = chan.m_DcIntegrationSeconds;
                item.IsLowPassEnabled = chan.m_bLowPassFilterOn;
                item.IsExtCTSwitchOn = chan.m_bExternalCt;
                item.ExternalCTScale = chan.m_ExternalScale;
                item.TriggerType = !chan.m_bTriggerLessThan ? ChannelConfigSettings.TriggerType.GreaterThan
                    : chan.m_TriggerLevel == 0 ? ChannelConfigSettings.TriggerType.Off : ChannelConfigSettings.TriggerType.LessThan;
                item.TriggerLevel = chan.m_TriggerLevel;
            }

            foreach (BinaryInput binaryInput in settings.BinaryInputs.Where(input => input.BinaryInputNdx < cfg.m_Bi.Length))
            {
                BinaryInputCfg bi = cfg.m_Bi[binaryInput.BinaryInputNdx];
                // The mode goes first: the threshold is kept only for a voltage input.
                binaryInput.InputMode = bi.m_Mode;
                binaryInput.VoltageThreshold = bi.m_Threshold;
                binaryInput.DebounceTime = bi.m_DebounceMs;
                binaryInput.Trigger = (BinaryInput.BinaryInputTrigger)(int)bi.m_TrigCaptureMode;
                binaryInput.IsBuzzerOn = bi.m_bBuzzerOn;
            }
        }
        #endregion

        #region Recording and snapshots
        /// <summary>
        /// Records a row every periodSec seconds for maxTimeSec seconds into the file in the
        /// recordings folder, which OpenFile picks.
        /// </summary>
        public void StartRecording(SelectedHarmoicsData harmonics, string fileName, double periodSec, double maxTimeSec)
        {
            if (_bIsRecording)
            {
                return;
            }
            _RecordingFileName = OpenFile(fileName, ConstantsCollection.RecordingsFileFolder, harmonics);
            _RecordingFileCount = 1;
            // A copy, as a scheduled entry keeps, so edits in the popup during the recording
            // leave its rows matching its header.
            _RecordingHarmonics = new ScheduledEvents(harmonics, fileName, periodSec, maxTimeSec, DateTime.Now).ChosenHarmonicsData;
            _RecordingRowNumber = MeterDataCsv.RowCount(Path.Combine(_App.Storage.GetPmmStoragePath(ConstantsCollection.RecordingsFileFolder), _RecordingFileName));
            _RecordingPeriod = TimeSpan.FromSeconds(periodSec);
            _NextRecordingTime = DateTime.Now;
            _RecordingEnd = _NextRecordingTime.AddSeconds(maxTimeSec);
            _bIsRecording = true;
            LogHelper.LogInfo("MeterReadingService: recording into " + _RecordingFileName + " every " + periodSec + " s for " + maxTimeSec + " s.");
            RecordingStateChanged?.Invoke(this, true);
        }

        public void StopRecording()
        {
            if (!_bIsRecording)
            {
                return;
            }
            _bIsRecording = false;
            LogHelper.LogInfo("MeterReadingService: recording into " + _RecordingFileName + " stopped.");
            RecordingStateChanged?.Invoke(this, false);
        }

        public void AddToScheduledList(SelectedHarmoicsData harmonics, string fileName, double interval, double maxTime, DateTime startTime)
        {
            lock (_ScheduledEvents)
            {
                _ScheduledEvents.Add(new ScheduledEvents(harmonics, fileName, interval, maxTime, startTime));
            }
            ChangingRecordingList?.Invoke(this, false);
        }

        public void RemoveFromScheduledList(ScheduledEvents scheduledEvent)
        {
            lock (_ScheduledEvents)
            {
                _ScheduledEvents.Remove(scheduledEvent);
            }
            ChangingRecordingList?.Invoke(this, true);
        }

        public List<ScheduledEvents> GetScheduledList()
        {
            lock (_ScheduledEvents)
            {
                return _ScheduledEvents.ToList();
            }
        }

        /// <summary>
        /// Every second: a recording whose time is up stops, then the first scheduled entry whose
        /// start time has come starts once no recording runs.
        /// </summary>
        private void CheckRecordingTimes()
        {
            if (_bIsRecording && DateTime.Now >= _RecordingEnd)
            {
                StopRecording();
            }
            ScheduledEvents dueEvent;
            lock (_ScheduledEvents)
            {
                dueEvent = _bIsRecording ? null : _ScheduledEvents.FirstOrDefault(scheduledEvent => scheduledEvent.StartTime <= DateTime.Now);
                _ScheduledEvents.Remove(dueEvent);
            }
            if (dueEvent != null)
            {
                try
                {
                    StartRecording(dueEvent.ChosenHarmonicsData, dueEvent.FileName, dueEvent.Interval, dueEvent.MaxTime);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("MeterReadingService: the scheduled recording into " + dueEvent.FileName + " did not start.", ex);
                }
                ChangingRecordingList?.Invoke(this, true);
            }
        }

        /// <summary>
        /// The CSV file in the folder that rows of this harmonics choice go to: a missing file or
        /// one with their header keeps the name; one with another header gives way to the next
        /// name in its series. Item1 is true when that file does not exist yet, Item2 is its name.
        /// Nothing is written here.
        /// </summary>
        public Tuple<bool, string> CheckFileAnHeader(string fileName, string folder, SelectedHarmoicsData harmonics)
        {
            string folderPath = _App.Storage.GetPmmStoragePath(folder);
            string name = Path.GetFileName(fileName);
            if (File.Exists(Path.Combine(folderPath, name)) && !MeterDataCsv.HeaderMatches(Path.Combine(folderPath, name), MeterDataCsv.Header(harmonics)))
            {
                name = FileHelper.GetNextFileNameInSeries(name, folder);
            }
            return Tuple.Create(!File.Exists(Path.Combine(folderPath, name)), name);
        }

        /// <summary>
        /// The file CheckFileAnHeader picks, with the header written into it when it is new.
        /// </summary>
        private string OpenFile(string fileName, string folder, SelectedHarmoicsData harmonics)
        {
            Tuple<bool, string> file = CheckFileAnHeader(fileName, folder, harmonics);
            if (file.Item1)
            {
                _App.Storage.CreateFolderOnDevice(folder);
                AppendLine(folder, file.Item2, MeterDataCsv.Header(harmonics));
            }
            return file.Item2;
        }

        /// <summary>
        /// Appends the row to the recording's file. A file past RecordingMaxFileSize bytes gives
        /// way to the next file of its series, and the recording stops when the
        /// RecordingMaxNumberOfFiles-th file is past it.
        /// </summary>
        private void RecordRow(DateTime time, MeterData meterData)
        {
            string folder = ConstantsCollection.RecordingsFileFolder;
            FileInfo file = new FileInfo(Path.Combine(_App.Storage.GetPmmStoragePath(folder), _RecordingFileName));
            if (file.Exists && file.Length > Properties.Settings.Default.RecordingMaxFileSize)
            {
                if (_RecordingFileCount >= Properties.Settings.Default.RecordingMaxNumberOfFiles)
                {
                    StopRecording();
                    return;
                }
                _RecordingFileCount++;
                _RecordingFileName = OpenFile(FileHelper.GetNextFileNameInSeries(_RecordingFileName, folder), folder, _RecordingHarmonics);
                _RecordingRowNumber = 0;
            }
            AppendLine(folder, _RecordingFileName, MeterDataCsv.Row(++_RecordingRowNumber, time, meterData, _RecordingHarmonics));
        }

        /// <summary>
        /// Appends the next packet's readings to the file in the snapshots folder. Item1 tells
        /// whether the row was written, Item2 is the file's name.
        /// </summary>
        public async Task<Tuple<bool, string>> RecordSnapshotData(string fileName, SelectedHarmoicsData harmonics)
        {
            string name = CheckFileAnHeader(fileName, ConstantsCollection.SnapshotsFileFolder, harmonics).Item2;
            bool written = false;
            if (IsConnected)
            {
                TaskCompletionSource<MeterData> request = new TaskCompletionSource<MeterData>(TaskCreationOptions.RunContinuationsAsynchronously);
                _bSnapshotHarmonics = MeterDataCsv.WantsHarmonics(harmonics);
                _SnapshotRequest = request;
                if (await Task.WhenAny(request.Task, Task.Delay(SnapshotTimeoutMs)) == request.Task && request.Task.Status == TaskStatus.RanToCompletion)
                {
                    OpenFile(name, ConstantsCollection.SnapshotsFileFolder, harmonics);
                    int rowNumber = MeterDataCsv.RowCount(Path.Combine(_App.Storage.GetPmmStoragePath(ConstantsCollection.SnapshotsFileFolder), name)) + 1;
                    written = AppendLine(ConstantsCollection.SnapshotsFileFolder, name, MeterDataCsv.Row(rowNumber, DateTime.Now, request.Task.Result, harmonics));
                }
                _SnapshotRequest = null;
            }
            return Tuple.Create(written, name);
        }

        private bool AppendLine(string folder, string fileName, string line)
        {
            string error = _App.Storage.AppendToFile(folder, fileName, line + "\n");
            if (!string.IsNullOrEmpty(error))
            {
                LogHelper.LogError("MeterReadingService: could not write to " + fileName + ": " + error);
            }
            return string.IsNullOrEmpty(error);
        }
        #endregion
    }
}
