using Newtonsoft.Json.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;
using PMM2.WPF.Classes.Helpers;
using PmmDriver.Logging;
using System.IO;
using System.Reflection;
using System.Xml;

namespace PMM2.WPF.Logging
{
    public class Logger : ILogger
    {
        public static bool LoggingSetToUSB = false;

        #region Properties Bindable
        public bool IsEnabled { get; set; }
        #endregion Properties Bindable

        #region Fields
        private App _App;
        #endregion Fields

        #region Ctors and Init
        /// <summary>
        /// Initialize App Logger
        /// </summary>
        /// <param name="assembly">Executing Assembly</param>
        /// <param name="uSB_Manager">DeviceWatcher </param>
        /// <param name="app">Required to allow Message to user</param>
        public void Initialize(Assembly assembly, USB_Manager uSB_Manager, App app)
        {
            _App = app;
            // set logging target with the embedded NLog.config file
            string nlogCfgResourcePath = "PMM2.WPF.Logging.NLog.config";
            Stream nlogCfgStream = assembly.GetManifestResourceStream(nlogCfgResourcePath);
            // The configuration must be loaded before ThumbDriveChange runs, because
            // ChangeFileLocation looks targets up in LogManager.Configuration.
            NLog.LogManager.Configuration = new XmlLoggingConfiguration(XmlReader.Create(nlogCfgStream));

            // Add adding or removing of the USB Drives for Logging
            ThumbDriveChange(uSB_Manager.ThumbDrivePath);
            uSB_Manager.DeviceChanged += ThumbDriveChange;
        }
        #endregion Ctors and Init

        #region Methods
        // Called from both Init Above and UsbManager DeviceChanged Event
        public void ThumbDriveChange(string path)
        {
            // The flag is cleared first, so it stays false unless both targets are moved to the
            // drive.
            LoggingSetToUSB = false;
            // Logs go to the drive only on the embedded hardware. Otherwise they stay in local
            // storage even when a drive is attached.
            if (path != null && System.IO.Directory.Exists(path) && _App.ThisIsDallenoHardware) // If not Debugging on embedded windows
            {
                ChangeFileLocation(path, true);
            }
            else
            {
                ChangeFileLocation(Collections.ConstantsCollection.PmmStorageFileFolder, false);
            }

            return;
        }

        public void ChangeFileLocation(string newRootDirectory, bool SetExLoggong = false)
        {
            // With root R, the app log goes to R\AppLogFileFolder\AppLog.txt and its archives to
            // AppLog-Archive-{#}.txt. The driver log follows the same pattern.
            bool PMM2LogFile = ChangeFileLocation("PMM2LogFile", newRootDirectory + @"\" + Collections.ConstantsCollection.AppLogFileFolder + "\\AppLog");
            bool PMM2DriverLogFile = ChangeFileLocation("PMM2DriverLogFile", newRootDirectory + @"\" + Collections.ConstantsCollection.DriverLogFileFolder + "\\DriverLog");

            // The USB flag needs both targets switched. If either switch fails, the user is told,
            // whatever the root.
            if (SetExLoggong && PMM2LogFile && PMM2DriverLogFile)
                LoggingSetToUSB = true;
            else if (!PMM2LogFile || !PMM2DriverLogFile)
            {
                App.MessageToUser("Could Not Set root dictory of Logging Folders: " + newRootDirectory);
            }
        }

        /// <summary>
        /// Update Loging file target with actual file and path
        /// </summary>
        /// <param name="targetName">target file as cnfigured in the NLog.config file</param>
        /// <param name="newFileLocation">fully qualified file and Path without Extention</param>
        public bool ChangeFileLocation(string targetName, string newFileLocation)
        {
            bool returnBool = false;
            // Returns false if there is no configuration, no target of that name, or a target that
            // is not a FileTarget.
            if (LogManager.Configuration != null && LogManager.Configuration.ConfiguredNamedTargets.Count > 0)
            {
                var target = LogManager.Configuration.FindTargetByName(targetName);
                if (target != null)
                {
                    if (target is FileTarget fileTarget)
                    {
                        fileTarget.FileName = newFileLocation + ".txt";
                        fileTarget.ArchiveFileName = newFileLocation + "-Archive-{#}.txt";
                        // This applies the new file names to loggers that already exist, such as
                        // the static loggers in LogHelper.
                        LogManager.ReconfigExistingLoggers();
                        returnBool = true;
                    }
                }
            }
            return returnBool;
        }
        #endregion Methods
    }
}
