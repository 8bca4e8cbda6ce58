using System;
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
