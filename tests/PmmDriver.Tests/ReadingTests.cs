using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Simulator;
using Xunit;

// FFT keeps its working state in static fields, and the reader runs it on every packet, so no two
// tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PmmDriver.Tests
{
    /// <summary>
    /// The reader and the commands against the instrument stand-in, which computes each packet from
    /// the signals it is given.
    /// </summary>
    public class ReadingTests
    {
        [Fact]
        public void ReaderFillsReadingsComputedFromSignals()
        {
            PmmSimulator simulator = new PmmSimulator(0, 0);
            // Three phases of 120 V at 60 Hz, I1 2 A lagging 45°, V4 100 V with 20 % third
            // harmonic and 2 V DC.
            simulator.Dispatch(null, "SIG,0,120,0,60,0");
            simulator.Dispatch(null, "SIG,1,120,120,60,0");
            simulator.Dispatch(null, "SIG,2,120,240,60,0");
            simulator.Dispatch(null, "SIG,3,100,0,60,2,3,20");
            simulator.Dispatch(null, "SIG,4,2,45,60,0");
            simulator.Dispatch(null, "BIS,1,1");
            Pmm pmm = Connect(simulator);
            try
            {
                int events = 0;
                pmm.DataUpdated += (sender, e) => events++;
                WaitForPackets(pmm, 1);
                Assert.True(events > 0);
                Assert.True(pmm.m_Cfg.m_bConnectedRTS);

                AssertVector(pmm.m_VVectors[0], 120, 0, 60, 0);
                AssertVector(pmm.m_VVectors[1], 120, 120, 60, 0);
                AssertVector(pmm.m_VVectors[3], 100 * Math.Sqrt(1.04), 0, 60, 2);
                AssertVector(pmm.m_IVectors[0], 2, 45, 60, 0);
                AssertVector(pmm.m_IVectors[3], 0, 0, 0, 0);
                // V1 - V2 leads V1 by 30°.
                AssertVector(pmm.m_LLVectors[0], 120 * Math.Sqrt(3), 330, 60, 0);
                Assert.Equal(240 * Math.Cos(Math.PI / 4), pmm.m_Watts[0], 2);
                Assert.Equal(240 * Math.Sin(Math.PI / 4), pmm.m_Vars[0], 2);
                Assert.Equal(240, pmm.m_VAs[0], 2);
                Assert.Equal(Math.Cos(Math.PI / 4), pmm.m_Pf[0], 3);
                Assert.Equal(0, pmm.m_Watts[3], 3);
                Assert.Equal(new[] { false, true }, pmm.m_bBiState);
                Assert.Equal(60, pmm.CalculateDetectedFrequency());

                // 250 samples at 7.2 kHz: two cycles of 120 samples and a few more.
                Assert.Equal(250, pmm.m_WaveformData.m_V[0].Count);
                Assert.Equal(120 * Math.Sqrt(2), pmm.m_WaveformData.m_V[0].Max(), 0.5);
                Assert.All(pmm.m_WaveformData.m_BI[1], sample => Assert.Equal(1, sample));

                // The harmonics FFT.GetFFT finds in Pmm's own V4 waveform.
                Assert.Equal(100, pmm.m_HarmonicsData.m_V_FFT_Results[3][60], 5.0);
                Assert.Equal(20, pmm.m_HarmonicsData.m_V_FFT_Results[3][180], 1.0);
                Assert.True(pmm.m_HarmonicsData.m_V_FFT_Results[3][120] < 2);
            }
            finally
            {
                pmm.StopReader();
                pmm.Close();
                simulator.Stop();
            }
        }

        [Fact]
        public void ConfigurationAndActionsChangeWhatTheInstrumentSends()
        {
            PmmSimulator simulator = new PmmSimulator(0, 0);
            Pmm pmm = Connect(simulator);
            try
            {
                WaitForPackets(pmm, 1);
                // V2 as reference, shown line-to-line; the default signals lag 0, 120 and 240°.
                pmm.m_Cfg.m_RefChanNdx = 1;
                pmm.m_Cfg.m_MeasDispMode = MEAS_DISP_MODE.LN_LL;
                pmm.m_Cfg.m_TimerCfg[2].m_bEnabled = true;
                pmm.SendConfig();
                pmm.ResetTimers();
                pmm.SetSampleRate(100, 2);
                pmm.ToggleTrigger();
                simulator.Dispatch(null, "SIG,0,100,0,50,0");
                WaitForPackets(pmm, 2);

                Assert.Equal(240, pmm.m_VVectors[0].m_Phase, 2);
                Assert.Equal(0, pmm.m_VVectors[1].m_Phase, 2);
                // V23 is the reference line-to-line vector, so it shows at 0.
                Assert.Equal(330, pmm.m_Cfg.m_RefLLoffsetPhase, 2);
                Assert.Equal(0, pmm.Phase0to360(pmm.m_LLVectors[1].m_Phase - pmm.m_Cfg.m_RefLLoffsetPhase), 2);
                Assert.True(pmm.m_TimerSecs[2] > 0);
                Assert.Equal(0, pmm.m_TimerSecs[0]);
                Assert.Equal(100, pmm.m_WaveformData.m_I[3].Count);
                Assert.Equal(2, pmm.m_WaveformDecimation);
                Assert.True(pmm.m_Cfg.m_bIsTriggered);
                // V1 fell from 230 V with 5 % third harmonic to 100 V.
                Assert.Equal(100, pmm.m_VVectors[0].m_Min, 2);
                Assert.Equal(230 * Math.Sqrt(1.0025), pmm.m_VVectors[0].m_Max, 2);

                pmm.ResetMinMax();
                pmm.ToggleTrigger();
                WaitForPackets(pmm, 2);
                Assert.Equal(100, pmm.m_VVectors[0].m_Max, 2);
                Assert.False(pmm.m_Cfg.m_bIsTriggered);
            }
            finally
            {
                pmm.StopReader();
                pmm.Close();
                simulator.Stop();
            }
        }

        [Theory]
        [InlineData(-30, 330)]
        [InlineData(725, 5)]
        public void Phase0to360Wraps(double phase, double expected)
        {
            Assert.Equal(expected, new Pmm().Phase0to360(phase), 9);
        }

        [Fact]
        public void PhaseToPhaseModeAndDetectedFrequencyFollowConfig()
        {
            Pmm pmm = new Pmm();
            Assert.False(pmm.IsPhaseToPhaseMode());
            pmm.m_Cfg.m_MeasDispMode = MEAS_DISP_MODE.LN_LL;
            Assert.True(pmm.IsPhaseToPhaseMode());

            // The reference channel's frequency, else the first channel that has one.
            Assert.Equal(0, pmm.CalculateDetectedFrequency());
            pmm.m_IVectors[1].m_Freq = 50;
            Assert.Equal(50, pmm.CalculateDetectedFrequency());
            pmm.m_Cfg.m_RefChanNdx = 6;
            pmm.m_IVectors[2].m_Freq = 60;
            Assert.Equal(60, pmm.CalculateDetectedFrequency());
        }

        static Pmm Connect(PmmSimulator simulator)
        {
            simulator.Start();
            Pmm pmm = new Pmm();
            pmm.m_DeviceInfo = new DeviceInfo("127.0.0.1 - PMM - Simulator - 2.1.0");
            Assert.True(pmm.Open(simulator.TcpPort));
            pmm.m_ReaderIntervalMs = 20;
            pmm.StartReader();
            return pmm;
        }

        /// <summary>
        /// Two packets after a command make sure one was requested after it.
        /// </summary>
        static void WaitForPackets(Pmm pmm, int packets)
        {
            int target = pmm.m_UpdateCount + packets;
            Stopwatch waited = Stopwatch.StartNew();
            while (pmm.m_UpdateCount < target)
            {
                Assert.True(waited.ElapsedMilliseconds < 10000, "No measurement packet arrived.");
                Thread.Sleep(10);
            }
        }

        static void AssertVector(Vector vector, double amp, double phase, double freq, double dc)
        {
            Assert.Equal(amp, vector.m_Amp, 2);
            Assert.Equal(phase, vector.m_Phase, 2);
            Assert.Equal(freq, vector.m_Freq, 2);
            Assert.Equal(dc, vector.m_Dc, 2);
        }
    }
}
