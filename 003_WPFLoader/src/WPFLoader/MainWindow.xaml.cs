/*
 * Runs as an installer front end. The constructor parses the startup arguments into
 * InstallerParameters, opens a log under the data directory and starts MainProcess, which drives
 * the whole sequence. MainProcess stops running copies of the target program, clears old folders
 * and rebuilds the firmware folder from an embedded zip. It then takes one of two paths chosen by
 * Parameters.Embedded. The embedded path extracts an embedded release zip into the install
 * directory, checking each copy byte by byte, starts the program and commits the C: drive with
 * ewfmgr; the normal path uninstalls any MSI found through WMI and runs an MSI written out from
 * the assembly's resources. Nearly every step writes to LogPath through the App file helpers, and
 * most failures are logged and passed over rather than stopping the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace WPFLoader
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Set once in the constructor before MainProcess runs, and readable from outside the
        /// class; every logging call here passes it to the App helpers.
        /// </summary>
        public static string LogPath { get; private set; }
        /// <summary>
        /// Filled by ParseParameters in the constructor; its Embedded and RunPassive flags and its
        /// directory and argument getters steer every later step.
        /// </summary>
        private readonly InstallerParameters Parameters = new InstallerParameters();

        /// <summary>
        /// The running App, cast once so its Local* file helpers can be called; the cast throws if
        /// Application.Current is of another type.
        /// </summary>
        private App _App;

        public MainWindow()
        {
            _App = (App)Application.Current;
            InitializeComponent();
            // ParseParameters returns true when the arguments had a problem; that flag goes to
            // MainProcess, which then shows the arguments instead of installing.
            var parameterError = Parameters.ParseParameters(App.StartupArguments);
            // The log goes in Logs\PMM2Log under the data directory, which PMM2CreateDirectory
            // creates and opens to Everyone for read and execute.
            LogPath = Path.Combine(PMM2CreateDirectory(Path.Combine(Parameters.GetDataDirectory(), @"Logs\PMM2Log")), "WPFLoaderLog.txt");
            _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> This is the begining log of the exe that runs the msi and proforms other actions.{Environment.NewLine}");

            if (Parameters.Embedded)
            {
                WindowState = WindowState.Maximized;
            }
            // MainProcess is async void, so the constructor returns at its first await and the
            // window can show; the rest continues on the UI thread.
            MainProcess(parameterError);
        }

        /// <summary>
        /// When error is true it only logs and shows the arguments, and Shutdown is never reached,
        /// so the window stays open. Otherwise both install paths end in Shutdown. Only
        /// UninstallOlderOrNewerPMM2App runs off the UI thread, and the label text is the only
        /// progress shown.
        /// </summary>
        private async void MainProcess(bool error)
        {
            //Give the app time to display something
            await Task.Delay(250);

            // The raw arguments are logged between two markers so the parsed result can be checked
            // against them.
            _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> List of Input args Below:{Environment.NewLine}");
            _App.LocalFileAppendAllLines(LogPath, App.StartupArguments);
            _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> End of Input args{Environment.NewLine}");

            _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> There is an Error with Parameters = {error}{Environment.NewLine}");
            if(error)
            {
                // The message lists each argument on its own line.
                MessageBox.Show($"{DateTime.Now}=> Incoming Premergers that caused an issue.{Environment.NewLine}{string.Join(Environment.NewLine, App.StartupArguments)}");
            }
            else
            {
                //[1.] Kill any running PMM2.exe's
                var appShutdown = KillPmmApps();
                // appShutdown is true when at least one process was killed; Process.Kill returns
                // before the process has exited, so the sleep below gives it time to release its
                // files.
                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> There was a App Shutdown = {appShutdown}{Environment.NewLine}");

                // idk should prevent problem with the second extract
                if (appShutdown)
                    Thread.Sleep(1000);

                MessageLable.Content = "Deleting Old files.";
                try
                {
                    // Failures here are logged and the install continues, so a folder that cannot
                    // be removed does not block the update.
                    DeleteingOldFiles();
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Deleted List of old folders{Environment.NewLine}");
                }
                catch (Exception ex)
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Exception trying to delete files = {ex}{Environment.NewLine}");
                }

                try
                {
                    // The firmware folder is rebuilt in both modes; any exception from the rebuild
                    // is logged and the install carries on.
                    RemoveOldAnWriteOutFirmware(Path.Combine(Parameters.GetDataDirectory(), "FirmwareFiles"));
                }
                catch (Exception ex)
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Exception trying delete and install Firmware = {ex}{Environment.NewLine}");
                }
                if (Parameters.Embedded)
                {
                    //Delete old Temporary folder For the new installation
                    var tempDirFullName = Path.Combine(Path.GetPathRoot(Parameters.GetInstallDirectory()), @"Temporary");
                    // Temporary sits at the root of the install directory's drive, e.g. an install
                    // directory of D:\X\Y gives D:\Temporary. It is cleared first because
                    // ZipFile.ExtractToDirectory throws when a file it would write already exists.
                    if (Directory.Exists(tempDirFullName))
                    {
                        Directory.Delete(tempDirFullName, true);
                    }

                    //[2.] Embedded will always Install
                    var installDir = Parameters.GetInstallDirectory();
                    MessageLable.Content = "Installing new files.";
                    // Putting file to the Install folder
                    try
                    {
                        //[3.] Pull out the new PMM2.zip and all other support files from the embedded resource. 
                        ZipFile.ExtractToDirectory(MakeTempZipFolderAnPutFileInIt(tempDirFullName), tempDirFullName);
                        // The list includes the zip that MoveEmbeddedFile wrote into this same
                        // folder, which the copy loop deletes instead of installing.
                        var files = Directory.GetFiles(tempDirFullName, "*.*", SearchOption.AllDirectories);
                        //[3.] Find the Base Dir of the PMM2 files
                        string basedir = null;
                        // basedir is the folder holding the main executable; files directly in it
                        // go flat into installDir and files below it keep their relative path. The
                        // first match in GetFiles order wins.
                        foreach (var file in files)
                        {
                            if (file.EndsWith(@"\PMM2.WPF.exe"))
                            {
                                var fileinfo = new FileInfo(file);
                                basedir = fileinfo.DirectoryName;
                                break;
                            }
                        }
                        // The install directory is created and opened to Everyone before any file
                        // is copied into it.
                        PMM2CreateDirectory(installDir);
                        foreach (var file in files)
                        {
                            var fileToCopy = new FileInfo(file);
                            try
                            {
                                // Zip and .pdb files are removed from the temporary tree and never
                                // installed.
                                if (fileToCopy.Extension.Equals(".zip", StringComparison.OrdinalIgnoreCase) ||
                                fileToCopy.Extension.Equals(".pdb", StringComparison.OrdinalIgnoreCase))
                                {
                                    fileToCopy.Delete();
                                    continue;
                                }

                                var newFilePath = Path.Combine(installDir, fileToCopy.Name);

                                // For a file in a subfolder, basedir is swapped for installDir in
                                // its folder path, e.g. basedir D:\Temporary\Release and
                                // installDir D:\App turn D:\Temporary\Release\de into D:\App\de.
                                if (!fileToCopy.DirectoryName.Equals(basedir))
                                {
                                    var newDirPath = fileToCopy.DirectoryName.Replace(basedir, installDir);
                                    var splitPath = newDirPath.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < splitPath.Length; i++)
                                    {
                                        if (i > 1) { PMM2CreateDirectory(splitPath[i]); }
                                    }
                                    // PMM2CreateDirectory creates every missing level of
                                    // newDirPath at once and returns its full path, which becomes
                                    // the file's target folder.
                                    newFilePath = Path.Combine((PMM2CreateDirectory(newDirPath)), fileToCopy.Name);
                                }
                                // Overwrites any file already at the target.
                                _App.LocalFileCopy(fileToCopy.FullName, newFilePath, true);
                                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Installed File: {newFilePath}{Environment.NewLine}");

                                // CheckIfOkAndDelete recopies up to twice on a mismatch and always
                                // deletes the temporary source; false means the installed copy
                                // still differs, which is logged and shown but does not stop the
                                // loop.
                                if (!CheckIfOkAndDelete(fileToCopy.FullName, newFilePath))
                                {
                                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Could not properly Install: {newFilePath}{Environment.NewLine}");
                                    MessageBox.Show("Corrupt File Try to reinstall Update");
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one file is logged and the loop moves on to the
                                // next file.
                                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Issue with {fileToCopy.FullName} {ex}{Environment.NewLine}");
                            }
                        }
                        if (Directory.Exists(tempDirFullName))
                        {
                            Directory.Delete(tempDirFullName, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // If extraction or listing fails nothing is copied, yet the program is
                        // still started below from whatever is already in the install directory.
                        _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Issue installing to D drive {ex}{Environment.NewLine}");
                    }
                    StartPmmApp();
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Started PMM2 application{Environment.NewLine}");
                    MessageLable.Content = "Starting PMM2 Application.";

                    // Gives the started program three seconds before CommitEmbeddedInstallation
                    // opens its modal dialog, commits the drive and restarts or starts a loader.
                    await Task.Delay(3000);
                    CommitEmbeddedInstallation();
                }
                else
                {
                    //[2.] Uninstall What is install now
                    var uniTask = Task.Run(() =>
                    {
                        // The WMI product query can take a long time, so it runs on a pool thread
                        // while the UI awaits it and shows the label set below.
                        UninstallOlderOrNewerPMM2App();
                    });
                    MessageLable.Content = "Looking for what is installed (Takes about 1 minute)";
                    await uniTask;

                    MessageLable.Content = "Installing new version.";
                    // The short delay lets the new label text paint before the blocking MSI steps
                    // that follow.
                    await Task.Delay(30);

                    //[4,5.] Start the passive install or update
                    var tempPath = MakeTempMSIFile(Parameters.GetDataDirectory());
                    // MakeTempMSIFile wrote the first resource ending in .msi into the data
                    // directory; the path is null when none matched.
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> MSI file path = {tempPath}{Environment.NewLine}");

                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Starting MSI At {tempPath}{Environment.NewLine}");
                    // Blocks until the installer process exits; its arguments come from the parsed
                    // parameters.
                    StartMSI(tempPath);
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> MSI ended See it's Log.{Environment.NewLine}");
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Deleting Temp MSI.{Environment.NewLine}");
                    // A null or empty path is skipped inside DeleteTempMSI.
                    DeleteTempMSI(tempPath);
                    MessageLable.Content = "";
                }

                //[6.] Start PMM2.exe (Only for normal applications)
                if (Parameters.RunPassive && !Parameters.Embedded)
                {
                    // The embedded path has already started the program, so only a passive normal
                    // install starts it here.
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Starting App.{Environment.NewLine}");
                    StartPmmApp();
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> App was started.{Environment.NewLine}");
                }
                //[7.] Shutdown MSI Loader
                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Shutting Down.{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}");
                // Ends the loader once either install path has finished.
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Compares the two files with AreFilesTheSame. On a mismatch it waits 50 ms, recopies with
        /// overwrite and compares again, for at most three comparisons in all. The source is
        /// deleted whatever the outcome, so the return value is the only record of a failed copy.
        /// </summary>
        private bool CheckIfOkAndDelete(string OldFilePath, string NewFilePath)
        {
            var isEqual = AreFilesTheSame(OldFilePath, NewFilePath);
            if (!isEqual)
            {
                // if not ok the wait and try again 
                Thread.Sleep(50);
                _App.LocalFileCopy(OldFilePath, NewFilePath, true);
                isEqual = AreFilesTheSame(OldFilePath, NewFilePath);
                if (!isEqual)
                {
                    Thread.Sleep(50);
                    _App.LocalFileCopy(OldFilePath, NewFilePath, true);
                    isEqual = AreFilesTheSame(OldFilePath, NewFilePath);
                }
            }
            File.Delete(OldFilePath);
            return isEqual;
        }

        /// <summary>
        /// Equal path strings count as the same file without opening anything. Otherwise both files
        /// are opened for reading, a length difference returns false at once, and files of equal
        /// length are compared one byte at a time.
        /// </summary>
        private bool AreFilesTheSame(string file1, string file2)
        {
            // Determine if the same file was referenced two times.
            if (file1 == file2)
            {
                // Return true to indicate that the files are the same.
                return true;
            }

            int file1byte;
            int file2byte;
            FileStream fs1;
            FileStream fs2;

            // Open the two files.
            fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read);
            fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read);

            // Check the file sizes. If they are not the same, the files
            // are not the same.
            if (fs1.Length != fs2.Length)
            {
                // Close the file
                fs1.Close();
                fs2.Close();

                // Return false to indicate files are different
                return false;
            }

            // Read and compare a byte from each file until either a
            // non-matching set of bytes is found or until the end of
            // file1 is reached.
            do
            {
                // Read one byte from each file.
                file1byte = fs1.ReadByte();
                // ReadByte returns -1 at end of stream, and with equal lengths both files reach it
                // together. The loop therefore stops at the first differing byte or with both
                // values at -1; e.g. files 01 02 and 01 03 stop at 02 against 03, giving a nonzero
                // difference and false.
                file2byte = fs2.ReadByte();
            }
            while ((file1byte == file2byte) && (file1byte != -1) && (file2byte != -1));

            // Close the files.
            fs1.Close();
            fs2.Close();

            // Return the success of the comparison. "file1byte" is
            // equal to "file2byte" at this point only if the files are
            // the same.
            return ((file1byte - file2byte) == 0);
        }

        /// <summary>
        /// Static wrapper over MessageBox.Show, callable without a MainWindow instance.
        /// </summary>
        public static void MessageToUser(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>
        /// Kills any running PMM2.exe's. Returns true if something had to be killed.
        /// </summary>
        private bool KillPmmApps()
        {
            var returnValue = false;
            // GetProcessesByName takes the process name without .exe, so this matches running
            // PMM2.WPF.exe instances; each match is killed in turn.
            foreach (var process in Process.GetProcessesByName("PMM2.WPF"))
            {
                process.Kill();
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Starts the .msi path itself as the file name, leaving the platform to open it with its
        /// associated installer, and blocks until that process exits.
        /// </summary>
        private void StartMSI(string path)
        {
            var process = new Process
            {
                StartInfo =
                {
                    FileName = path,
                    Arguments = Parameters.GetInstallerArgumentsString()
                }
            };

            process.Start(); process.WaitForExit();
        }

        /// <summary>
        /// Runs after the embedded install. It shows MessageWindow modally, writes C:\Launch.cmd to
        /// start the installed executable with /Embedded, and runs ewfmgr C: -commit through cmd.
        /// It then deletes C:\hibernate and either starts C:\Loader.exe or restarts the machine.
        /// Everything after the dialog shares one catch, so a failure shows an alert and skips the
        /// remaining steps.
        /// </summary>
        private void CommitEmbeddedInstallation()
        {
            MessageWindow mw = new MessageWindow(_App);
            mw.ShowDialog();
            try
            {
                var fullPath = $@"C:\Launch.cmd";
                // The quotes around the folder name with a space keep start from splitting the
                // path; this path is fixed here and is not taken from Parameters.
                var batchString = $@"start d:\""Program Files""\Dalleno\PMM2\PMM2.WPF.exe /Embedded";
                _App.LocalFileWriteAllText(fullPath, batchString);
                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Wrote out Launch,cmd file to {fullPath}{Environment.NewLine}");

                // Prepare the process to run
                ProcessStartInfo start = new ProcessStartInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess ? @"Sysnative\cmd.exe" : @"System32\cmd.exe")), @"/c ewfmgr.exe C: -commit")
                {
                    // Do you want to show a console window?
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };

                // Run the external process & wait for it to finish
                Process proc = new Process { StartInfo = start };
                // A 32-bit process on 64-bit Windows sees System32 redirected, so Sysnative is
                // chosen in that case to reach the 64-bit cmd.exe that runs ewfmgr.
                proc.Start();
                // Stiched together to support a SYSTEM context from a 64bit Windows system
                StreamReader standardOutput = proc.StandardOutput;
                StreamReader standardError = proc.StandardError;

                proc.WaitForExit();

                // read the commit output.
                string output = standardOutput.ReadToEnd();
                // read the error output.
                string error = standardError.ReadToEnd();

                // Success needs exit code 0 and, once spaces are removed, the text
                // BootCommandCOMMIT in the output, so output like Boot Command COMMIT matches. A
                // failure is logged and shown, but the steps below still run.
                if (proc.ExitCode != 0 || !output.Replace(" ", "").Contains("BootCommandCOMMIT"))
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Warning C drive did not commit changes {output}{error}{Environment.NewLine}");
                    MessageBox.Show("Warning C drive did not commit changes" + Environment.NewLine + output + error, "Alert", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> C drive committed changes output from ewfmgr.exe is: {output} Error out put is:{error}{Environment.NewLine}");

                standardOutput.Dispose(); standardError.Dispose();
                // A file named C:\hibernate is removed when it is present.
                if (File.Exists(@"C:\hibernate"))
                {
                    File.Delete(@"C:\hibernate");
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Deleted Hibernate flag file.{Environment.NewLine}");
                }
                //This is for Factiory loader files if they exist write out a local run file and execute it.
                if (File.Exists(@"C:\Loader.exe"))
                {
                    // When C:\Loader.exe exists, a LaunchLoader.cmd that starts it is written and
                    // run in place of the restart.
                    var fileFullPath = $@"C:\LaunchLoader.cmd";
                    var batString = $@"start C:\Loader.exe";
                    _App.LocalFileWriteAllText(fileFullPath, batString);
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Wrote Out file {fileFullPath}.{Environment.NewLine}");
                    // Checks that the write helper actually produced the file before running it.
                    if (File.Exists(fileFullPath))
                    {
                        new Process { StartInfo = new ProcessStartInfo { FileName = fileFullPath } }.Start();
                        _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Started File {fileFullPath}.{Environment.NewLine}");
                    }
                    else { MessageBox.Show(@"You are missing "+ fileFullPath); }
                }
                else
                {
                    // /r /t 0 restarts at once; the log line after it is written while the
                    // shutdown proceeds.
                    new Process { StartInfo = new ProcessStartInfo { FileName = "shutdown", Arguments = "/r /t 0" } }.Start();
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Re started PC.{Environment.NewLine}");
                }
               
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends up here as a modal alert, and it is not
                // logged.
                MessageBox.Show($"Warning Issue with Saving changes.{Environment.NewLine}{ex}", "Alert", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void StartPmmApp()
        {
            // A missing executable is passed over silently; embedded runs get the /embedded
            // argument.
            var fullPath = Path.Combine(Parameters.GetInstallDirectory(), "PMM2.WPF.exe");
            if (File.Exists(fullPath))
            {
                new Process { StartInfo = new ProcessStartInfo { FileName = fullPath, Arguments = Parameters.Embedded ? "/embedded" : "" } }.Start();
            }
        }

        /// <summary>
        /// Writes the first manifest resource whose name ends with searchEndsWithString into
        /// folderPath under its full resource name and returns that path, or null when nothing
        /// matches. On an exception it logs, shows a message and returns whatever path had been
        /// built by then.
        /// </summary>
        private string MoveEmbeddedFile(string folderPath, string searchEndsWithString)
        {
            string newpath = null;
            PMM2CreateDirectory(folderPath);
            try
            {
                var asm = Assembly.GetExecutingAssembly();
                foreach (var item in asm.GetManifestResourceNames())
                {
                    if (item.EndsWith(searchEndsWithString))
                    {
                        newpath = Path.Combine(folderPath, item);
                        // The break sits inside the using block, so the stream is closed before
                        // the loop is left and only the first match is written.
                        using (Stream file = File.OpenWrite(newpath))
                        {
                            asm.GetManifestResourceStream(item).CopyTo(file);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Issue Getting {folderPath} or Writing {newpath}: {ex}{Environment.NewLine}");
                MessageBox.Show($" Issue Getting {folderPath} or Writing {newpath}: {ex}"); ;
            }
            return newpath;
        }

        private string MakeTempMSIFile(string folderPath)
        {
            // Used for the normal install path; the file lands in the data directory.
            return MoveEmbeddedFile(folderPath, ".msi");
        }

        private string MakeTempZipFolderAnPutFileInIt(string folderPath)
        {
            // Writes the embedded release zip into the given folder, which is the same folder it
            // is later extracted into.
            return MoveEmbeddedFile(folderPath, "Release.zip");
        }

        /// <summary>
        /// Rebuilds folderPath from the embedded FirmwareFiles.zip. The old folder and
        /// TempFirmwarePath under the data directory are removed, with failures only logged. The
        /// zip is written into the temp folder and extracted into a recreated folderPath, each .ldr
        /// file is copied to the top of folderPath, and the temp folder is deleted. Exceptions from
        /// extraction onward are not caught here and reach the handler in MainProcess.
        /// </summary>
        private void RemoveOldAnWriteOutFirmware(string folderPath)
        {
            // Build Folder
            if (Directory.Exists(folderPath))
            {
                try
                {
                    // Delete Folder
                    Directory.Delete(folderPath, true);
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Deleted firmware Folder. {Environment.NewLine}");
                }
                catch (Exception ex)
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Issue deleting Old Firmware. {ex}{Environment.NewLine}");

                }
            }
            //Make Temp Folder
            var tempDir= Path.Combine(Parameters.GetDataDirectory(), "TempFirmwarePath");
            if (Directory.Exists(tempDir))
            {
                try
                {
                    // Delete Folder
                    Directory.Delete(tempDir, true);
                }
                catch (Exception ex)
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Issue deleting Old Firmware. {ex}{Environment.NewLine}");

                }
            }
            //Overwrite Files Exe Directory
            var tempPath = MoveEmbeddedFile(tempDir, "FirmwareFiles.zip");

            // Pull out the Firmware
            var path = PMM2CreateDirectory(folderPath); // re-make folder

            // ExtractToDirectory throws if a target file already exists, which is why the folder
            // was deleted above.
            ZipFile.ExtractToDirectory(tempPath, path);
            // Move the .ldr files to the top of the firmware folder
            var files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                // The suffix check is case-sensitive, so only a lower-case .ldr extension matches.
                if (file.EndsWith(".ldr"))
                {
                    var fileInfo = new FileInfo(file);
                    if (fileInfo.Exists)
                    {
                        var fileToMakePath = Path.Combine(path, fileInfo.Name);
                        var fileContents = File.ReadAllBytes(fileInfo.FullName);
                        _App.LocalFileWriteAllBytes(fileToMakePath, fileContents);
                        // A file already at the top level maps to its own path and is rewritten in
                        // place rather than deleted; two files of the same name in different
                        // subfolders leave the one later in GetFiles order.
                        if(!fileToMakePath.Equals(fileInfo.FullName))
                        {
                            fileInfo.Delete();
                        }
                    }
                }
            }

            // Exceptions from this delete and from the extraction above reach the caller.
            Directory.Delete(tempDir, true);
            _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Wrote firmware Folder. {Environment.NewLine}");
        }

        /// <summary>
        /// Removes the Translations folders on C: and D: in both modes. For embedded runs it then
        /// removes an assembly folder and deletes each file under InstallDir_D, logging each
        /// result. For normal runs it only lists files left in InstallDir_C and deletes nothing.
        /// Exceptions outside the inner try blocks reach the handler in MainProcess.
        /// </summary>
        private void DeleteingOldFiles()
        {
            var translationsFolderPath2 = @"C:\ProgramData\Dalleno\PMM2\Translations";
            // Path.Combine with a single argument returns it unchanged.
            if (Directory.Exists(Path.Combine(translationsFolderPath2)))
            {
                Directory.Delete(translationsFolderPath2, true);
            }

            var translationsFolderPath3 = @"D:\ProgramData\Dalleno\PMM2\Translations";
            if (Directory.Exists(Path.Combine(translationsFolderPath3)))
            {
                Directory.Delete(translationsFolderPath3, true);
            }

            if (Parameters.Embedded)
            {
                var embassemblyFolderPath = @"D:\ProgramFiles\Dalleno\PMM2";
                if (Directory.Exists(Path.Combine(embassemblyFolderPath)))
                {
                    try
                    {
                        // Any failure to delete this folder is ignored without logging.
                        Directory.Delete(embassemblyFolderPath, true);
                    }
                    catch
                    {

                    }
                }
                // Give PMM2 a hint to where it is stored
                if (Directory.Exists(InstallerParameters.InstallDir_D))
                {
                    // Only files are deleted and the folder tree under InstallDir_D stays;
                    // attributes are reset first so read-only files can be removed.
                    var files = Directory.GetFiles(InstallerParameters.InstallDir_D, "*.*", SearchOption.AllDirectories);
                    if (files.Length != 0)
                    {
                        _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> List of Files In Directory:{Environment.NewLine}");
                        _App.LocalFileAppendAllLines(LogPath, files);
                        _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> End of List:{Environment.NewLine}");
                        foreach (var file in files)
                        {
                            try
                            {
                                File.SetAttributes(file, FileAttributes.Normal);
                                File.Delete(file);
                                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Deleted File: {file}{Environment.NewLine}");
                            }
                            catch (Exception ex)
                            {
                                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> File: {file}. Could not be deleted. {ex.Message}{Environment.NewLine}");
                                continue;
                            }
                        }
                    }
                    else
                    {
                        _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> {InstallerParameters.InstallDir_D} Was empty already.{Environment.NewLine}");
                    }
                }
                else
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=>  {InstallerParameters.InstallDir_D} Did not exist. {Environment.NewLine}");
                }
            }
            else // Not Embedded
            {
                if (Directory.Exists(InstallerParameters.InstallDir_C))
                {
                    // This means the msi did not delete all files
                    try
                    {
                        // Only top-level files are listed, without searching subfolders.
                        var files = Directory.GetFiles(InstallerParameters.InstallDir_C);
                        if (files.Length != 0)
                        {
                            _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> MSI did not remove PMM2 Install Directory. List of orphan files Below:{Environment.NewLine}");
                            _App.LocalFileAppendAllLines(LogPath, files);
                            _App.LocalFileAppendAllText(LogPath, "End of List:" + Environment.NewLine);
                        }
                        else
                        {
                            _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> The {InstallerParameters.InstallDir_C} was empty no orphan files. {Environment.NewLine}");
                        }
                    }
                    catch (Exception ex)
                    {
                        _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Issue getting list from {InstallerParameters.InstallDir_C}. {ex}{Environment.NewLine}");
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty path means no MSI was written, so there is nothing to delete; a failed
        /// delete is shown to the user rather than logged.
        /// </summary>
        private void DeleteTempMSI(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Issue Deleting Temp MSI file: {ex}");
            }
        }

        /// <summary>
        /// Queries WMI Win32_Product and takes the IdentifyingNumber of the first entry whose Name
        /// matches the string below exactly. It then runs msiexec /x with that code in passive mode
        /// and waits for it. The exit code is only logged. When no entry matches or the query
        /// throws, nothing is uninstalled. It is called from a pool thread, so it touches no UI.
        /// </summary>
        private void UninstallOlderOrNewerPMM2App()
        {
            string productCodeOfInstmalledMSI = null;
            try
            {
                var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Product");

                var collection = searcher.Get();
                foreach (ManagementObject manObj in collection)
                {
                    if (manObj != null && manObj["Name"] != null && manObj["Name"].ToString().Equals("PMM2"))
                    {
                        productCodeOfInstmalledMSI = manObj["IdentifyingNumber"].ToString();
                        _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Found Installed MSI {productCodeOfInstmalledMSI} {Environment.NewLine}");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Exception from trying to Get ProductCodeOfInstalledMSI with ManagementObjectSearcher:  {ex}{Environment.NewLine}");
            }

            if (!string.IsNullOrWhiteSpace(productCodeOfInstmalledMSI))
            {
                // As in CommitEmbeddedInstallation, Sysnative is chosen for a 32-bit process on
                // 64-bit Windows to reach the 64-bit msiexec.
                var msiexecFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess ? @"Sysnative\msiexec.exe" : @"System32\msiexec.exe"));
                var uninstallerArgs = $"/x {productCodeOfInstmalledMSI} /passive";
                ProcessStartInfo startInfo = new ProcessStartInfo(msiexecFullPath, uninstallerArgs);
                Process process = new Process
                {
                    StartInfo = startInfo
                };
                process.Start();
                process.WaitForExit();

                int exitCode = process.ExitCode;

                if (exitCode != 0)
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Warning! Exit code for msiexec.exe was {exitCode}. Please see MS website for MsiExec.exe and InstMsi.exe Error Messages (for Developers){Environment.NewLine}");
                }
                else
                {
                    _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Uninstall exited with Code 0 (The action completed successfully.){Environment.NewLine}");
                }
            }
        }

        /// <summary>
        /// Creates path along with any missing parents, grants Everyone read and execute on it and
        /// returns its full path. An existing directory is not an error. On any failure it logs and
        /// returns null.
        /// </summary>
        private string PMM2CreateDirectory(string path)
        {
            string returnString = null;
            try
            {
                returnString = Directory.CreateDirectory(path).FullName;
                GrantAccess(returnString);
            }
            catch (Exception ex)
            {
                _App.LocalFileAppendAllText(LogPath, $"{DateTime.Now}=> Issue creating or granting access to directory. {ex}{Environment.NewLine}");
            }
            return returnString;
        }

        /// <summary>
        /// Adds an Allow rule with ReadAndExecute for the Everyone SID to the existing ACL without
        /// replacing other rules. Container and object inheritance with NoPropagateInherit applies
        /// the rule to the folder's direct subfolders and files, but not to anything deeper.
        /// </summary>
        private void GrantAccess(string fullPath)
        {
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();

            SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null); // Everyone group

            dSecurity.AddAccessRule(new FileSystemAccessRule(
                sid,
                FileSystemRights.ReadAndExecute,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.NoPropagateInherit,
                AccessControlType.Allow));

            dInfo.SetAccessControl(dSecurity);

        }
    }
}
