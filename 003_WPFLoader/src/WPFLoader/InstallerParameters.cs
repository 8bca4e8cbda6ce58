/*
 * Builds the msiexec argument string for the installer from the loader's own startup arguments.
 * The constructor reads default C and D drive folders from PMM2Common.GetDriveInfo and starts with
 * the C ones. ParseParameters may then switch to the D defaults, turn on passive mode, or take an
 * explicit install folder whose drive root sets the data folder. The two getters prefer parsed
 * folders over the defaults, and GetInstallerArgumentsString joins the log switch, flags and
 * folder properties, so it must run after ParseParameters.
 */
using System;
using System.IO;

namespace WPFLoader
{
    public class InstallerParameters
    {
        #region Instance Properties
        /// <summary>
        /// Static but assigned in the constructor, so each new instance overwrites these for all
        /// instances.
        /// </summary>
        public static string InstallDir_C ;

        private static string DataDir_C ;

        public static string InstallDir_D ;

        private static string DataDir_D ;

        /// <summary>
        /// Fallback folders used when no valid explicit folder was parsed; C drive by default, D
        /// drive under /Embedded.
        /// </summary>
        private string ChosenInstallDirectory;

        private string ChosenDataDirectory;

        private string LogPath;

        public bool RunPassive;

        public bool Embedded;

        //these are passed as a parameter
        private string InstallDirectory;

        private string ProgramDataDirectory;
        #endregion Instance Properties

        public InstallerParameters()
        {
            Embedded = false;
            RunPassive = false;
            InstallDirectory = null;
            ProgramDataDirectory = null;

            PMM2Common.GetDriveInfo gDriveInfo = new PMM2Common.GetDriveInfo();
            InstallDir_C = gDriveInfo.InstallDir_C;
            DataDir_C = gDriveInfo.DataDir_C;
            InstallDir_D = gDriveInfo.InstallDir_D;
            DataDir_D = gDriveInfo.DataDir_D;

            ChosenInstallDirectory = InstallDir_C;
            ChosenDataDirectory = DataDir_C;
            LogPath = Path.Combine(DataDir_C, "Logs\\PMM2Log\\InstallitionMSI_Log.txt");
        }

        /// <summary>
        /// Returns true on error, not success. Flags match case-insensitively and unknown arguments
        /// are skipped; a trailing /InstallDirectory with no value is skipped too.
        /// </summary>
        public bool ParseParameters(string[] args)
        {
            bool isError = false;

            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // grab all strings associated with flags
                    if ((i + 1 < args.Length) && args[i].Equals("/InstallDirectory", StringComparison.OrdinalIgnoreCase))
                    {
                        // Consumes the value so it is not tested as a flag on the next pass.
                        i++;
                        InstallDirectory = args[i].Replace("\"", string.Empty).Trim('\"');

                        // The data folder goes on the same drive as the install folder, e.g.
                        // "E:\Apps\PMM2" gives "E:\ProgramData\Dalleno\PMM2\". A relative path has
                        // an empty root, which fails the Exists check.
                        string root = Path.GetPathRoot(InstallDirectory);
                        if (Directory.Exists(root))
                        {
                            ProgramDataDirectory = Path.Combine(root, "ProgramData\\Dalleno\\PMM2\\");
                        }
                        else
                        {
                            // Parsing continues, and ProgramDataDirectory stays null, so
                            // GetDataDirectory falls back to the chosen default.
                            isError = true;
                            MainWindow.MessageToUser("Issue finding Root Directory.");
                        }
                    }
                    else if (args[i].Equals("/RunPassiveMSI", StringComparison.OrdinalIgnoreCase))
                    {
                        RunPassive = true;
                    }
                    else if (args[i].Equals("/Embedded", StringComparison.OrdinalIgnoreCase))
                    {
                        Embedded = true;
                        // An explicit /InstallDirectory still wins over these defaults in the
                        // getters, whatever the argument order.
                        ChosenInstallDirectory = InstallDir_D;
                        ChosenDataDirectory = DataDir_D;
                        LogPath = Path.Combine(DataDir_D, "Logs\\PMM2Log\\InstallitionLog.txt");
                    }
                }
            }
            catch (Exception ex)
            {
                isError = true;
                MainWindow.MessageToUser(string.Format("Issue with startup parameters{0}{1}", Environment.NewLine, ex));
            }

            return isError;
        }

        public string GetInstallerArgumentsString()
        {
            // msiexec logs everything verbosely with extra debug output to LogPath, flushing each
            // line.
            string argsStr = "/L*vx! " + LogPath;
            if (RunPassive)
            {
                argsStr = PadArgumentString(argsStr) + "/passive";
            }

            if (Embedded)
            {
                argsStr = PadArgumentString(argsStr) + "EMBEDDED=1";
            }

            // appears IsValidPath(string.Empty) returns false
            if (IsValidPath(GetInstallDirectory()) && IsValidPath(GetDataDirectory()))
            {
                // Quoting keeps paths with spaces as one property value; doubled backslashes
                // collapse, e.g. "C:\\Apps" becomes "C:\Apps".
                argsStr = PadArgumentString(argsStr) + "PMM2_INSTALL_FOLDER=\"" + GetInstallDirectory().Replace("\\\\", "\\") + "\"";
                argsStr = PadArgumentString(argsStr) + "PMM2_PROGRAMDATA_FOLDER=\"" + GetDataDirectory().Replace("\\\\", "\\") + "\"";
            }

            return argsStr;
        }

        /// <summary>
        /// Returns the parsed folder if it passes IsValidPath, otherwise the drive default.
        /// </summary>
        public string GetInstallDirectory()
        {
            if (!IsValidPath(InstallDirectory))
            {
                return ChosenInstallDirectory;
            }

            return InstallDirectory;
        }

        public string GetDataDirectory()
        {
            if (!IsValidPath(ProgramDataDirectory))
            {
                return ChosenDataDirectory;
            }

            return ProgramDataDirectory;
        }

        #region Private Methods
        /// <summary>
        /// Adds a separating space only to a non-empty string.
        /// </summary>
        private string PadArgumentString(string argsStr)
        {
            return (argsStr.Length > 0) ? argsStr + " " : argsStr;
        }

        /// <summary>
        /// Valid means non-blank with a root that is more than slashes: "E:\Apps" has root "E:" and
        /// passes, "Apps" has root "" and fails, "\Apps" trims to "" and fails. An exception from
        /// GetPathRoot also counts as invalid.
        /// </summary>
        private bool IsValidPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) { return false; }

            bool rootIsValid = true;
            try
            {
                string root = Path.GetPathRoot(path).Trim('\\', '/');
                rootIsValid = !string.IsNullOrEmpty(root);
            }
            catch (Exception)
            {
                rootIsValid = false;
            }

            return rootIsValid;
        }
        #endregion Private Methods
    }
}
