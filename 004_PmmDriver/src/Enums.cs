namespace PmmDriver
{
    /// <summary>
    /// Selects the voltage or the current waveform of a channel. FFT uses the short names and the
    /// application the long ones; both name the same values, and the default means voltage.
    /// </summary>
    public enum IORV
    {
        IORV_VOLTAGE,
        IORV_CURRENT,
        V = IORV_VOLTAGE,
        I = IORV_CURRENT
    }

    /// <summary>
    /// How voltages are measured and displayed: line-to-neutral (LN) or line-to-line (LL).
    /// </summary>
    public enum MEAS_DISP_MODE
    {
        LN_LN,
        LN_LL,
        LL_LL
    }

    /// <summary>
    /// Measurement mode of a channel.
    /// </summary>
    public enum ModeEnum
    {
        AC = 0,
        DC = 1,
        RMS = 2,
        Average = 3
    }

    /// <summary>
    /// Binary input level that triggers a capture.
    /// </summary>
    public enum BiCaptureMode
    {
        None,
        High,
        Low
    }

    /// <summary>
    /// Condition that starts or stops a timer; TimerCfg pairs it with a source number.
    /// </summary>
    public enum TSTART
    {
        Software,
        BinaryInputHigh,
        BinaryInputLow,
        AnalogNonZero,
        AnalogZero
    }

    public enum TMODE
    {
        OneShot,
        Accumulate,
        Sequence
    }
}
