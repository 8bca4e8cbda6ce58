using System.Collections.Generic;

namespace PmmDriver
{
    /// <summary>
    /// The last captured waveforms: 4 voltage, 4 current and 2 binary input channels, one sample
    /// per list entry. Every list is allocated, and empty until filled.
    /// </summary>
    public class WaveformData
    {
        public List<double>[] m_V = new List<double>[4];
        public List<double>[] m_I = new List<double>[4];
        public List<double>[] m_BI = new List<double>[2];

        public WaveformData()
        {
            for (int i = 0; i < 4; i++)
            {
                m_V[i] = new List<double>();
                m_I[i] = new List<double>();
            }
            for (int i = 0; i < 2; i++)
            {
                m_BI[i] = new List<double>();
            }
        }
    }
}
