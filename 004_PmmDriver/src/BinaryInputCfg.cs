/*
 * Plain settings holder for one binary input; Config creates two of these in its constructor.
 */
namespace PmmDriver
{
    public class BinaryInputCfg
    {
        public string m_Mode;
        public double m_Threshold;
        public double m_DebounceMs;
        public BiCaptureMode m_TrigCaptureMode;
        public bool m_bBuzzerOn;
        public BinaryInputCfg()
        {
     
        }
    }
}
