namespace PMM2.WPF.Interfaces
{
    /// <summary>
    /// Service contract for screen capture. The byte format is left to implementations.
    /// </summary>
    public interface IScreenshotService
    {
        /// <summary>
        /// Takes a screenshot of the primary display.
        /// </summary>
        /// <returns>Screenshot of the primary display.</returns>
        byte[] CapturePrimaryScreen();
    }
}
