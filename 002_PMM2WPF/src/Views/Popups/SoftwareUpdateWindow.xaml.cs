/*
 * Window that finds an installer, shows how its version compares with the running program, and
 * launches it on request. The constructor searches right away: removable drives first, then the
 * program's software update folder, then the user's Downloads folder, stopping at the first
 * executable that CheckThisFileOut accepts. The browse button runs the same check on a chosen
 * file. ProposedFile and VersionInfo hold the result, SetupDisplayWithResults turns them into the
 * message and the Continue state, and LaunchUpdate checks the signature again before starting the
 * installer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using Microsoft.Win32;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for SoftwareUpdateWindow.xaml
    /// </summary>
    public partial class SoftwareUpdateWindow : Window
    {
        private readonly App _App;
        /// <summary>
        /// Installer accepted by the last check, or null. It alone enables Continue, and it is the
        /// file LaunchUpdate runs.
        /// </summary>
        private FileInfo ProposedFile;
        /// <summary>
        /// Last folder searched, used as the browse dialog's starting folder. Each ready removable
        /// drive visited overwrites it, so it ends on the drive or folder where the search stopped.
        /// </summary>
        private string InitialDirectory;
        /// <summary>
        /// Version data of the last executable read, even one that was then rejected. The display
        /// only uses it while ProposedFile is set.
        /// </summary>
        private FileVersionInfo VersionInfo;

        public SoftwareUpdateWindow()
        {
            InitializeComponent();

            _App = Application.Current as App;
            Owner = _App.MainWindow;

            // Runs synchronously, so every location is searched before the window is shown.
            LookForFile();

            // With the App's hardware flag set, the browse button is hidden, and only the
            // automatic search can supply a file.
            if(_App.ThisIsDallenoHardware)
            {
                ButtonBrowes.Visibility = Visibility.Hidden;
            }
        }

        private void SetupDisplayWithResults()
        {
            ButtonContinue.IsEnabled = ProposedFile != null;

            string noteVersion = "";

            var myInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string myVersion = myInfo.FileVersion;

            if (VersionInfo != null && ProposedFile != null)
            {
                if (VersionInfo.FileVersion.Equals(myVersion))
                {
                    noteVersion = AppResources.SoftwareUpdateWindow_NoteSAMEVersion;
                }
                else
                {
                    var proposedNumeric = new Version(VersionInfo.FileMajorPart, VersionInfo.FileMinorPart, VersionInfo.FileBuildPart, VersionInfo.FilePrivatePart);
                    var myNumeric = new Version(myInfo.FileMajorPart, myInfo.FileMinorPart, myInfo.FileBuildPart, myInfo.FilePrivatePart);
                    noteVersion = myNumeric.CompareTo(proposedNumeric) > 0 ? AppResources.SoftwareUpdateWindow_NoteDowngrade : AppResources.SoftwareUpdateWindow_NoteUpgrade;
                }
            }

            // With no accepted file, the text reports that none was found and the version note
            // stays empty.
            string foundVersion = ProposedFile != null ?  AppResources.SoftwareUpdateWindow_FoundSoftware  +  " "  +  VersionInfo.FileVersion : AppResources.SoftwareUpdateWindow_CouldNotFindSoftware;

            TextBlockYesNoQuestion.Text = AppResources.SoftwareUpdateWindow_CurrentSoftware + " " + myVersion + Environment.NewLine + foundVersion + Environment.NewLine + noteVersion;
        }

        private void LookForFile()
        {
            var anyFileFound = false;

            //Look for the file in roots of external drives
            try
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    // Only ready removable drives are scanned, through the storage helper's file
                    // list for the drive root.
                    if (drive.DriveType == DriveType.Removable && drive.IsReady)
                    {
                        InitialDirectory = drive.RootDirectory.FullName;
                        var externalStorageFiles = _App.Storage.GetExternalStorageFiles(drive.RootDirectory.FullName);
                        for (var i = 0; i < externalStorageFiles.Count; i++)
                        {
                            // The first accepted file wins, and the flag also breaks the outer
                            // drive loop.
                            if (CheckThisFileOut(externalStorageFiles[i]))
                            {
                                anyFileFound = true;
                                break;
                            }
                        }

                        if (anyFileFound)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                LogHelper.LogError("Exception getting files from thumbdrive.", error);
            }

            //Look for the file in the Software Folder
            try
            {
                // Later locations run only if nothing was accepted yet. Each block has its own
                // catch, so a failure in one location still lets the next run.
                if (!anyFileFound)
                {
                    var pathToExternalFileStorage = Path.Combine(
                        PMM2.WPF.Collections.ConstantsCollection.PmmStorageFileFolder,
                        PMM2.WPF.Collections.ConstantsCollection.SoftwareUpdateFileFolder);
                    if (!string.IsNullOrEmpty(pathToExternalFileStorage))
                    {
                        if (Directory.Exists(pathToExternalFileStorage))
                        {
                            InitialDirectory = pathToExternalFileStorage;
                            var externalStorageFiles = _App.Storage.GetExternalStorageFiles(pathToExternalFileStorage);
                            for (var i = 0; i < externalStorageFiles.Count; i++)
                            {
                                if (CheckThisFileOut(externalStorageFiles[i]))
                                {
                                    anyFileFound = true;
                                    break;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception error)
            {
                LogHelper.LogError("Exception getting files from webserver folder.", error);
            }


            //Look for the File in the DownLoads Folder
            try
            {
                // Last fallback: a null or empty path from GetDownloadsFoldar skips it. The flag
                // is not set here because no search follows.
                if (!anyFileFound)
                {
                    var pathToDownloadFiles = GetDownloadsFoldar();
                    if (!string.IsNullOrEmpty(pathToDownloadFiles))
                    {
                        if (Directory.Exists(pathToDownloadFiles))
                        {
                            InitialDirectory = pathToDownloadFiles;
                            var externalStorageFiles = _App.Storage.GetExternalStorageFiles(pathToDownloadFiles);
                            for (var i = 0; i < externalStorageFiles.Count; i++)
                            {
                                if (CheckThisFileOut(externalStorageFiles[i]))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                LogHelper.LogError("Exception getting files from Downloades Folder.", error);
            }

            // Called even when every search failed, so the window always shows the current version
            // and the not-found text.
            SetupDisplayWithResults();
        }

        private bool CheckThisFileOut(FileInfo posibleFile)
        {
            var returnFile = false;

            // Cleared first, so a rejected candidate also drops an earlier accepted file. This
            // matters for a browsed file, since the search loops stop at the first success.
            ProposedFile = null;
            if (posibleFile == null || posibleFile.Extension == null)
            {
                return false;
            }

            // The extension is compared after ToUpper, so .exe and .EXE both qualify.
            if (posibleFile.Exists && posibleFile.Extension.ToUpper().Equals(".EXE"))
            {
                try
                {
                    VersionInfo = FileVersionInfo.GetVersionInfo(posibleFile.FullName);
                    // A candidate needs the expected company and product names in its version
                    // resource, and it must pass both signature checks. Any exception while
                    // reading it, such as a missing name, just leaves it rejected.
                    if (VersionInfo.CompanyName.Equals("RaldaVo") && VersionInfo.ProductName.Equals("WPFPMM2Loader")
                        && IsInstallerSignatureAccepted(posibleFile.FullName))
                    {
                        ProposedFile = posibleFile;
                        returnFile = true;
                    }
                }
                catch
                {

                }
            }

            return returnFile;
        }

        [DllImport("wintrust.dll", CharSet = CharSet.Unicode)]
        private static extern int WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, IntPtr pWVTData);

        /// <summary>
        /// Both checks are required: the Authenticode signature must verify, and the signer's
        /// subject must match the running program's own signer.
        /// </summary>
        private static bool IsInstallerSignatureAccepted(string path)
        {
            return HasValidAuthenticodeSignature(path) && IsSignedBySamePublisher(path);
        }

        private static bool HasValidAuthenticodeSignature(string path)
        {
            // Struct sizes depend on pointer width. WINTRUST_FILE_INFO is four pointer-sized slots
            // (16 or 32 bytes), and WINTRUST_DATA takes 52 bytes in a 32-bit process or 88 in a
            // 64-bit one. All three unmanaged blocks are freed in the finally, whatever
            // WinVerifyTrust returns.
            var p = IntPtr.Size;
            var fileInfoSize = 4 * p;
            var dataSize = p == 8 ? 88 : 52;
            var filePath = Marshal.StringToHGlobalUni(path);
            var fileInfo = Marshal.AllocHGlobal(fileInfoSize);
            var data = Marshal.AllocHGlobal(dataSize);
            try
            {
                // WINTRUST_FILE_INFO
                Marshal.Copy(new byte[fileInfoSize], 0, fileInfo, fileInfoSize);
                // The first field is the struct size. The path pointer goes in the second slot,
                // after the size padded to pointer width.
                Marshal.WriteInt32(fileInfo, 0, fileInfoSize);
                Marshal.WriteIntPtr(fileInfo, p, filePath);

                // WINTRUST_DATA: no UI, no revocation check, file choice
                Marshal.Copy(new byte[dataSize], 0, data, dataSize);
                Marshal.WriteInt32(data, 0, dataSize);
                // Offsets follow the WINTRUST_DATA layout. The UI choice sits after the size and
                // two pointers (12 or 24). The union choice is 8 bytes further on, past the
                // revocation field left at zero. The file info pointer goes at 24 or 40.
                Marshal.WriteInt32(data, 3 * p, 2);
                Marshal.WriteInt32(data, 3 * p + 8, 1);
                Marshal.WriteIntPtr(data, p == 8 ? 40 : 24, fileInfo);

                // WINTRUST_ACTION_GENERIC_VERIFY_V2
                var action = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
                // The -1 window handle requests no interactive UI, and only a return of 0 counts
                // as a verified signature.
                return WinVerifyTrust(new IntPtr(-1), ref action, data) == 0;
            }
            finally
            {
                Marshal.FreeHGlobal(data);
                Marshal.FreeHGlobal(fileInfo);
                Marshal.FreeHGlobal(filePath);
            }
        }

        private static bool IsSignedBySamePublisher(string path)
        {
            X509Certificate ownCertificate;
            try
            {
                ownCertificate = X509Certificate.CreateFromSignedFile(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            catch (CryptographicException)
            {
                // If the running program cannot be read as signed, the publisher comparison
                // passes, and the Authenticode check alone decides.
                return true;
            }

            try
            {
                // Subjects must match exactly as strings. A candidate without a readable signer is
                // rejected.
                return X509Certificate.CreateFromSignedFile(path).Subject.Equals(ownCertificate.Subject);
            }
            catch (CryptographicException)
            {
                return false;
            }
        }




        private string GetDownloadsFoldar()
        {
            string RegPath = string.Empty;

            try
            {
                // The registry value is used when present and non-empty; otherwise the path is
                // built from the user profile.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main");

                if (key != null)
                {
                    RegPath = (string)key.GetValue("Default Download Directory");
                }

                if(string.IsNullOrEmpty(RegPath))
                {
                    RegPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\" + "downloads";
                }
            }
            catch
            {
                // Any failure, including a non-string registry value, yields null, which the
                // caller treats as no Downloads folder.
                RegPath = null;
            }
            return RegPath;
        }

        private void LaunchUpdate()
        {
            // The signature is checked again here, so a file changed after it was accepted is not
            // started.
            if(ProposedFile != null && IsInstallerSignatureAccepted(ProposedFile.FullName))
            {
                // The installer always gets /RunPassiveMSI, and /Embedded is added when the App's
                // hardware flag is set.
                var arguments = $"/RunPassiveMSI";
                if (_App.ThisIsDallenoHardware)
                {
                    arguments += " /Embedded";
                }

                // Starts the installer and returns at once; nothing here waits for it, and the
                // window stays open.
                new Process
                {
                    StartInfo =
                         {
                             FileName = ProposedFile.FullName,
                             Arguments = arguments
                         }
                }.Start();
            }
        }

        private void OpenFileDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".exe";
            dlg.Filter = "Executable Files|*.exe";
            dlg.InitialDirectory = InitialDirectory;

            if (dlg.ShowDialog().Value)
            {
                FileInfo possibleUpdateFile = new FileInfo(dlg.FileName) ;
                if (possibleUpdateFile != null)
                {
                    // A rejected file shows the not-found message. Because CheckThisFileOut
                    // cleared ProposedFile, the display refresh also disables Continue.
                    if(!CheckThisFileOut(possibleUpdateFile))
                    {
                        MessageBox.Show(AppResources.SoftwareUpdateWindow_CouldNotFindSoftware);
                    }
                    SetupDisplayWithResults();
                }
            }
        }

        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonBrowes_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog();
        }

        private void ButtonContinue_Click(object sender, RoutedEventArgs e)
        {
            // Disabled before launching, so a second click cannot start the installer again.
            ButtonContinue.IsEnabled = false;
            LaunchUpdate();
        }
    }
}
