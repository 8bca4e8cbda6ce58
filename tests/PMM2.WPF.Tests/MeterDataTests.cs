using System;
using System.Threading.Tasks;
using PmmDriver;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.MeterDataModel;
using Xunit;

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// The readings path of MeterReadingService: on each packet the Pmm's reader applies, a
    /// MeterData is filled by MeterData.UpdateFromPmmData, and the tables, charts and harmonics
    /// views show what it holds.
    /// </summary>
    public class MeterDataTests
    {
        [Fact]
        public void PacketsFromTheInstrumentBecomeTheMeterReadings()
        {
            // The stand-in's own load: 230 V and 5 A lagging 30° at 50 Hz on three phases, V1
            // with 5 % third harmonic, I1 with 10 % fifth.
            Simulator.PmmSimulator simulator = new Simulator.PmmSimulator(0, 0);
            simulator.Start();
            Pmm pmm = new Pmm { m_DeviceInfo = new DeviceInfo("127.0.0.1 - PMM - Simulator - 2.1.0") };
            TaskCompletionSource<MeterData> phaseReadings = new TaskCompletionSource<MeterData>();
            TaskCompletionSource<MeterData> lineReadings = new TaskCompletionSource<MeterData>();
            pmm.DataUpdated += (sender, e) =>
            {
                try
                {
                    // On the reader thread, as MeterReadingService does it.
                    if (pmm.m_WaveformSamples != 1024)
                        return;
                    MeterData data = new MeterData();
                    data.UpdateFromPmmData(pmm, new FrequencySetting(FrequencySetting.FrequencyType.FrequencyDetected), pmm.m_WaveformSamples, pmm.m_WaveformDecimation, !phaseReadings.Task.IsCompleted);
                    if (phaseReadings.TrySetResult(data))
                        pmm.m_Cfg.m_MeasDispMode = MEAS_DISP_MODE.LN_LL;
                    else if (pmm.IsPhaseToPhaseMode() && pmm.m_Cfg.m_RefLLoffsetPhase != 0)
                        lineReadings.TrySetResult(data);
                }
                catch (Exception ex)
                {
                    phaseReadings.TrySetException(ex);
                    lineReadings.TrySetException(ex);
                }
            };
            try
            {
                Assert.True(pmm.Open(simulator.TcpPort));
                pmm.SetSampleRate(1024, 4);
                pmm.StartReader();
                Assert.True(lineReadings.Task.Wait(10000));
            }
            finally
            {
                pmm.StopReader();
                pmm.Close();
                simulator.Stop();
            }

            MeterData phase = phaseReadings.Task.Result;
            Assert.Equal(230 * Math.Sqrt(1.0025), phase.VoltageChannelData[0].Amplitude.Value, 0.01);
            Assert.Equal(120, phase.VoltageChannelData[1].PhaseAngle.Value, 0.01);
            Assert.Equal(50, phase.VoltageChannelData[2].Frequency.Value);
            Assert.Equal(5 * Math.Sqrt(1.01), phase.CurrentChannelData[0].Amplitude.Value, 0.001);
            Assert.Equal(30, phase.CurrentChannelData[0].PhaseAngle.Value, 0.01);
            Assert.Equal(230 * 5 * Math.Cos(Math.PI / 6), phase.WattsData[1].Value, 0.5);
            Assert.Equal(0.866, phase.PfData[1].Value, 0.001);
            Assert.Equal(0, phase.VoltageChannelData[3].Amplitude.Value);
            Assert.False(phase.TriggerState);
            Assert.Equal(87, phase.BatteryData.PercentCharged);
            // The waveform's time axis: 1024 samples 4 base periods (1/28.8 ms) apart, in µs.
            Assert.Equal(1024, phase.VoltageChannelWaveformData[0].Count);
            Assert.Equal(4000 / 28.8, phase.CurrentChannelWaveformData[0][1].Time, 0.001);
            // The harmonics at the detected frequency, listed by order from 0 (DC).
            Assert.Equal(50, phase.HarmonicsBaseFrequency);
            Assert.Equal(230, phase.VoltageChannelHarmonics[0].Harmonics[1], 3.0);
            Assert.Equal(11.5, phase.VoltageChannelHarmonics[0].Harmonics[3], 1.0);
            Assert.Equal(0.5, phase.CurrentChannelHarmonics[0].Harmonics[5], 0.1);

            // Phase to phase: V1-V3 show V12, V23, V31 and the currents turn with them, all
            // measured from V12.
            MeterData line = lineReadings.Task.Result;
            Assert.Equal(230 * Math.Sqrt(3), line.VoltageChannelData[1].Amplitude.Value, 0.01);
            Assert.Equal(0, line.VoltageChannelData[0].PhaseAngle.Value, 0.01);
            Assert.Equal(120, line.VoltageChannelData[1].PhaseAngle.Value, 0.01);
            Assert.Equal(240, line.VoltageChannelData[2].PhaseAngle.Value, 0.01);
            Assert.Equal(60, line.CurrentChannelData[0].PhaseAngle.Value, 0.01);
            Assert.Empty(line.VoltageChannelHarmonics[0].Harmonics);
        }
    }
}
