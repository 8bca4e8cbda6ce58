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
        public void ReaderRaisesItsEventAndFillsBinaryInputsAndCurrentHarmonics()
        {
            PmmSimulator simulator = new PmmSimulator(0, 0);
            simulator.Dispatch(null, "BIS,1,1");
            Pmm pmm = Connect(simulator);
            try
            {
                int events = 0;
                pmm.DataUpdated += (sender, e) => events++;
                WaitForPackets(pmm, 2);
                Assert.True(events > 0);
                Assert.True(pmm.m_Cfg.m_bConnectedRTS);
                Assert.Equal(new[] { false, true }, pmm.m_bBiState);
                Assert.All(pmm.m_WaveformData.m_BI[1], sample => Assert.Equal(1, sample));
                // The currents' FFTs beside the voltages': I1 has the stand-in's 10 % fifth harmonic.
                Assert.Equal(0.5, pmm.m_HarmonicsData.m_I_FFT_Results[0].OrderBy(pair => pair.Key).ElementAt(5).Value, 0.05);
            }
            finally
            {
                pmm.StopReader();
                pmm.Close();
                simulator.Stop();
            }
        }

        [Fact]
        public void ConfigurationAndActionChangeWhatTheInstrumentSends()
        {
            PmmSimulator simulator = new PmmSimulator(0, 0);
            Pmm pmm = Connect(simulator);
            try
            {
                // V2 as reference, shown line-to-line; the default signals lag 0, 120 and 240°.
                pmm.m_Cfg.m_RefChanNdx = 1;
                pmm.m_Cfg.m_MeasDispMode = MEAS_DISP_MODE.LN_LL;
                pmm.SendConfig();
                pmm.ToggleTrigger();
                WaitForPackets(pmm, 2);

                Assert.Equal(240, pmm.m_VVectors[0].m_Phase, 2);
                // V23, the reference line-to-line vector, is the line-to-line phases' zero.
                Assert.Equal(330, pmm.m_Cfg.m_RefLLoffsetPhase, 2);
                Assert.True(pmm.m_Cfg.m_bIsTriggered);
            }
            finally
            {
                pmm.StopReader();
                pmm.Close();
                simulator.Stop();
            }
        }

        [Fact]
        public void DetectedFrequencyIsTheReferenceChannelsElseTheFirstWithOne()
        {
            Pmm pmm = new Pmm();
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
    }
}
