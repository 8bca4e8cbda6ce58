/*
 * Gathers the instrument's whole configuration: four voltage and four current channel settings,
 * two binary inputs, ten timers, and display, trigger and link state. The constructor fills every
 * array slot, so the getters never return null for an index in range. GetChanCfg takes either one
 * flat index, with voltage channels first, or a voltage/current flag plus an index within that
 * group.
 */
namespace PmmDriver
{
    public class Config
    {
        public ChanConfig[] m_IChans = new ChanConfig[4];
        public ChanConfig[] m_VChans = new ChanConfig[4];

        public bool m_bDisplayAsPrimary;
        public bool m_bIsFrozen;
        public bool m_bIsTriggered;
        public MEAS_DISP_MODE m_MeasDispMode;
        public int m_RefChanNdx;
        public double m_RefLLoffsetPhase;
        public int m_PretriggerSamples = 500; //IEEE

        public BinaryInputCfg[] m_Bi = new BinaryInputCfg[2];
        public int m_bUseOneCycleMinMax = 1;

        public TimerCfg[] m_TimerCfg = new TimerCfg[10];
        public bool m_bConnectedRTS;
        public int m_RtsTimeoutCount;
        public uint m_CommandsCounters;

        #region Constructor
        //==========
        //Constructor
        //==========
        public Config()
        {
            for (int i = 0; i < 4; i++)
            {
                m_IChans[i] = new ChanConfig();
                m_VChans[i] = new ChanConfig();
            }//for

            for (int i = 0; i < 2; i++)
            {
                m_Bi[i] = new BinaryInputCfg();
            }

            for (int i = 0; i < 10; i++)
            {
                m_TimerCfg[i] = new TimerCfg();
            }

            m_bIsFrozen = false;
            m_bIsTriggered = false;
            m_MeasDispMode = MEAS_DISP_MODE.LN_LN;
            m_RefLLoffsetPhase = 0.0f;
            m_bConnectedRTS = false;
            m_RtsTimeoutCount = 0;
            m_CommandsCounters = 0;
        }
        #endregion Constructor

        public ChanConfig GetChanCfg(int i)        //voltage channels first, then current channels
        {
            // Flat index example: i = 5 is past the four voltage slots and returns m_IChans[1]. An
            // index below 0 or above 7 throws IndexOutOfRangeException.
            if (i < 4)
                return m_VChans[i];
            else
                return m_IChans[i - 4];
        }

        public ChanConfig GetChanCfg(bool bVoltage, int i)
        {
            // Here i counts within one group, so its valid range is 0 to 3.
            if (bVoltage)
                return m_VChans[i];
            else
                return m_IChans[i];
        }
    }//class
}
