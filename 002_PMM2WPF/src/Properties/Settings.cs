using System.Configuration;

namespace PMM2.WPF.Properties
{
    /// <summary>
    /// The settings are kept in the data folder's Config\Pmm2Settings.config, the file that
    /// CommonCollections.SaveSettingsAndProfiles writes through storage on the hardware.
    /// </summary>
    [SettingsProvider(typeof(ConfigFolderSettingsProvider))]
    internal sealed partial class Settings
    {
    }
}
