/*
 * Holds one snapshot of meter readings for display: per-channel voltage and current vectors, power
 * values, waveforms, harmonics, binary inputs, timers and battery state. The constructor sizes
 * every per-channel, per-input and per-timer list with empty or null entries, so each index exists
 * before any data arrives. UpdateFromPmmData rebuilds all those lists from scratch, sized by the
 * driver data's own array lengths. It then copies values across channel by channel and optionally
 * runs an FFT per channel. It finishes with a single change notification for the whole object.
 */
using PmmDriver;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using System.Collections.Generic;
using System.Linq;

namespace PMM2.WPF.MeterDataModel
{
    public class MeterData : NotifyPropertyChangedBase
    {
        public List<ChannelVector> VoltageChannelData { get; set; }

        public List<ChannelVector> CurrentChannelData { get; set; }

        public List<double?> WattsData { get; set; }

        public List<double?> VarsData { get; set; }

        public List<double?> PfData { get; set; }

        public List<double?> VasData { get; set; }

        public List<List<WaveformSample>> VoltageChannelWaveformData { get; set; }

        public List<List<WaveformSample>> CurrentChannelWaveformData { get; set; }

        public List<List<WaveformSample>> BinaryInputChannelWaveformData { get; set; }

        public List<HarmonicData> VoltageChannelHarmonics { get; set; }

        public List<HarmonicData> CurrentChannelHarmonics { get; set; }

        public double HarmonicsBaseFrequency { get; set; }

        public List<bool?> BinaryInputStates { get; set; }

        public List<double?> Timers { get; set; }

        public BatteryData BatteryData { get; set; }

        public bool? TriggerState { get; set; }

        public int UpdateCount { get; set; }

        public double? MaxVoltage { get; set; }
        public double? MinVoltage { get; set; }
        public double? MaxCurrent { get; set; }
        public double? MinCurrent { get; set; }

        /// <summary>
        /// Defaults give four channels, two binary inputs and ten timers, so every index exists
        /// before the first update.
        /// </summary>
        public MeterData(int numChannels = 4, int numBinaryInputs = 2, int numTimers = 10)
        {
            Initialize(numChannels, numBinaryInputs, numTimers);
        }

        /// <summary>
        /// Replaces every list and the battery object with new instances rather than clearing the
        /// old ones; entries start as null, empty waveforms, and default vectors and harmonics, and
        /// a count of zero yields empty lists.
        /// </summary>
        private void Initialize(int numChannels, int numBinaryInputs, int numTimers)
        {
            this.VoltageChannelData = new List<ChannelVector>();
            this.CurrentChannelData = new List<ChannelVector>();
            this.VoltageChannelWaveformData = new List<List<WaveformSample>>();
            this.CurrentChannelWaveformData = new List<List<WaveformSample>>();
            this.BinaryInputChannelWaveformData = new List<List<WaveformSample>>();
            this.VoltageChannelHarmonics = new List<HarmonicData>();
            this.CurrentChannelHarmonics = new List<HarmonicData>();
            this.WattsData = new List<double?>();
            this.VarsData = new List<double?>();
            this.PfData = new List<double?>();
            this.VasData = new List<double?>();

            this.BinaryInputStates = new List<bool?>();
            this.Timers = new List<double?>();
            this.BatteryData = new BatteryData();
            this.TriggerState = null;
            this.UpdateCount = 0;

            for (int channelIndex = 0; channelIndex < numChannels; channelIndex++)
            {
                this.VoltageChannelData.Add(new ChannelVector());
                this.CurrentChannelData.Add(new ChannelVector());
                this.WattsData.Add(null);
                this.VarsData.Add(null);
                this.PfData.Add(null);
                this.VasData.Add(null);

                this.VoltageChannelWaveformData.Add(new List<WaveformSample>());
                this.CurrentChannelWaveformData.Add(new List<WaveformSample>());

                this.VoltageChannelHarmonics.Add(new HarmonicData());
                this.CurrentChannelHarmonics.Add(new HarmonicData());
            }

            for (int binaryInputIndex = 0; binaryInputIndex < numBinaryInputs; binaryInputIndex++)
            {
                this.BinaryInputStates.Add(null);
                this.BinaryInputChannelWaveformData.Add(new List<WaveformSample>());
            }

            for (int timerIndex = 0; timerIndex < numTimers; timerIndex++)
            {
                this.Timers.Add(null);
            }
        }

        public void UpdateFromPmmData(Pmm pmmData, FrequencySetting baseFrequency, int waveformSampleCount, int waveformDecimation, bool calulateHarmonics)
        {
            int numChannels = pmmData.m_IVectors.Length;
            int numBinaryInputChannels = pmmData.m_bBiState.Length;
            int numTimers = pmmData.m_TimerSecs.Length;

            // Reinitializing first discards the previous snapshot entirely, so nothing from an
            // earlier update survives, such as harmonics when calulateHarmonics is now false.
            this.Initialize(numChannels, numBinaryInputChannels, numTimers);

            this.TriggerState = pmmData.m_Cfg.m_bIsTriggered;
            this.UpdateCount = pmmData.m_UpdateCount;

            // FrequencyDetected takes the frequency the driver detects. Any other selection uses
            // the fixed FrequencyValue. The result is also the base frequency passed to the FFT
            // below.
            this.HarmonicsBaseFrequency = baseFrequency.FrequencySelection == FrequencySetting.FrequencyType.FrequencyDetected ? pmmData.CalculateDetectedFrequency() : baseFrequency.FrequencyValue;

            // for each phase channel
            for (int channelIndex = 0; channelIndex < numChannels; channelIndex++)
            {
                List<double> currentChannelWaveform = pmmData.m_WaveformData.m_I[channelIndex];
                List<double> voltageChannelWaveform = pmmData.m_WaveformData.m_V[channelIndex];

                for (int i = 0; i < currentChannelWaveform.Count; i++)
                {
                    // Sample time is the decimated sample index scaled by SAMPLE_TIME_MS and by
                    // 1000; for example, i = 3 with decimation 4 gives 12 × SAMPLE_TIME_MS × 1000.
                    double timeInterval = (double)(i * waveformDecimation) * PmmDefs.SAMPLE_TIME_MS * 1000.0;
                    this.CurrentChannelWaveformData[channelIndex].Add(new WaveformSample() { Time = timeInterval, Value = currentChannelWaveform[i] });
                }

                // Voltage and current waveforms are walked separately, so each keeps its own
                // length.
                for (int i = 0; i < voltageChannelWaveform.Count; i++)
                {
                    double timeInterval = (double)(i * waveformDecimation) * PmmDefs.SAMPLE_TIME_MS * 1000.0;
                    this.VoltageChannelWaveformData[channelIndex].Add(new WaveformSample() { Time = timeInterval, Value = voltageChannelWaveform[i] });
                }

                // current
                this.CurrentChannelData[channelIndex].Amplitude = pmmData.m_IVectors[channelIndex].m_Amp;
                this.CurrentChannelData[channelIndex].DC = pmmData.m_IVectors[channelIndex].m_Dc;
                // In phase-to-phase mode, the first three current channels have m_RefLLoffsetPhase
                // subtracted from their phase, and the difference is passed through Phase0to360;
                // any fourth or later channel keeps its raw phase.
                if (pmmData.IsPhaseToPhaseMode() && channelIndex < 3)
                {
                    this.CurrentChannelData[channelIndex].PhaseAngle = pmmData.Phase0to360(pmmData.m_IVectors[channelIndex].m_Phase - pmmData.m_Cfg.m_RefLLoffsetPhase);
                }
                else
                {
                    this.CurrentChannelData[channelIndex].PhaseAngle = pmmData.m_IVectors[channelIndex].m_Phase;
                }
                this.CurrentChannelData[channelIndex].Frequency = pmmData.m_IVectors[channelIndex].m_Freq;
                this.CurrentChannelData[channelIndex].MinAmplitude = pmmData.m_IVectors[channelIndex].m_Min;
                this.CurrentChannelData[channelIndex].MaxAmplitude = pmmData.m_IVectors[channelIndex].m_Max;

                // voltage
                if (pmmData.IsPhaseToPhaseMode() && channelIndex < 3)
                {
                    // For the same three channels, the voltage comes wholly from the line-to-line
                    // vectors instead of the per-phase ones, with the same phase offset as the
                    // current above, so voltage and current angles share one reference.
                    this.VoltageChannelData[channelIndex].Amplitude = pmmData.m_LLVectors[channelIndex].m_Amp;
                    this.VoltageChannelData[channelIndex].DC = pmmData.m_LLVectors[channelIndex].m_Dc;
                    this.VoltageChannelData[channelIndex].PhaseAngle = pmmData.Phase0to360(pmmData.m_LLVectors[channelIndex].m_Phase - pmmData.m_Cfg.m_RefLLoffsetPhase);
                    this.VoltageChannelData[channelIndex].Frequency = pmmData.m_LLVectors[channelIndex].m_Freq;
                    this.VoltageChannelData[channelIndex].MinAmplitude = pmmData.m_LLVectors[channelIndex].m_Min;
                    this.VoltageChannelData[channelIndex].MaxAmplitude = pmmData.m_LLVectors[channelIndex].m_Max;
                }
                else
                {
                    this.VoltageChannelData[channelIndex].Amplitude = pmmData.m_VVectors[channelIndex].m_Amp;
                    this.VoltageChannelData[channelIndex].DC = pmmData.m_VVectors[channelIndex].m_Dc;
                    this.VoltageChannelData[channelIndex].PhaseAngle = pmmData.m_VVectors[channelIndex].m_Phase;
                    this.VoltageChannelData[channelIndex].Frequency = pmmData.m_VVectors[channelIndex].m_Freq;
                    this.VoltageChannelData[channelIndex].MinAmplitude = pmmData.m_VVectors[channelIndex].m_Min;
                    this.VoltageChannelData[channelIndex].MaxAmplitude = pmmData.m_VVectors[channelIndex].m_Max;
                }

                // Power values are copied as they are for each channel, with no phase-to-phase
                // adjustment.
                this.WattsData[channelIndex] = pmmData.m_Watts[channelIndex];
                this.VarsData[channelIndex] = pmmData.m_Vars[channelIndex];
                this.PfData[channelIndex] = pmmData.m_Pf[channelIndex];
                this.VasData[channelIndex] = pmmData.m_VAs[channelIndex];

                // calcuate harmonics
                if (calulateHarmonics)
                {
                    // get FFT harmonics
                    PmmDriver.HarmonicsData voltageHarmonicsData = new PmmDriver.HarmonicsData()
                    {
                        m_IorV = IORV.IORV_VOLTAGE,
                        m_ChanNdx = channelIndex,
                        Frequency = HarmonicsBaseFrequency
                    };

                    PmmDriver.HarmonicsData currentHarmonicsData = new PmmDriver.HarmonicsData()
                    {
                        m_IorV = IORV.IORV_CURRENT,
                        m_ChanNdx = channelIndex,
                        Frequency = HarmonicsBaseFrequency
                    };

                    // Both FFTs use the base frequency chosen above and the same sample count and
                    // decimation; each request names its channel and whether it is voltage or
                    // current, and the result is read back from the matching channel slot.
                    PmmDriver.FFT.GetFFT(ref pmmData.m_WaveformData, ref voltageHarmonicsData, waveformSampleCount, waveformDecimation);
                    PmmDriver.FFT.GetFFT(ref pmmData.m_WaveformData, ref currentHarmonicsData, waveformSampleCount, waveformDecimation);

                    // FFT results are key/value pairs; ordering by key and keeping only the values
                    // gives a list whose positions follow key order, e.g. keys 3, 1, 2 holding a,
                    // b, c become [b, c, a].
                    this.VoltageChannelHarmonics[channelIndex].Harmonics = voltageHarmonicsData.m_V_FFT_Results[channelIndex].OrderBy(fftPair => fftPair.Key).Select(fftPair => fftPair.Value).ToList();
                    this.CurrentChannelHarmonics[channelIndex].Harmonics = currentHarmonicsData.m_I_FFT_Results[channelIndex].OrderBy(fftPair => fftPair.Key).Select(fftPair => fftPair.Value).ToList();
                }
            }

            // Binary inputs take their count from m_bBiState, so m_WaveformData.m_BI needs at
            // least that many lists; their samples use the same time scale as the analog
            // waveforms.
            for (int binaryInputIndex = 0; binaryInputIndex < numBinaryInputChannels; binaryInputIndex++)
            {
                this.BinaryInputStates[binaryInputIndex] = pmmData.m_bBiState[binaryInputIndex];
                this.BinaryInputChannelWaveformData[binaryInputIndex].Clear();

                for (int i = 0; i < pmmData.m_WaveformData.m_BI[binaryInputIndex].Count; i++)
                {
                    double timeInterval = (double)(i * waveformDecimation) * PmmDefs.SAMPLE_TIME_MS * 1000.0;
                    this.BinaryInputChannelWaveformData[binaryInputIndex].Add(new WaveformSample(timeInterval, pmmData.m_WaveformData.m_BI[binaryInputIndex][i]));
                }
            }

            for (int timerIndex = 0; timerIndex < numTimers; timerIndex++)
            {
                // Timers are copied index for index from m_TimerSecs.
                this.Timers[timerIndex] = pmmData.m_TimerSecs[timerIndex];
            }

            // Battery fields are copied into the BatteryData created by Initialize: AC presence
            // becomes IsCharging, remaining power becomes the percent charged, and battery
            // temperature becomes the Celsius value.
            this.BatteryData.IsCharging = pmmData.m_Battery.m_bAcOn;
            this.BatteryData.PercentCharged = pmmData.m_Battery.m_PowRem;
            this.BatteryData.TemperatureC = pmmData.m_Battery.m_BatTemp;
            
            // Passes an empty property name, which under the INotifyPropertyChanged convention
            // means all properties changed; it comes last so listeners see a complete snapshot.
            this.NotifyPropertyChanged(string.Empty);
        }
    }

    /// <summary>
    /// One point of a waveform: a time on the scale built in UpdateFromPmmData and the sample
    /// value; the parameterless constructor serves object initializers, and the other takes time
    /// before value.
    /// </summary>
    public class WaveformSample
    {
        public double Value { get; set; }

        public double Time { get; set; }

        public WaveformSample() { }

        public WaveformSample(double sampleTime, double sampleValue)
        {
            this.Time = sampleTime;
            this.Value = sampleValue;
        }
    }
}
