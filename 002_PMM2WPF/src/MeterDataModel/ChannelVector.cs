/*
 * Holds the measured values for one channel. Each value is nullable, so a reading that was never
 * supplied stays null and is not confused with 0.0. The properties pass straight through to their
 * fields, with no validation and no change notification.
 */
namespace PMM2.WPF.MeterDataModel
{
    public class ChannelVector
    {
        #region Private Data
        /// <summary>
        /// Null means no value was given, which is different from a measured zero.
        /// </summary>
        private double? _Amplitude;
        private double? _DC;
        private double? _PhaseAngle;
        private double? _Frequency;
        private double? _MinAmplitude;
        private double? _MaxAmplitude;
        #endregion

        #region Public Data
        public double? Amplitude
        {
            get { return _Amplitude; }
            set { _Amplitude = value; }
        }
        public double? DC
        {
            get { return _DC; }
            set { _DC = value; }
        }
        public double? PhaseAngle
        {
            get { return _PhaseAngle; }
            set { _PhaseAngle = value; }
        }
        public double? Frequency
        {
            get { return _Frequency; }
            set { _Frequency = value; }
        }
        public double? MinAmplitude
        {
            get { return _MinAmplitude; }
            set { _MinAmplitude = value; }
        }
        public double? MaxAmplitude
        {
            get { return _MaxAmplitude; }
            set { _MaxAmplitude = value; }
        }
        #endregion

        /// <summary>
        /// The empty constructor leaves every value null.
        /// </summary>
        public ChannelVector()
        {
        }
        /// <summary>
        /// Only amplitude, phase, frequency and DC are set here; MinAmplitude and MaxAmplitude stay
        /// null until their properties are assigned.
        /// </summary>
        public ChannelVector(double? amplitude, double? phase, double? frequency, double? dc)
        {
            _Amplitude = amplitude;
            _PhaseAngle = phase;
            _Frequency = frequency;
            _DC = dc;
        }
    }
}
