/*
 * Per-channel settings held in public fields with no methods; Config keeps four voltage and four
 * current instances and hands them out through GetChanCfg.
 */
using System.Runtime.CompilerServices;

namespace PmmDriver
{
    public class ChanConfig
    {
        public int m_Range;

        public bool m_bIsReference;
        /// <summary>
        /// Only this field and m_bLowPassFilterOn have initializers; every other field starts at
        /// its type default until a caller sets it.
        /// </summary>
        public int m_IntegrationCycles = 0;
        public double m_DcIntegrationSamples;
        public double m_DcIntegrationSeconds;
        public ModeEnum m_Mode;
        public double m_VtCtRatio;
        public double m_ExternalScale;
        public bool m_bExternalCt;
        public bool m_bLowPassFilterOn = false;
        public bool m_bTriggerLessThan;
        public double m_TriggerLevel;
        public double m_AnalogZeroThreshold;
        public double m_AnalogZeroThresholdCT;
        public double m_AnalogDebounceMs;
    }
}
