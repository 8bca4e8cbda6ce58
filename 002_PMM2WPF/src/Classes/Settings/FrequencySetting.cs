/*
 * Wraps a FrequencyType choice and derives from it both a numeric frequency and a display string.
 * Both getters recompute on every read, so changing FrequencySelection changes both values, though
 * nothing here raises change notifications.
 */
using PMM2.WPF.Collections;

namespace PMM2.WPF.Classes.Settings
{
    public class FrequencySetting
    {
        public string FrequencyDisp
        {
            get
            {
                // A detected frequency shows a fixed text; any other choice shows its value, for
                // example "60 Hz".
                if (FrequencySelection == FrequencyType.FrequencyDetected)
                {
                    return ConstantsCollection.BaseFrequencyDetected;                   
                }
                else
                {
                    return $"{FrequencyValue} Hz";
                }
            }
        }

        public double FrequencyValue
        {
            get
            {
                // The detected choice and any undefined value cast to the enum fall to the default
                // branch and give 0.
                switch (FrequencySelection)
                {
                    case FrequencyType.Frequency50:
                        return 50;
                    case FrequencyType.Frequency60:
                        return 60;
                    case FrequencyType.Frequency400:
                        return 400;
                    default:
                        return 0;
                }
            }
        }

        public FrequencyType FrequencySelection { get; set; }

        public FrequencySetting(FrequencyType frequencySelection)
        {
            FrequencySelection = frequencySelection;
        }

        public enum FrequencyType
        {
            /// <summary>
            /// Explicit values skip 1 and 2, so an int conversion yields 0, 3, 4 or 5 rather than
            /// the member's position.
            /// </summary>
            FrequencyDetected = 0,
            Frequency50 = 3,
            Frequency60 = 4,
            Frequency400 = 5,
        }
    }
}
