using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace PmmDriver.Tests
{
    public class MeasurementTests
    {
        [Theory]
        // 200 samples per cycle: decimation is lowered until the window spans at most 2 cycles.
        [InlineData(100, 8, 10, 50, 100, 4)]
        // At decimation 1 the sample count shrinks instead.
        [InlineData(500, 1, 10, 50, 400, 1)]
        // A window shorter than one cycle grows to one cycle.
        [InlineData(10, 1, 10, 50, 200, 1)]
        // At 20 Hz a cycle is 500 samples, but MinFreq 40 caps it at 250.
        [InlineData(1000, 1, 40, 20, 500, 1)]
        public void CalSampleCntDecFitsWindowToOneOrTwoCycles(int count, int decimation, int minFreq, double freq, int expectedCount, int expectedDecimation)
        {
            HarmonicsData harmonics = new HarmonicsData { Frequency = freq };
            Assert.Equal(new[] { expectedCount, expectedDecimation }, harmonics.CalSampleCntDec(count, decimation, 10000, minFreq));
        }

        [Fact]
        public void GetFFTFindsHarmonicsOfSyntheticWaveform()
        {
            // 50 Hz at decimation 4 (7200 samples/s): 144 samples per cycle, 7 whole cycles in 1024.
            new Pmm();
            WaveformData waveforms = new WaveformData();
            for (int n = 0; n < 1024; n++)
            {
                double wt = 2 * Math.PI * 50 * n * 4 / 28800.0;
                waveforms.m_V[1].Add(325 * Math.Sin(wt) + 50 * Math.Sin(3 * wt));
                waveforms.m_I[1].Add(10 * Math.Cos(wt));
            }

            HarmonicsData voltage = new HarmonicsData { m_IorV = IORV.IORV_VOLTAGE, m_ChanNdx = 1, Frequency = 50 };
            FFT.GetFFT(ref waveforms, ref voltage, 1024, 4);
            Dictionary<double, double> v = voltage.m_V_FFT_Results[1];
            Assert.Equal(51, v.Count);
            // The interpolation onto 512 points costs a few percent and leaks about 1 into the
            // neighbouring harmonics.
            Assert.Equal(325 / Math.Sqrt(2), v[50], 2.0);
            Assert.Equal(50 / Math.Sqrt(2), v[150], 2.0);
            Assert.True(v[100] < 2);
            Assert.True(v[250] < 2);

            HarmonicsData current = new HarmonicsData { m_IorV = IORV.IORV_CURRENT, m_ChanNdx = 1, Frequency = 50 };
            FFT.GetFFT(ref waveforms, ref current, 1024, 4);
            Assert.Null(current.m_V_FFT_Results[1]);
            Assert.Equal(10 / Math.Sqrt(2), current.m_I_FFT_Results[1][50], 0.1);
        }

        [Fact]
        public void DumpNamesFileByModeAndTimeAndWritesHeader()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                new Dump(Path.Combine(folder, "log"), true);
                Dump waveforms = new Dump(Path.Combine(folder, "log"), false);
                waveforms.WriteLine("1,0,2\n");

                string readings = Directory.GetFiles(folder, "log_RD_*")[0];
                Assert.Matches(new Regex(@"^log_RD_\d{14}\.csv$"), Path.GetFileName(readings));
                Assert.StartsWith("#,Timestamp,V1-AMP,V1-Phase,", File.ReadAllText(readings));
                Assert.EndsWith(",Timer-#10,\n", File.ReadAllText(readings));

                string wave = Directory.GetFiles(folder, "log_WV_*")[0];
                Assert.Matches(new Regex(@"^log_WV_\d{14}\.csv$"), Path.GetFileName(wave));
                Assert.Equal("#,Timestamp,V1,V2,V3,V4,I1,I2,I3,I4,BI1,BI2,\n1,0,2\n", File.ReadAllText(wave));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
