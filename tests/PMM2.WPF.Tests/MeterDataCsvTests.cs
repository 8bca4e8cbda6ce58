using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using PMM2.WPF.Classes;
using PMM2.WPF.Controllers;
using PMM2.WPF.MeterDataModel;
using Xunit;

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// The rows MeterReadingService appends to the recording and snapshot files.
    /// </summary>
    public class MeterDataCsvTests
    {
        [Fact]
        public void RowCellsLineUpWithTheHeaderAndTheHarmonicsChoice()
        {
            // V1's orders 1 and 3 only; a German UI must still give '.' decimals in the file.
            SelectedHarmoicsData harmonics = new SelectedHarmoicsData("1,3", new[] { true, false, false, false }, new[] { false, false, false, false });
            MeterData data = new MeterData();
            data.VoltageChannelData[0] = new ChannelVector(230.5, 0, 50, 0.1) { MinAmplitude = 229, MaxAmplitude = 231.25 };
            data.CurrentChannelData[0] = new ChannelVector(5, 30, 50, 0);
            data.WattsData[0] = 1000;
            data.WattsData[1] = 500;
            data.VasData[0] = 1250;
            data.VasData[1] = 625;
            data.Timers[0] = 12.5;
            data.VoltageChannelHarmonics[0].Harmonics = new List<double> { 0.1, 230, 0.2, 11.5 };

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            string header, row;
            try
            {
                header = MeterDataCsv.Header(harmonics);
                row = MeterDataCsv.Row(7, new DateTime(2026, 1, 15, 9, 30, 5, 250), data, harmonics);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            string[] columns = header.Split(',');
            string[] cells = row.Split(',');
            Assert.Equal(columns.Length, cells.Length);
            Assert.Equal(new[] { "#", "Timestamp", "V1-AMP", "V1-Min", "V1-Max", "V1-Phase", "V1-Freq", "V1-DC" }, columns.Take(8));
            Assert.Equal(new[] { "Timer-#10", "V1-H1", "V1-H3" }, columns.Skip(columns.Length - 3));
            Dictionary<string, string> byColumn = columns.Zip(cells, (column, cell) => new { column, cell }).ToDictionary(pair => pair.column, pair => pair.cell);
            Assert.Equal("7", byColumn["#"]);
            Assert.Equal("2026-01-15 09:30:05.250", byColumn["Timestamp"]);
            Assert.Equal("230.5", byColumn["V1-AMP"]);
            Assert.Equal("231.25", byColumn["V1-Max"]);
            Assert.Equal("30", byColumn["I1-Phase"]);
            Assert.Equal("", byColumn["V2-AMP"]);
            Assert.Equal("1500", byColumn["Total-Watt"]);
            Assert.Equal("0.8", byColumn["Total-PwrFactor"]);
            Assert.Equal("12.5", byColumn["Timer-#1"]);
            Assert.Equal("230", byColumn["V1-H1"]);
            Assert.Equal("11.5", byColumn["V1-H3"]);
        }

        [Fact]
        public void HarmonicsOffOrUncomputedLeaveNoHarmonicValues()
        {
            SelectedHarmoicsData harmonics = new SelectedHarmoicsData("0-2") { HarmonicsIsOn = false };
            Assert.DoesNotContain("-H", MeterDataCsv.Header(harmonics));
            Assert.Equal(MeterDataCsv.Header(null), MeterDataCsv.Header(harmonics));
            Assert.False(MeterDataCsv.WantsHarmonics(harmonics));

            // On by default for V1-V3 and I1-I3; data taken without harmonics gives empty cells.
            harmonics.HarmonicsIsOn = true;
            Assert.True(MeterDataCsv.WantsHarmonics(harmonics));
            string[] cells = MeterDataCsv.Row(1, DateTime.Now, new MeterData(), harmonics).Split(',');
            Assert.Equal(MeterDataCsv.Header(harmonics).Split(',').Length, cells.Length);
            Assert.All(cells.Skip(cells.Length - 18), cell => Assert.Equal("", cell));
        }
    }
}
