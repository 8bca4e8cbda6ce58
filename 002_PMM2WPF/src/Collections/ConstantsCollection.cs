/*
 * Gathers application-wide constants: image paths, folder names, grid sizes, fonts, dialog texts
 * and localized labels. Static readonly fields are initialized in the order they are written and
 * before the static constructor runs, so any field built from another, such as the image paths
 * built from ImageDir, must stay below its source. The static constructor then fills the storage,
 * translation and config folders from PMM2Common.GetDriveInfo once, on first use of the class.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.LocalizationResources;
using System.IO;
using System.Windows;
using System.Windows.Media;
using PMM2.WPF.Classes.Settings;

namespace PMM2.WPF.Collections
{
	public static class ConstantsCollection
	{
		// image directory
		public static readonly string ImageDir = $@"\Images\";

		public static readonly double FloatingTextSize = 30;


		public static readonly int ThisManyHarmonics = 50;

		public static readonly string ConfigStyleKeyword = "ConfigStyles";
		public static readonly string MeterStyleKeyword = "MeterStyles";
		public static readonly string TimerStyleKeyword = "TimerStyles";

		public static readonly string DefaultHarmonicsRecordingSetting = @"0-13";
		public static readonly string DefaultChannel4Label = @"N";

		public static readonly string LocalCacheDir = @"FileSystem.CacheDirectory";
		/// <summary>
		/// The cache entry is the literal text shown, so this yields
		/// FileSystem.CacheDirectory/Instruments rather than a resolved folder.
		/// </summary>
		public static readonly string LocalCacheInstrumentDir = $@"{LocalCacheDir}/Instruments";
		public static readonly string InstrumentDirPrefix = "PMM2_";

		public static readonly string LocalLogDir = "Logs";

		public static readonly string LocalDataSetDir = "DataSets"; // restore points
		public static readonly string LocalMiscDir = "Misc"; // texts that match instrument

		public static readonly string PhasePhase = "L-L";
		public static readonly string PhaseNeutral = "L-N";

		/// <summary>
		/// Wraps the phase labels in parentheses, giving (L-L) and (L-N).
		/// </summary>
		public static readonly string CTPTVoltagePhasePhase = $"({PhasePhase})";
		public static readonly string CTPTVoltagePhaseNeutral = $"({PhaseNeutral})";

		public static readonly string CTPTOnelineANSIImage = $"{ImageDir}CTPT_Oneline.png";
		public static readonly string CTPTOnelineIECImage = $"{ImageDir}CTPT_Oneline_IEC.png";

		/// <summary>
		/// Localized strings are copied once at type initialization, so a later culture change does
		/// not update these fields.
		/// </summary>
		public static readonly string FactoryDefaultProfileName = AppResources.Config_FactoryDefaultProfileName;
		public static readonly string ChannelRangeAuto = AppResources.Config_ChannelRangeAuto;
		public static readonly string BaseFrequencyDetected = AppResources.Config_BaseFrequencyDetected;

		public static readonly string DefaultYesButton = "Yes";
		public static readonly string DefaultNoButton = "No";

		public static readonly string FailureFactorySettingsQuestion = "Failed to obtain configuration settings from the selected unit. Try again?";
		public static readonly string FailureFactorySettingsText = "Failed to obtain configuration settings from the unit. Setting configuration settings to default values.";

		/// <summary>
		/// Unlike the surrounding fields, these two are not readonly, so an assignment elsewhere
		/// replaces them for every user of the class.
		/// </summary>
		public static AutoColor DefaultButtonBackground = new(System.Drawing.Color.LightGray);
		public static AutoColor ActiveButtonBackground = new(System.Drawing.Color.Yellow);

		// note that these grid Rows and Cols are different from the conduit key grids
		public static readonly int ChannelConfigTableRows = 17;
		public static readonly int ChannelConfigTableCols = 23;

		/// <summary>
		/// ChannelConfigItem uses the text size with zero spacing when the trigger is Off, and the
		/// symbol size with the -17 top margin for any other trigger type.
		/// </summary>
		public static readonly int ChannelConfigTriggerTypeButtonTextFontSize = 24;
		public static readonly int ChannelConfigTriggerTypeButtonSymbolFontSize = 48;
		public static readonly Thickness ChannelConfigTriggerTypeButtonTextSpacing = new(0, 0, 0, 0);
		public static readonly Thickness ChannelConfigTriggerTypeButtonSymbolSpacing = new(0, -17, 0, 0);


		public static readonly int TimerConfigNumRows = 25;
		public static readonly int TimerConfigNumCols = 15;


		public static readonly int PickerItemDefaultFontSize = 24;
		public static readonly Thickness PickerItemDefaultSpacing = new(10, 0, 10, 0);

		public static readonly string BinaryInputConfigContactImage = $"{ImageDir}BinaryInputSetup.bmp";
		public static readonly string BinaryInputConfigVoltageImage = $"{ImageDir}ACDCImage.bmp";
		public static readonly string BinaryInputConfigTTL = $"{ImageDir}BinaryInputTypeTTL.bmp";
		public static readonly string BinaryInputConfigTriggerHigh = $"{ImageDir}TRIGGER_HIGH_RED.png";
		public static readonly string BinaryInputConfigTriggerLow = $"{ImageDir}TRIGGER_LOW_RED.png";
		public static readonly string BinaryInputConfigTriggerNone = $"{ImageDir}NONE_RED.png";
		public static readonly string BinaryInputConfigSoundImage = $"{ImageDir}BinaryInputConfigSound.bmp";
		public static readonly string BinaryInputConfigNoSoundImage = $"{ImageDir}BinaryInputConfigNoSound.bmp";
		public static readonly double BinaryInputConfigTTLVoltage = 2.7;


		public static readonly string RecordButtonPlayImage = $"{ImageDir}Play.png";
		public static readonly string RecordButtonStopImage = $"{ImageDir}Stop.png";
		public static readonly string FreezeButtonStartImage = $"{ImageDir}Freeze.png";
		public static readonly string FreezeButtonStopImage = $"{ImageDir}Freeze_Red.png";



		public static readonly string SnapshotsFileFolder = @"Snapshots";
		public static readonly string RecordingsFileFolder = @"Recordings";
		public static readonly string UserFormDataFileFolder = @"FormResults";
		public static readonly string SoftwareUpdateFileFolder = "SoftwareUpdateFiles";
		public static readonly string UserFormFileFolder = @"UserForms";
		public static readonly string FirmwareFileFolder = @"FirmwareFiles";
		/// <summary>
		/// Path.Combine inserts the platform separator, giving Logs\PMM2Log on Windows.
		/// </summary>
		public static readonly string AppLogFileFolder = Path.Combine(LocalLogDir, "PMM2Log");
		public static readonly string DriverLogFileFolder = Path.Combine(LocalLogDir, "PMM2DriverLog");

		public static readonly string ConfigFileName = "Pmm2Settings.config";
		/// <summary>
		/// These four are readonly without initializers and get their values only in the static
		/// constructor.
		/// </summary>
		public static readonly string PmmStorageFileFolder;
		public static readonly string TranslationsFileFolder; // D:... when drive letter may not be a standard

		public static readonly string ConfigFolder;
		public static readonly string ConfigBackupFolder;

		/// <summary>
		/// Runs once before the first access to any member. If GetDriveInfo throws, the runtime
		/// wraps the error in a TypeInitializationException, and later accesses to the class fail
		/// as well.
		/// </summary>
		static ConstantsCollection()
		{
			PMM2Common.GetDriveInfo pmmDrive = new();
			PmmStorageFileFolder = pmmDrive.PmmDataFolder;
			TranslationsFileFolder = pmmDrive.TranslationFolderPath;
			ConfigFolder = pmmDrive.ConfigFolder;
			ConfigBackupFolder = pmmDrive.ConfigBackupFolder;
		}
	}
}
