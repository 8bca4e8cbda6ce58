namespace PMM2.WPF.Interfaces
{
    /// <summary>
    /// Service contract for querying facts about the host operating system.
    /// </summary>
    public interface IOperatingSystemInfo
    {
        /// <summary>
        /// Determines if the operating system is running as an emulator.
        /// </summary>
        /// <returns>True if running on an emulator, otherwise false.</returns>
        bool IsEmulator();
    }
}
