namespace PMM2.WPF.Interfaces
{
    /// <summary>
    /// Provides an interface for hardware brightness control.
    /// </summary>
    public interface IBrightness
    {
        /// <summary>
        /// Used to toggle whether the display is turned off after the threshold is met.
        /// </summary>
        /// <param name="idleTimeThreshold">Duration, in seconds, to wait until invoking the overlay.</param>
        /// <param name="timerEnabled">Whether the timer is enabled</param>
        void SetupIdleTimer(double idleTimeThreshold, bool timerEnabled);

        /// <summary>
        /// Change's the display's screen brightness.
        /// </summary>
        /// <param name="brightness">A float [0.0f..1.0f], is clamped as needed.</param>
        void SetBrightness(float brightness);

        /// <summary>
        /// Returns the display's current brightness (0.0f to 1.0f)
        /// </summary>
        /// <returns>A float [0.0f..1.0f], or -1.0f</returns>
        float GetCurrentBrightness();
    }
}
