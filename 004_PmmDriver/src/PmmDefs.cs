namespace PmmDriver
{
    public static class PmmDefs
    {
        /// <summary>
        /// One sample period of the 28.8 kHz base rate, in milliseconds; waveforms are sampled at
        /// this period times the decimation.
        /// </summary>
        public const double SAMPLE_TIME_MS = 1.0 / 28.8;
    }
}
