/*
 * Holds battery and power readings as plain public fields with no logic.
 */
namespace PmmDriver
{
    public class Battery
    {
        public bool m_bAcOn;
        public int m_PowRem;
        public int m_CbTemp;
        public int m_BatTemp;
        public int m_BatVol;

        public Battery()
        {

        }
    }
}
