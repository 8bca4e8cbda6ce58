/*
 * Keeps the active configuration profile name and the profile list. UpdateConfigProfiles replaces
 * both together and stores the given list reference; until it is called, both remain null.
 */
using PMM2.WPF.Classes.Settings;
using System.Collections.Generic;

namespace PMM2.WPF.Classes
{
    public class PreferenceStore
    {
        public string ActiveProfileName { get; set; }
        public List<Profiles.ConfigProfile> ConfigProfiles { get; set; }
        public PreferenceStore()
        {
            
        }

        public void UpdateConfigProfiles(string activeConfigProfile, List<Profiles.ConfigProfile> configProfiles)
        {
            ActiveProfileName = activeConfigProfile;
            ConfigProfiles = configProfiles;
        }
    }
}
