using PMM2.WPF.Classes;
using PMM2.WPF.MeterDataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace PMM2.WPF.Controllers
{
    /// <summary>
    /// The lines of the recording and snapshot files: comma-separated, numbers with '.' as the
    /// decimal point, an empty cell where a reading is missing. The columns carry the driver's
    /// names (PmmDriver.Dump) plus each amplitude's min and max since the previous row, and one
    /// column per chosen harmonic order of each chosen channel when the harmonics are on.
    /// </summary>
    public static class MeterDataCsv
    {
        #region Public Methods
        public static string Header(SelectedHarmoicsData harmonics)
        {
            List<string> columns = new List<string> { "#", "Timestamp" };
            foreach (string channel in ChannelNames("V").Concat(ChannelNames("I")))
            {
                columns.AddRange(new[] { "-AMP", "-Min", "-Max", "-Phase", "-Freq", "-DC" }.Select(reading => channel + reading));
            }
            for (int channelNdx = 1; channelNdx <= 4; channelNdx++)
            {
                columns.AddRange(new[] { "-Watt", "-Vars", "-PwrFactor" }.Select(reading => "V" + channelNdx + "I" + channelNdx + reading));
            }
            columns.AddRange(new[] { "Total-Watt", "Total-Vars", "Total-PwrFactor" });
            for (int timerNdx = 1; timerNdx <= 10; timerNdx++)
            {
                columns.Add("Timer-#" + timerNdx);
            }
            foreach (Tuple<string, int> channel in HarmonicChannels(harmonics))
            {
                columns.AddRange(harmonics.ActiveHz.Select(order => channel.Item1 + (channel.Item2 + 1) + "-H" + order));
            }
            return string.Join(",", columns);
        }

        /// <summary>
        /// One row in the order of Header. The harmonic cells stay empty when the data was
        /// taken without harmonics.
        /// </summary>
        public static string Row(int number, DateTime time, MeterData data, SelectedHarmoicsData harmonics)
        {
            List<string> cells = new List<string> { number.ToString(CultureInfo.InvariantCulture), time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) };
            foreach (ChannelVector vector in Pad(data.VoltageChannelData, 4).Concat(Pad(data.CurrentChannelData, 4)))
            {
                cells.AddRange(new[] { vector.Amplitude, vector.MinAmplitude, vector.MaxAmplitude, vector.PhaseAngle, vector.Frequency, vector.DC }.Select(Cell));
            }
            for (int channelNdx = 0; channelNdx < 4; channelNdx++)
            {
                cells.Add(Cell(ValueAt(data.WattsData, channelNdx)));
                cells.Add(Cell(ValueAt(data.VarsData, channelNdx)));
                cells.Add(Cell(ValueAt(data.PfData, channelNdx)));
            }
            // The totals add up every channel; the total power factor is the total watts over the
            // total volt-amperes.
            double totalWatts = data.WattsData.Sum(watts => watts ?? 0);
            double totalVas = data.VasData.Sum(vas => vas ?? 0);
            cells.Add(Cell(totalWatts));
            cells.Add(Cell(data.VarsData.Sum(vars => vars ?? 0)));
            cells.Add(Cell(totalVas != 0 ? totalWatts / totalVas : 0));
            for (int timerNdx = 0; timerNdx < 10; timerNdx++)
            {
                cells.Add(Cell(ValueAt(data.Timers, timerNdx)));
            }
            foreach (Tuple<string, int> channel in HarmonicChannels(harmonics))
            {
                List<HarmonicData> channelHarmonics = channel.Item1 == "V" ? data.VoltageChannelHarmonics : data.CurrentChannelHarmonics;
                List<double> values = channel.Item2 < channelHarmonics.Count ? channelHarmonics[channel.Item2].Harmonics : new List<double>();
                // The list holds harmonic order 0 (DC) to 50 in order, so the order is the index.
                cells.AddRange(harmonics.ActiveHz.Select(order => order >= 0 && order < values.Count ? Cell(values[order]) : ""));
            }
            return string.Join(",", cells);
        }

        /// <summary>
        /// True when the file's first line is the given header.
        /// </summary>
        public static bool HeaderMatches(string filePath, string header)
        {
            return File.ReadLines(filePath, Encoding.UTF8).FirstOrDefault() == header;
        }

        /// <summary>
        /// The rows under the header.
        /// </summary>
        public static int RowCount(string filePath)
        {
            return File.Exists(filePath) ? Math.Max(0, File.ReadLines(filePath, Encoding.UTF8).Count() - 1) : 0;
        }

        /// <summary>
        /// True when rows written with this choice carry harmonics, which must then be computed.
        /// </summary>
        public static bool WantsHarmonics(SelectedHarmoicsData harmonics)
        {
            return HarmonicChannels(harmonics).Any() && harmonics.ActiveHz.Count > 0;
        }
        #endregion

        #region Private Methods
        private static IEnumerable<string> ChannelNames(string prefix)
        {
            return Enumerable.Range(1, 4).Select(channelNdx => prefix + channelNdx);
        }

        /// <summary>
        /// "V" or "I" with the 0-based channel, for each channel chosen; none while the
        /// harmonics are off.
        /// </summary>
        private static IEnumerable<Tuple<string, int>> HarmonicChannels(SelectedHarmoicsData harmonics)
        {
            if (harmonics == null || !harmonics.HarmonicsIsOn)
            {
                return Enumerable.Empty<Tuple<string, int>>();
            }
            return Enumerable.Range(0, harmonics.V_Channels.Length).Where(channelNdx => harmonics.V_Channels[channelNdx]).Select(channelNdx => Tuple.Create("V", channelNdx))
                .Concat(Enumerable.Range(0, harmonics.C_Channels.Length).Where(channelNdx => harmonics.C_Channels[channelNdx]).Select(channelNdx => Tuple.Create("I", channelNdx)));
        }

        private static IEnumerable<ChannelVector> Pad(List<ChannelVector> vectors, int count)
        {
            return Enumerable.Range(0, count).Select(channelNdx => channelNdx < vectors.Count ? vectors[channelNdx] : new ChannelVector());
        }

        private static double? ValueAt(List<double?> values, int ndx)
        {
            return ndx < values.Count ? values[ndx] : null;
        }

        private static string Cell(double? value)
        {
            return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : "";
        }
        #endregion
    }
}
