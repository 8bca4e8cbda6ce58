/*
 * Writes measurement rows to a CSV file. The constructor builds the file name and writes a header
 * whose columns depend on the readings/waveforms flag, and WriteLine appends text to the same
 * file. File errors are swallowed in both places.
 */
using System;
using System.IO;

namespace PmmDriver
{
    public class Dump
    {
        string m_FileName = "";
        bool m_ReadingsOrWaveforms = true;

        public Dump(string FileName, bool ReadingsOrWaveforms)
        {
            string kind = "RD";
            if (!ReadingsOrWaveforms) kind = "WV";
            // The name is base, then RD for readings or WV for waveforms, then a yyyyMMddHHmmss
            // local timestamp and ".csv". Two instances with the same base and kind created in the
            // same second share a file.
            m_FileName = FileName + "_" + kind + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
            m_ReadingsOrWaveforms = ReadingsOrWaveforms;
            CreateHeader();
        }

        void CreateHeader()
        {
            try
            {
                if (m_ReadingsOrWaveforms)
                {
                    string header = "#,Timestamp,V1-AMP,V1-Phase,V1-Freq,V1-DC,V2-AMP,V2-Phase,V2-Freq,V2-DC,V3-AMP,V3-Phase,V3-Freq,V3-DC,V4-AMP,V4-Phase,V4-Freq,V4-DC,I1-AMP,I1-Phase,I1-Freq,I1-DC,I2-AMP,I2-Phase,I2-Freq,I2-DC,I3-AMP,I3-Phase,I3-Freq,I3-DC,I4-AMP,I4-Phase,I4-Freq,I4-DC,V1I1-Watt,V1I1-Vars,V1I1-PwrFactor,V2I2-Watt,V2I2-Vars,V2I2-PwrFactor,V3I3-Watt,V3I3-Vars,V3I3-PwrFactor,V4I4-Watt,V4I4-Vars,V4I4-PwrFactor,Total-Watt,Total-Vars,Total-PwrFactor,Timer-" + "#1" + ",Timer-" + "#2" + ",Timer-" + "#3" + ",Timer-" + "#4" + ",Timer-" + "#5" + ",Timer-" + "#6" + ",Timer-" + "#7" + ",Timer-" + "#8" + ",Timer-" + "#9" + ",Timer-" + "#10" + ",\n";
                    // WriteAllText replaces any existing file, so a second instance in the same
                    // second restarts the file with only the header.
                    File.WriteAllText(m_FileName, header);
                }
                else
                {
                    string header = "#,Timestamp,V1,V2,V3,V4,I1,I2,I3,I4,BI1,BI2,\n";
                    File.WriteAllText(m_FileName, header);
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends the text as given with no newline added, so callers must end each row themselves
        /// to match the header's trailing newline.
        /// </summary>
        public void WriteLine(string line)
        {
            try
            {
                File.AppendAllText(m_FileName, line);
            }
            catch { }
        }
    }
}
