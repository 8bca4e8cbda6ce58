/*
 * Holds one measured quantity: amplitude, phase, frequency, DC, running min and max, and range.
 * Min and max start at opposite extremes, so the first sample compared against them replaces both.
 */
namespace PmmDriver
{    
    public class Vector
    {
        public double m_Amp;
        public double m_Phase;
        public double m_Freq;
        public double m_Dc;

        public double m_Min;
        public double m_Max;
        public double m_LastMin;
        public double m_LastMax;

        public int m_Range;
        public double m_SubRange;

        public Vector()
        {
            Clear();
        }

        /// <summary>
        /// Resets all fields
        /// </summary>
        public void Clear()
        {
            m_Amp = 0.0;
            m_Phase = 0.0;
            m_Freq = 0.0;
            m_Dc = 0.0;

            m_SubRange = 0.0;
            m_Range = 0;

            // The float extremes are stored in double fields. A reading beyond the float range
            // would therefore never replace them.
            m_Min = float.MaxValue;
            m_Max = float.MinValue;

            m_LastMin = float.MaxValue;
            m_LastMax = float.MinValue;
        }
        /// <summary>
        /// Resets only the running min and max; m_LastMin and m_LastMax keep their values.
        /// </summary>
        public void ClearMinMax()   
        {
            m_Min = float.MaxValue;
            m_Max = float.MinValue;
        }

        public string GetRangeStr()
        {
            // Example: range 0 with sub-range 1.5 gives "1:1.50". The decimal separator follows
            // the current culture.
            return (m_Range+1).ToString() + ":" + m_SubRange.ToString("F2");
        }
    }//class

}
