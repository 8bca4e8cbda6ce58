/*
 * Plain settings holder for one timer's start, stop and mode; Config allocates ten of these.
 */
namespace PmmDriver
{
    public class TimerCfg
    {
        public TSTART m_StartMode;
        public int m_StartSrc;

        public TSTART m_StopMode;
        public int m_StopSrc;

        public TMODE m_Mode;
        public bool m_bEnabled;

        public TimerCfg()
        {
        }
    }
}
