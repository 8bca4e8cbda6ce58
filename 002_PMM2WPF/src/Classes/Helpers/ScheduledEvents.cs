/*
 * Describes one scheduled recording: the output file name, the interval and maximum duration in
 * seconds, the start time, and a separate copy of the chosen harmonics settings.
 */
using PMM2.WPF.LocalizationResources;

using System;

namespace PMM2.WPF.Classes.Helpers
{
    public class ScheduledEvents
    {
        public readonly DateTime StartTime;
        public readonly Double Interval;
        public readonly Double MaxTime;
        public readonly String FileName;
        public SelectedHarmoicsData ChosenHarmonicsData;

        public ScheduledEvents(SelectedHarmoicsData selectedHarmoicsData, String fileName, Double interval, Double maxTime, DateTime startTime)
        {
            FileName = fileName;
            Interval = interval;
            MaxTime = maxTime;
            StartTime = startTime;
            if (selectedHarmoicsData != null)
            {
                // Only the first four voltage and current channel flags are copied, into new
                // arrays. Both source lists must hold at least four entries, and later edits to
                // the caller's arrays do not reach this copy.
                var v_Channels_harmonics = new bool[]
                {
                    selectedHarmoicsData.V_Channels[0],
                    selectedHarmoicsData.V_Channels[1],
                    selectedHarmoicsData.V_Channels[2],
                    selectedHarmoicsData.V_Channels[3],
                };
                var c_Channels_harmonics = new bool[]
                {
                    selectedHarmoicsData.C_Channels[0],
                    selectedHarmoicsData.C_Channels[1],
                    selectedHarmoicsData.C_Channels[2],
                    selectedHarmoicsData.C_Channels[3]
                };

                ChosenHarmonicsData = new SelectedHarmoicsData(selectedHarmoicsData.ActiveHzText, v_Channels_harmonics, c_Channels_harmonics) { HarmonicsIsOn = selectedHarmoicsData.HarmonicsIsOn };
            }
            else
                ChosenHarmonicsData = null;
        }

        /// <summary>
        /// The end time is StartTime plus MaxTime rounded to whole seconds; a MaxTime of 3600.4
        /// shows an end one hour after the start.
        /// </summary>
        public override string ToString() { return $"{FileName}; {AppResources.RecordingConfigPopup_Interval_Label} {Interval}s; ({StartTime})-> ({StartTime.Add(new TimeSpan(0, 0, (int)Math.Round(MaxTime)))})"; }
    }
}
