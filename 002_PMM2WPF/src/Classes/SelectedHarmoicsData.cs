/*
 * Turns a harmonic selection text such as "1,3-5" into a list of harmonic numbers, checks such
 * texts and reports the first rule they break, and holds on/off flags for four voltage and four
 * current channels. The constructor fills the channel flags first and then parses the text.
 * SetActiveHz does no validation of its own. CheckActiveHzText is the separate check that returns
 * the reason a text is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMM2.WPF.Classes
{
    public class SelectedHarmoicsData
    {
        /// <summary>
        /// Holds the text exactly as it was passed to SetActiveHz, even when some sections of it
        /// could not be parsed.
        /// </summary>
        public String ActiveHzText;
        public bool HarmonicsIsOn = true;
        public List<int> ActiveHz = new List<int>();
        /// <summary>
        /// The setters below copy values into these same four-element arrays rather than replacing
        /// them, so both arrays keep a length of 4.
        /// </summary>
        public bool[] V_Channels = new bool[4];
        public bool[] C_Channels = new bool[4];

        public SelectedHarmoicsData(String activeHz, bool[] Vchannel = null, bool[] Cchannel = null)
        {
            SetV_Channel(Vchannel);
            SetC_Channel(Cchannel);
            SetActiveHz(activeHz);
        }

        /// <summary>
        /// Returns false when the section starts or ends with the letter, or when any occurrence of
        /// it is not between two digits. For example, with "-", "3-5" passes, "3--5" fails because
        /// the first dash is followed by a dash, and "3,-5" fails because that dash follows a
        /// comma.
        /// </summary>
        private bool CheckStartAndEnd(String section, String letter)
        {
            bool conditionMet = true;

            if ((section.EndsWith(letter)) || (section.StartsWith(letter)))
            {
                conditionMet = false;
            }
            else if (section.Contains(letter))
            {
                char letterC = letter[0];

                for (int i = 0; i < section.Length; i++)
                {
                    if (section[i].Equals(letterC))
                    {
                        // Because the start/end test above already failed any letter in the first
                        // or last position, i + 1 and i - 1 stay inside the string here.
                        if (int.TryParse(section[i + 1].ToString(), out _))          //Make sure the character on the start or ending side is a digit
                        {
                            if (!int.TryParse(section[i - 1].ToString(), out _))    //Make sure the character on the start or ending side is a digit
                            {
                                conditionMet = false;
                            }
                        }
                        else
                        {
                            conditionMet = false;
                        }
                    }
                }
            }

            return conditionMet;
        }

        /// <summary>
        /// Returns (true, null) for a valid text. An empty string passes, because it contains no
        /// space, no disallowed character and no separator.
        /// </summary>
        public Tuple<bool, String> CheckActiveHzText(String activeHz)
        {
            bool conditionMet = true;
            String errorText = null;
            const String errorFailedCondition = "No section can start or end with";


            // The checks run in a fixed order: spaces, allowed characters, dashes, then commas.
            // Only the message of the first check that fails is returned.
            if (activeHz.Contains(" "))
            {
                conditionMet = false;
                errorText = "No spaces please.";
            }
            else
            {
                List<char> charterList = new List<char> { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ',', '-' };

                foreach (char c in activeHz)
                {
                    if (!charterList.Contains(c))
                    {
                        conditionMet = false;
                        errorText = "Bad charter";
                        break;
                    }
                }

                if (conditionMet)
                {
                    // Dashes are checked before commas, so a text that breaks both rules reports
                    // only the dash message.
                    conditionMet = CheckStartAndEnd(activeHz, "-");

                    if (conditionMet)
                    {
                        conditionMet = CheckStartAndEnd(activeHz, ",");

                        if (!conditionMet)
                        {
                            errorText = errorFailedCondition + " ,";
                        }
                    }
                    else
                    {
                        errorText = errorFailedCondition + " -";
                    }
                }
            }

            return new Tuple<bool, string>(conditionMet, errorText);
        }

        /// <summary>
        /// Each comma-separated section is either one number or a "start-end" range, and both ends
        /// of a range are included. For example, "1,3-5" yields 1, 3, 4, 5. Sections whose first
        /// part is not a number are skipped silently.
        /// </summary>
        public void SetActiveHz(String activeHz)
        {
            ActiveHzText = activeHz;
            ActiveHz.Clear();
            String[] split = activeHz.Split(',');
            foreach (String s in split)
            {
                String[] splitS = s.Split('-');
                if (splitS.Length > 0)
                {
                    if (int.TryParse(splitS[0], out int start))
                    {
                        // The stop value is exclusive, so a single number such as "7" adds only 7.
                        // A range end that does not parse, as in "3-x", also leaves just the
                        // start.
                        int stop = start + 1;
                        if ((splitS.Length > 1) && (int.TryParse(splitS[1], out int stopS)))
                        {
                            stop = stopS + 1;
                        }

                        // A reversed range such as "5-3" gives start 5 and stop 4, so nothing is
                        // added. Repeated numbers such as "1,1" are kept twice.
                        for (int i = start; i < stop; i++)
                        {
                            ActiveHz.Add(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null array, or one shorter than four, resets the flags to the first three on and the
        /// fourth off. Elements past the fourth are ignored.
        /// </summary>
        public void SetV_Channel(bool[] vChannelSettings)
        {
            if ((vChannelSettings == null) || (vChannelSettings.Length < V_Channels.Length))
            {
                V_Channels[0] = true;
                V_Channels[1] = true;
                V_Channels[2] = true;
                V_Channels[3] = false;
            }
            else
            {
                V_Channels[0] = vChannelSettings[0];
                V_Channels[1] = vChannelSettings[1];
                V_Channels[2] = vChannelSettings[2];
                V_Channels[3] = vChannelSettings[3];
            }
        }

        public void SetC_Channel(bool[] cChannelSettings)
        {
            if ((cChannelSettings == null) || (cChannelSettings.Length < C_Channels.Length))
            {
                C_Channels[0] = true;
                C_Channels[1] = true;
                C_Channels[2] = true;
                C_Channels[3] = false;
            }
            else
            {
                C_Channels[0] = cChannelSettings[0];
                C_Channels[1] = cChannelSettings[1];
                C_Channels[2] = cChannelSettings[2];
                C_Channels[3] = cChannelSettings[3];
            }
        }
    }
}
