/*
 * Keeps the state that views and controllers share through one object built from the App: the
 * meter reading service, the table view models, the current MeterConfigSettings and the named
 * configuration profiles. Profiles are read from a JSON string in the user settings into
 * ConfigProfilesByName. Assigning one to ActiveProfile copies its settings into ConfigSettings,
 * sets table visibility, refreshes the main window and saves. SaveSettingsAndProfiles persists the
 * settings on the UI thread and, on the device hardware, rewrites the config file through app
 * storage. Construction creates the storage folders and copies embedded default user forms to the
 * device.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Profiles;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Controllers;
using PMM2.WPF.Logging;
using PMM2.WPF.ViewModels;
using PMM2.WPF.Views.Meter.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace PMM2.WPF.Collections
{
    public class CommonCollections
    {
        public App _App;
        public readonly Logger Logger;
        public enum PMM2PageView
        {
            Meter,
            SystemConfig,
            Timer,
            BinaryInput,
            CustomForm,
            Channel,
        }
        public enum PMM2ViewType
        {
            CombinedWaveform,
            SplitWaveform,
            Polar,
            Harmonics
        }
        /// <summary>
        /// Only initialised here; nothing in this class reads or changes it.
        /// </summary>
        public int ConnectionScreenOpenedCount = 0;
        public MeterReadingService MeterController { get; protected set; }
        /// <summary>
        /// Two separate harmonic selections are kept, one for the recording UI and one for the
        /// snapshots UI, so choosing in one does not change the other.
        /// </summary>
        public SelectedHarmoicsData SelectedHarmoicsDataForRecordingUI;
        public SelectedHarmoicsData SelectedHarmoicsDataForSnapshotsUI;

        /// <summary>
        /// Only the two initialise methods and the TableViews setter replace this reference. Every
        /// lookup, visibility change and display-config method below reads it, so tables added
        /// after those calls are not seen.
        /// </summary>
        private List<TableViewModel> _TableViews;
        public List<TableViewModel> TableViews { get { return _TableViews; } set { _TableViews = value; } }

        private List<PMM2.WPF.Classes.Helpers.IUpdatableContentView> _UpdatableViews;
        public List<IUpdatableContentView> UpdatableViews { get { return _UpdatableViews; } set { _UpdatableViews = value; } }

        private PMM2ViewType _SelectedView;
        public PMM2ViewType SelectedView { get { return _SelectedView; } set { _SelectedView = value; } }

        public bool IsChartHiden { get; set; } = false;

        public bool IsBinaryDisplayed = false;
        private bool _VoltageTableIsPhase;
        public bool VoltageTableIsPhase { get { return _VoltageTableIsPhase; } set { _VoltageTableIsPhase = value; } }

        public MeterConfigSettings ConfigSettings { get; set; }
        public List<InstrumentInfo> InstrumentInfos { get; set; }

        /// <summary>
        /// Keyed by ProfileName. LoadConfigProfilesFromSettings always puts the factory default
        /// profile in first.
        /// </summary>
        public Dictionary<string, ConfigProfile> ConfigProfilesByName { get; set; }
        private ConfigProfile _ActiveProfile;
        public ConfigProfile ActiveProfile
        {
            get
            {
                return _ActiveProfile;
            }
            // The field is stored before the dictionary check. An unknown profile name therefore
            // changes ActiveProfile, but nothing is applied or saved. Assigning a known profile
            // requires _App.MainWindow to exist and records its name as LastUsedProfile before
            // saving.
            set
            {
                _ActiveProfile = value;

                if (ConfigProfilesByName.ContainsKey(_ActiveProfile.ProfileName))
                {
                    ConfigSettings.UpdateConfigSettings(_ActiveProfile);
                    SetVisibilityOfTablesFromProfile();
                    _App.MainWindow.UpdateMeterPageControls();

                    Properties.Settings.Default.LastUsedProfile = ActiveProfile.ProfileName;
                    SaveSettingsAndProfiles();
                }
            }
        }

        /// <summary>
        /// Both Dispatcher.Invoke calls run synchronously on the UI thread, so Save finishes before
        /// Reload re-reads the stored values.
        /// </summary>
        public void SaveSettingsAndProfiles()
        {
            _App.Dispatcher.Invoke(() => { Properties.Settings.Default.Save(); });
            _App.Dispatcher.Invoke(() => { Properties.Settings.Default.Reload(); });
            // On the device hardware the config file is read back whole and written again through
            // app storage. Each failed pass sleeps 100 ms and tries again, for at most ten passes
            // (about one second of blocking). A successful write breaks out early.
            if (_App.ThisIsDallenoHardware)
            {
                string fullPathConfigFile = Path.Combine(ConstantsCollection.ConfigFolder, ConstantsCollection.ConfigFileName);
                for (int retries = 0; retries < 10; retries++)
                {
                    try
                    {
                        // explicitly force read all bytes to test file async issue (MUBM - 216,222)
                        byte[] bytes = File.ReadAllBytes(fullPathConfigFile);
                        _App.Storage.LocalFileWriteAllBytes(fullPathConfigFile, bytes);
                    }
                    catch (Exception ex)
                    {
                        // Only some failures are logged, not every retry: a progress message when
                        // the retry counter is 5 or 7, and a final message at 9. After that the
                        // loop ends with nothing saved.
                        if (retries == 5 || retries == 7)
                        {
                            LogHelper.LogError($"There have been {retries} attempts to save {fullPathConfigFile}",ex);
                        }
                        else if (retries == 9)
                        {
                            LogHelper.LogError($"Could not save {fullPathConfigFile}",ex);
                        }
                        System.Threading.Thread.Sleep(100);
                        continue;
                    }
                    break;
                }
            }
        }

        public string ActiveProfileName
        {
            get
            {
                // Returns an empty string rather than null when no profile is active.
                // SaveConfigProfilesToSettings passes this value to the profile store.
                return _ActiveProfile != null ? _ActiveProfile.ProfileName : "";
            }
        }

        /// <summary>
        /// Builds a new list on each access. Adding or removing items in it does not change
        /// ConfigProfilesByName.
        /// </summary>
        public List<ConfigProfile> ConfigProfileList { get { return ConfigProfilesByName.Values.ToList(); } }

        public ConfigProfileStore ProfileStore { get; set; }

        public float DefaultBrightness { get; set; }

        public bool UpdateTablesWithReadings { get; set; }
        public PMM2Update PMM2Update { get; set; }
        public SystemInfoViewModel SystemInfoVM { get; set; }
        public bool TriggerFirmwareUpdate { get; set; }
        public bool UsingOnScreenKeyboard = true;
        private string _JohnText;
        public string JohnText
        {
            get
            {
                return _JohnText;
            }
            set
            {
                _JohnText = value;
               
            }
        }

        /// <summary>
        /// True only when JohnText is non-null and equals the fixed literal below, ignoring case. A
        /// null text gives false.
        /// </summary>
        public bool IsJohn
        {
            get
            {
                return _JohnText != null && _JohnText.Equals("Robin", StringComparison.OrdinalIgnoreCase);
            }
        }


        #region Public Methods
        /// <summary>
        /// The storage folders are created before CheckForDefaultUserForms, because that method
        /// writes forms into UserFormFileFolder. Profiles stay empty and ActiveProfile stays null
        /// until LoadConfigProfilesFromSettings is called.
        /// </summary>
        public CommonCollections(App app)
        {
            _App = app;
            MeterController = new MeterReadingService(_App);
            _TableViews = new List<TableViewModel>();
            _UpdatableViews = new List<IUpdatableContentView>();
            _VoltageTableIsPhase = true;
            ConfigSettings = new MeterConfigSettings(_App);
            ConfigProfilesByName = new Dictionary<string, ConfigProfile>();
            _ActiveProfile = null;
            // Starts with one default InstrumentInfo, so the list is never empty at first.
            InstrumentInfos = new List<InstrumentInfo>() { new InstrumentInfo() };
            ProfileStore = new ConfigProfileStore();
            SystemInfoVM = new SystemInfoViewModel(app);
            PMM2Update = new PMM2Update();
            TriggerFirmwareUpdate = false;
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.UserFormFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.UserFormDataFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.SnapshotsFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.RecordingsFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.SoftwareUpdateFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.FirmwareFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.AppLogFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.DriverLogFileFolder);
            _App.Storage.CreateFolderOnDevice(ConstantsCollection.TranslationsFileFolder);
            CheckForDefaultUserForms();
            UpdateTablesWithReadings = true;
        }
        /// <summary>
        /// Copies each embedded user form to the device unless a usable copy is already there. With
        /// reset set to true, every form is overwritten.
        /// </summary>
        public void CheckForDefaultUserForms(bool reset = false)
        {

            // extract UserForms (required for RTM version to work)
            string usrFormsPrefixStr = "PmmDriver.UserForms.";
            string pmmUsrFormsStr = ConstantsCollection.UserFormFileFolder;
            try
            {
                var listOfUsrForms = PmmDriver.GetUserForms.GetNamesOfForms();

                // Lists the files already on the device so that each embedded form can be matched
                // to an existing copy by file-name suffix.
                var dev_usrfiles = _App.Storage.GetExternalStorageFilesAndSubFiles(pmmUsrFormsStr);

                // A form with no matching device file keeps doSync true and is written.
                foreach (var fName in listOfUsrForms)
                {
                    bool doSync = true;
                    if (!reset)
                    {
                        for (int i = 0; i < dev_usrfiles.Count; i++)
                        {
                            if (fName.EndsWith(dev_usrfiles[i].Name))
                            {
                                doSync = false;
                                // check to see if we are updating
                                DateTime dt = new DateTime(2022, 10, 15);
                                // A matched entry that no longer exists stops the search with
                                // doSync false, so nothing is written for that form.
                                if (! dev_usrfiles[i].Exists)
                                {
                                    break;
                                }
                                // Equal creation and last-write times mean the file is still
                                // exactly as this method left it (see the two time calls below),
                                // so it is safe to replace. A user edit moves LastWriteTime and
                                // keeps the file. Files created before the fixed cutoff date are
                                // replaced as well.
                                if (dev_usrfiles[i].CreationTime.Equals(dev_usrfiles[i].LastWriteTime))
                                {
                                    doSync = true;
                                }
                                else 
                                if (dt > dev_usrfiles[i].CreationTime)
                                {
                                    // assume this is an obsolete possibly corrupted form inappropriately flagged
                                    // as an original, so need to override it ... 
                                    doSync = true;
                                }
                                break;
                            }
                        }
                    }
                    if (reset || doSync)
                    {
                        byte[] b;

                        using (var ms = new MemoryStream())
                        {
                            // The whole embedded form is buffered into a byte array first, so it
                            // can be written in a single storage call.
                            var stream = PmmDriver.GetUserForms.GetFileStream(fName);
                            stream.CopyTo(ms);
                            b = ms.ToArray();
                            stream.Dispose();
                        }

                        string extStr = Path.GetExtension(fName);
                        // Turns the resource name into a relative path. For example,
                        // PmmDriver.UserForms.Sub.Form.xml gives the extension .xml and the root
                        // Sub.Form. That becomes Sub\Form, the folder Sub is created, and the file
                        // is written as Sub\Form.xml under the user forms folder.
                        string rootStr = fName.Substring(usrFormsPrefixStr.Length, fName.Length - usrFormsPrefixStr.Length - extStr.Length).Replace(".", "\\");
                        string prefixPath = _App.Storage.GetPmmStoragePath(pmmUsrFormsStr);
                        if (rootStr.LastIndexOf("\\") >= 0)
                        {
                            string subFolder = rootStr.Substring(0, rootStr.LastIndexOf("\\"));
                            _App.Storage.CreateFolderOnDevice(Path.Combine(prefixPath, subFolder));
                        }
                        string localFullPath = Path.Combine(prefixPath, rootStr + extStr);
                        _App.Storage.LocalFileWriteAllBytes(localFullPath, b);
                        var dt = DateTime.Now;
                        // Both times are set to the same instant on purpose. This is the marker
                        // that the creation-equals-last-write check reads on a later run.
                        File.SetCreationTime(localFullPath, dt);
                        File.SetLastWriteTime(localFullPath, dt);

                    }
                }
            }
            catch(Exception Ex)
            {
                // One failure ends the whole loop, so any forms not yet processed are skipped
                // until the next call. The exception text is put into the message, and null is
                // passed as the exception argument.
                LogHelper.LogError($"Issue working with {usrFormsPrefixStr} and {pmmUsrFormsStr}: {Ex}", null);
            }
        }
        /// <summary>
        /// Takes the caller's list as it is, without copying it, so later changes by either side
        /// are shared.
        /// </summary>
        public void IntitializeMeterTables(List<TableViewModel> tableViewModels)
        {
            _TableViews = tableViewModels;
        }
        /// <summary>
        /// Builds the default set of eleven views: nine meter tables, one timer table and one
        /// binary input table. Visibility set here may be overridden later by
        /// SetVisibilityOfTablesFromProfile.
        /// </summary>
        public void InitializeMeterTables()
        {
            _TableViews = new List<TableViewModel>()
            {
                new MeterTable(MeterTable.MeterTableType.CurrentFreq, false),
                new MeterTable(MeterTable.MeterTableType.Current, true),
                new MeterTable(MeterTable.MeterTableType.CurrentMinMax, false),
                new MeterTable(MeterTable.MeterTableType.VoltageFreq, false),
                new MeterTable(MeterTable.MeterTableType.Voltage, true),
                new MeterTable(MeterTable.MeterTableType.VoltageMinMax, false),
                new MeterTable(MeterTable.MeterTableType.Frequency, false),
                new MeterTable(MeterTable.MeterTableType.Power, false),
                new MeterTable(MeterTable.MeterTableType.PowerKvaPf, true),
                new TimerTableViewModel(true),
                new TableViewModel(TableViewModel.TableType.BinaryInput, true)
            };
        }
        /// <summary>
        /// Expects exactly one MeterTable of the given type in _TableViews and sets only the first
        /// one found.
        /// </summary>
        public void UpdateMeterTableVisibility(MeterTable.MeterTableType meterTableType, bool isVisible)
        {
            _TableViews.Where(table => table is MeterTable && ((MeterTable)table).MeterType == meterTableType).FirstOrDefault().IsVisible = isVisible;
        }
        /// <summary>
        /// Only the three current tables (plain, min/max and frequency) get the row header colour
        /// change. Voltage, power and frequency tables are left alone.
        /// </summary>
        public void ChangeRowHeadColorInCaseOfExCT()
        {
            foreach (var table in _TableViews)
            {
                if (table is MeterTable)
                {
                    switch ((table as MeterTable).MeterType)
                    {
                        case MeterTable.MeterTableType.Current:
                        case MeterTable.MeterTableType.CurrentMinMax:
                        case MeterTable.MeterTableType.CurrentFreq:
                            (table as MeterTable).ChangeRowHeadColor();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Changes every view of the given type. Because meter tables report Type Meter (see
        /// SaveTableDisplayConfig), passing Meter affects all meter tables at once.
        /// </summary>
        public void UpdateTableVisibility(TableViewModel.TableType tableType, bool isVisible)
        {
            var tables = _TableViews.Where(table => table.Type == tableType).ToList();
            foreach (var table in tables)
            {
                table.IsVisible = isVisible;
            }
        }
        public MeterTable GetMeterTableByType(MeterTable.MeterTableType meterTableType)
        {
            return _TableViews.Where(table => table is MeterTable && ((MeterTable)table).MeterType == meterTableType).Select(table => (MeterTable)table).FirstOrDefault();
        }
        /// <summary>
        /// Returns a new list in both branches, so callers may change the result without affecting
        /// TableViews.
        /// </summary>
        public List<TableViewModel> GetTableViewsByType(TableViewModel.TableType type)
        {
            if (TableViews.Count > 0)
            {
                return TableViews.Where(vms => vms.Type == type).ToList();
            }
            else
            {
                return new List<TableViewModel>();
            }
        }
        public void UpdateViewStyles()
        {
            foreach (var viewContainer in UpdatableViews)
            {
                viewContainer.UpdateConfigurableStyles(ConfigSettings);
            }
        }
        /// <summary>
        /// Fills a fresh settings object with local defaults, then lets the unit overwrite it. If
        /// the unit reports failure, the partly filled object is thrown away and rebuilt from local
        /// defaults only.
        /// </summary>
        public MeterConfigSettings GetFactoryDefaultSettings()
        {
            MeterConfigSettings defaultSettings = new MeterConfigSettings(_App);
            defaultSettings.InitializeConfigSettings();
            if (!MeterController.GetConfigsDefault(defaultSettings))
            {
                // if there was an issue getting configs from defaults, then revert back to our own
                defaultSettings = new MeterConfigSettings(_App); // reverts to our own default configs
                defaultSettings.InitializeConfigSettings();
            }
            return defaultSettings;
        }
        /// <summary>
        /// The keys are the GetDescription strings of the table types, in the same form
        /// SaveTableDisplayConfig produces. Only the current, voltage, kVA/PF and timer tables are
        /// shown by default. The binary input table has no entry.
        /// </summary>
        private Dictionary<string, bool> GetDefaultTableVisibility()
        {
            return new Dictionary<string, bool>()
            {
                { MeterTable.MeterTableType.Current.GetDescription(), true },
                { MeterTable.MeterTableType.CurrentFreq.GetDescription(), false },
                { MeterTable.MeterTableType.CurrentMinMax.GetDescription(), false },
                { MeterTable.MeterTableType.Voltage.GetDescription(), true },
                { MeterTable.MeterTableType.VoltageFreq.GetDescription(), false },
                { MeterTable.MeterTableType.VoltageMinMax.GetDescription(), false },
                { MeterTable.MeterTableType.Power.GetDescription(), false },
                { MeterTable.MeterTableType.PowerKvaPf.GetDescription(), true },
                { MeterTable.MeterTableType.Frequency.GetDescription(), false },
                { TableViewModel.TableType.Timer.GetDescription(), true },
            };
        }
        /// <summary>
        /// Profiles flagged IsDefault and the factory default name are left out, because
        /// LoadConfigProfilesFromSettings rebuilds the factory profile from the unit each time. The
        /// whole store is serialised as JSON into the settings and then saved.
        /// </summary>
        public void SaveConfigProfilesToSettings()
        {
            List<ConfigProfile> profilesToSave = new List<ConfigProfile>();

            foreach (var configProfile in ConfigProfilesByName)
            {
                if (!configProfile.Value.IsDefault && !configProfile.Value.ProfileName.Equals(ConstantsCollection.FactoryDefaultProfileName))
                {
                    profilesToSave.Add(ConfigProfilesByName[configProfile.Key]);
                }
            }
            ProfileStore.UpdateConfigProfiles(ActiveProfileName, profilesToSave);
            Properties.Settings.Default.ConfigProfileStoreJson = Newtonsoft.Json.JsonConvert.SerializeObject(ProfileStore);
            SaveSettingsAndProfiles();
        }
        /// <summary>
        /// Rebuilds ConfigProfilesByName from the settings: at the start and again on the
        /// reconnect after a firmware update. Dictionary.Add throws on two stored profiles with the same name.
        /// </summary>
        public void LoadConfigProfilesFromSettings()
        {
            ConfigProfilesByName.Clear();
            MeterConfigSettings factorysettings = GetFactoryDefaultSettings();
            // The factory profile is built again on every load from GetFactoryDefaultSettings and
            // the default visibility map, so it always reflects the connected unit.
            ConfigProfile factoryDefaultConfig = new ConfigProfile(ConstantsCollection.FactoryDefaultProfileName, factorysettings, GetDefaultTableVisibility());
            factoryDefaultConfig.IsDefault = true;
            ConfigProfilesByName.Add(ConstantsCollection.FactoryDefaultProfileName, factoryDefaultConfig);

            string profileJsonString = Properties.Settings.Default.ConfigProfileStoreJson;

            if (!string.IsNullOrEmpty(profileJsonString))
            {
                ConfigProfileStore configProfiles = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigProfileStore>(profileJsonString);
                if (configProfiles != null)
                {
                    foreach (ConfigProfile profile in configProfiles.ConfigProfiles)
                    {
                        // Stored entries using the factory name or flagged IsDefault are skipped,
                        // so they cannot collide with the factory profile already added.
                        if (!profile.ProfileName.Equals(ConstantsCollection.FactoryDefaultProfileName) && !profile.IsDefault)
                        {
                            ConfigProfilesByName.Add(profile.ProfileName, profile);
                        }
                    }
                }
            }
            // Falls back to the factory profile when no last-used name is stored or that name is
            // no longer loaded. Assigning ActiveProfile here applies the profile and saves the
            // settings.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.LastUsedProfile) && ConfigProfilesByName.ContainsKey(Properties.Settings.Default.LastUsedProfile))
            {
                ActiveProfile = ConfigProfilesByName[Properties.Settings.Default.LastUsedProfile];
            }
            else
            {
                ActiveProfile = ConfigProfilesByName[ConstantsCollection.FactoryDefaultProfileName];
            }
            // Rewrites the profile store only when the meter controller reports the unit is set.
            UpdateFactorySettings();
        }
        public void UpdateFactorySettings()
        {
            if (MeterController.IsPmmSet())
            {
                SaveConfigProfilesToSettings();
            }
        }
        /// <summary>
        /// Copies selected values read from the unit into the existing ConfigSettings in place, so
        /// anything holding ConfigSettings sees the changes. Nothing is saved here.
        /// </summary>
        public void UpdateProfileToFactorySettingsOnReconnect()
        {
            MeterConfigSettings configSettings = MeterController.GetConfigValuesFromUnit();
            ConfigSettings.CTPTConfig.IsPrimaryEnabled = configSettings.CTPTConfig.IsPrimaryEnabled;
            ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta = configSettings.PhaseConfig.ActiveVoltageWyeDelta;

            // The loop count comes from the current voltage channel list, and the same index is
            // used for current channels. The unit's lists and the current channel list must each
            // have at least that many entries.
            for (int i = 0; i < ConfigSettings.ChannelConfig.VoltageChannelItems.Count; i++)
            {
                ConfigSettings.ChannelConfig.VoltageChannelItems[i].IntegrationCycles = configSettings.ChannelConfig.VoltageChannelItems[i].IntegrationCycles;
                ConfigSettings.ChannelConfig.VoltageChannelItems[i].IntegrationSeconds = configSettings.ChannelConfig.VoltageChannelItems[i].IntegrationSeconds;
                ConfigSettings.ChannelConfig.VoltageChannelItems[i].SelectedRange = configSettings.ChannelConfig.VoltageChannelItems[i].SelectedRange;
                ConfigSettings.ChannelConfig.VoltageChannelItems[i].TriggerType = configSettings.ChannelConfig.VoltageChannelItems[i].TriggerType;
                ConfigSettings.ChannelConfig.VoltageChannelItems[i].TriggerLevel = configSettings.ChannelConfig.VoltageChannelItems[i].TriggerLevel;
                ConfigSettings.ChannelConfig.VoltageChannelItems[i].IsLowPassEnabled = configSettings.ChannelConfig.VoltageChannelItems[i].IsLowPassEnabled;

                ConfigSettings.ChannelConfig.CurrentChannelItems[i].IntegrationCycles = configSettings.ChannelConfig.CurrentChannelItems[i].IntegrationCycles;
                ConfigSettings.ChannelConfig.CurrentChannelItems[i].IntegrationSeconds = configSettings.ChannelConfig.CurrentChannelItems[i].IntegrationSeconds;
                ConfigSettings.ChannelConfig.CurrentChannelItems[i].SelectedRange = configSettings.ChannelConfig.CurrentChannelItems[i].SelectedRange;
                ConfigSettings.ChannelConfig.CurrentChannelItems[i].TriggerType = configSettings.ChannelConfig.CurrentChannelItems[i].TriggerType;
                ConfigSettings.ChannelConfig.CurrentChannelItems[i].TriggerLevel = configSettings.ChannelConfig.CurrentChannelItems[i].TriggerLevel;
                ConfigSettings.ChannelConfig.CurrentChannelItems[i].IsLowPassEnabled = configSettings.ChannelConfig.CurrentChannelItems[i].IsLowPassEnabled;
                ConfigSettings.ChannelConfig.CurrentChannelItems[i].IsExtCTSwitchOn = configSettings.ChannelConfig.CurrentChannelItems[i].IsExtCTSwitchOn;
                ConfigSettings.ChannelConfig.CurrentChannelItems[i].ExternalCTScale = configSettings.ChannelConfig.CurrentChannelItems[i].ExternalCTScale;
            }
            // Only mode, threshold, trigger and debounce time are copied. Other binary input
            // fields keep their current values.
            for (int i = 0; i < ConfigSettings.BinaryInputs.Count; i++)
            {
                ConfigSettings.BinaryInputs[i].InputMode = configSettings.BinaryInputs[i].InputMode;
                ConfigSettings.BinaryInputs[i].VoltageThreshold = configSettings.BinaryInputs[i].VoltageThreshold;
                ConfigSettings.BinaryInputs[i].Trigger = configSettings.BinaryInputs[i].Trigger;
                ConfigSettings.BinaryInputs[i].DebounceTime = configSettings.BinaryInputs[i].DebounceTime;
            }
        }

        /// <summary>
        /// Profile keys that parse as a meter table type set that table's visibility. Other keys
        /// are tried as a table type. Keys that match no view are ignored.
        /// </summary>
        public void SetVisibilityOfTablesFromProfile()
        {
            foreach (var displayConfig in ActiveProfile.MeterPanelsByDisplayed)
            {
                if (Enum.TryParse(displayConfig.Key.ToString(), out MeterTable.MeterTableType meterType))
                {
                    var index = _TableViews.FindIndex(v => ((MeterTable)v).MeterType == meterType);
                    if (index >= 0)
                    {
                        _TableViews[index].IsVisible = displayConfig.Value;
                    }
                }
                else if (Enum.TryParse(displayConfig.Key.ToString(), out TableViewModel.TableType tableType))
                {
                    var index = _TableViews.FindIndex(v => v.Type == tableType);
                    if (index >= 0)
                    {
                        _TableViews[index].IsVisible = displayConfig.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the visibility map stored in a profile, keyed by type description. Dictionary.Add
        /// throws if two views give the same key, so each meter type and each non-meter table type
        /// may appear only once.
        /// </summary>
        public Dictionary<string, bool> SaveTableDisplayConfig()
        {
            Dictionary<string, bool> tableDisplayConfig = new Dictionary<string, bool>();

            foreach (var table in _TableViews)
            {
                if (table.Type == TableViewModel.TableType.Meter)
                {
                    tableDisplayConfig.Add(((MeterTable)table).MeterType.GetDescription(), table.IsVisible);
                }
                else
                {
                    tableDisplayConfig.Add(table.Type.GetDescription(), table.IsVisible);
                }
            }

            return tableDisplayConfig;
        }
        public void ResetIdleTimer()
        {
        }
        /// <summary>
        /// Matches resource names by a case-insensitive suffix. If none matches, the search phrase
        /// is tried as the exact resource name. Returns null when neither is found.
        /// </summary>
        public Stream GetResourceFileStream(string searchPhrase)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            string closestFileName = assembly.GetManifestResourceNames().FirstOrDefault(name => name.ToLower().EndsWith(searchPhrase.ToLower()));
            string assemblyFileName = !string.IsNullOrEmpty(closestFileName) ? closestFileName : searchPhrase;

            var stream = assembly.GetManifestResourceStream(assemblyFileName);
            if (stream != null)
            {
                byte[] file = new byte[stream.Length];
                stream.Read(file, 0, file.Length);
                // The stream is rewound to position 0 after the full read, so the caller reads
                // from the start.
                stream.Position = 0;
                return stream;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
