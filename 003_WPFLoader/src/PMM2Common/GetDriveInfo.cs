/*
 * Finds the install and data folders of PMM2 on this machine and builds the translation, config
 * and backup paths from the data folder. The constructor searches the data folder first, then the
 * install folder, each on its own. Each search tries the fixed D: path, then the C: path built
 * from Windows special folders, then the same relative path on every drive root. The first folder
 * that exists wins. If none exists, the field keeps the string "Na".
 */
using System.IO;

namespace PMM2Common
{
    public class GetDriveInfo
    {
        /// <summary>
        /// Every folder property below combines this value when it is read, so assigning it later
        /// redirects all of them.
        /// </summary>
        public string PmmDataFolder;
        public string PmmInstallDirectory;

        /// <summary>
        /// This is worked out again on each read from the 32-bit Program Files folder. For example,
        /// if that folder is C:\Program Files (x86), the result is C:\Program Files
        /// (x86)\Dalleno\PMM2.
        /// </summary>
        public string InstallDir_C
        {
            get
            {
                string pf = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);
                return Path.Combine(pf, "Dalleno\\PMM2");
            }
        }

        public string DataDir_C
        {
            get

            {
                string cad = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                return Path.Combine(cad, "Dalleno\\PMM2");
            }
        }

        public readonly string InstallDir_D = @"D:\Program Files\Dalleno\PMM2";
        public readonly string DataDir_D = @"D:\ProgramData\Dalleno\PMM2";

        public string TranslationFolderPath
        {
            get
            {
                return Path.Combine(PmmDataFolder, "Translations");
            }
        }

        public string SelectedLanguageEnumFilePath
        {
            get
            {
                // This file sits under ConfigFolder, so it moves with PmmDataFolder like the other
                // paths.
                return Path.Combine(ConfigFolder, "PowerDB-6AED-4020-A7FA-4AA48F73AFA0");
            }
        }

        public string ConfigFolder
        {
            get
            {
                return Path.Combine(PmmDataFolder, "Config");
            }
        }
        public string ConfigBackupFolder
        {
            get
            {
                return Path.Combine(PmmDataFolder, "ConfigBackup");
            }
        }


        public GetDriveInfo()
        {
            InitializeData();
            InitializeInstall();
        }

        /// <summary>
        /// Candidates are tried in priority order, and the return after each hit stops later
        /// candidates from overriding an earlier match.
        /// </summary>
        private void InitializeData()
        {
            string tryDir = DataDir_D;
            // This sentinel survives when nothing is found, and then ConfigFolder evaluates to the
            // relative path "Na\Config".
            PmmDataFolder = "Na";
            if (Directory.Exists(tryDir))
            {
                PmmDataFolder = tryDir;
                return;
            }
            tryDir = DataDir_C;
            if (Directory.Exists(tryDir))
            {
                PmmDataFolder = tryDir;
                return;
            }
            // The fallback checks each drive root in the order GetDrives returns them, which
            // includes D: again. The break keeps the first drive that has the folder.
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo driveInfo in allDrives)
            {
                string rootDir = driveInfo.Name;
                tryDir = Path.Combine(rootDir, @"ProgramData\Dalleno\PMM2");
                if (Directory.Exists(tryDir))
                {
                    PmmDataFolder = tryDir;
                    break;
                }
            }
        }

        /// <summary>
        /// This follows the same order as InitializeData, but the drive scan looks under "Program
        /// Files", not the x86 folder that InstallDir_C uses.
        /// </summary>
        private void InitializeInstall()
        {
            string tryDir = InstallDir_D;
            PmmInstallDirectory = "Na";

            if (Directory.Exists(tryDir))
            {
                PmmInstallDirectory = tryDir;
                return;
            }
            tryDir = InstallDir_C;
            if (Directory.Exists(tryDir))
            {
                PmmInstallDirectory = tryDir;
                return;
            }

            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo driveInfo in allDrives)
            {
                string rootDir = driveInfo.Name;
                tryDir = Path.Combine(rootDir, @"Program Files\Dalleno\PMM2");
                if (Directory.Exists(tryDir))
                {
                    PmmInstallDirectory = tryDir;
                    break;
                }
            }
        }
    }
}
