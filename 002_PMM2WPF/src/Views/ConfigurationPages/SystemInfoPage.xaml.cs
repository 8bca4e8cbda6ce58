/*
 * Drives the system information page, bound to the shared SystemInfoVM. Its firmware prompt hands
 * the pending stream from PMM2Update straight to the view model's StartFirmwareUpdateProcess, and
 * its buttons open the software update and web transfer popups or restart the server. The language
 * update handler gathers .resx files from removable drives, the software update folder and the
 * user's download folder, asks for confirmation, and copies each one into the translations folder.
 * Each time the grid's visibility changes, a flag on CommonCollections decides whether the
 * language button is shown.
 */
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;
using PMM2.WPF.Views.Popups;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace PMM2.WPF.Views.ConfigurationPages
{
    /// <summary>
    /// Interaction logic for SystemInfoPage.xaml
    /// </summary>
    public partial class SystemInfoPage : UserControl
    {
        private readonly App _App = (App)System.Windows.Application.Current;

        public SystemInfoPage()
        {
            InitializeComponent();
            // The page binds to the view model shared through CommonCollections, so state set by
            // firmware events elsewhere shows up here.
            DataContext = _App.CommonCollections.SystemInfoVM;

            // Web server controls stay hidden unless ThisIsDallenoHardware is set.
            if (!_App.ThisIsDallenoHardware)
                WebServerInfoGrid.Visibility = Visibility.Collapsed;
        }

        public void UpdateFirmware()
        {
            // A non-null LdrFileStream means an update is pending; the update starts only after
            // the message dialog closes, using that same stream.
            if (_App.CommonCollections.PMM2Update.LdrFileStream != null)
            {
                DisplayMessageDlg updateDM = new DisplayMessageDlg(_App.MainWindow, $"Firmware is out of date. Click OK to start the firmware update.");
                updateDM.Closing += (sender2, e2) =>
                {
                    _App.CommonCollections.SystemInfoVM.StartFirmwareUpdateProcess(_App.CommonCollections.PMM2Update.LdrFileStream);
                };
                updateDM.ShowDialog();
            }
            else
            {
                DisplayMessageDlg dModal = new DisplayMessageDlg(_App.MainWindow, $"Firmware is up-to-date.");
                dModal.Closing += (sender2, e2) =>
                {
                    // The stream is read again when the dialog closes, so an update starts only if
                    // one became available while the message was shown.
                    if (_App.CommonCollections.PMM2Update.LdrFileStream != null)
                        _App.CommonCollections.SystemInfoVM.StartFirmwareUpdateProcess(_App.CommonCollections.PMM2Update.LdrFileStream);
                };
                dModal.ShowDialog();
            }
        }

        private void ButtonRestartServer_Clicked(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            _App.RestartServer();
        }

        /// <summary>
        /// Opens the software update window modally; this handler waits until the window closes.
        /// </summary>
        private void ButtonUpdateSystem_Clicked(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            SoftwareUpdateWindow popup = new SoftwareUpdateWindow();
            popup.ShowDialog();
        }

        private void LanguageUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            string languageFoundText = AppResources.SystemInfoPage_foundMessage;
            string languageNotFoundText = AppResources.SystemInfoPage_couldNotFind;

            List<string> foundLanguageFilesList = new List<string>();
            string fileSearchOperator = ".resx";

            // search USB
            foreach (DriveInfo usbDrive in DriveInfo.GetDrives())
            {
                // Only removable drives are searched, recursively from their root; a drive that
                // throws an IO or access error is skipped while the others are still searched.
                if (usbDrive.DriveType == DriveType.Removable)
                {
                    try
                    {
                        string[] filesArray = Directory.GetFiles(usbDrive.RootDirectory.FullName, "*.*", SearchOption.AllDirectories);
                        LookForLanguageFile(fileSearchOperator, filesArray, ref foundLanguageFilesList);
                    }
                    catch (IOException) { }
                    catch (UnauthorizedAccessException) { }
                }
            }

            // search the software update folder
            string softwareUpdatePath = System.IO.Path.Combine(ConstantsCollection.PmmStorageFileFolder, ConstantsCollection.SoftwareUpdateFileFolder);
            string[] softUpdateFiles = Directory.GetFiles(softwareUpdatePath, "*.*", SearchOption.AllDirectories);
            LookForLanguageFile(fileSearchOperator, softUpdateFiles, ref foundLanguageFilesList);

            // search the default windows IE default download directory
            try
            {
                string defaultDownloadDir = string.Empty;
                // The download folder comes from a per-user registry value when present, otherwise
                // from the profile's downloads folder; any error in this step leaves the list as
                // it is.
                Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main");
                if (myKey != null)
                {
                    defaultDownloadDir = (string)myKey.GetValue("Default Download Directory");
                }

                if (string.IsNullOrEmpty(defaultDownloadDir))
                {
                    defaultDownloadDir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\downloads";
                }

                string[] ieDirFiles = Directory.GetFiles(defaultDownloadDir, "*.*", SearchOption.AllDirectories);
                LookForLanguageFile(fileSearchOperator, ieDirFiles, ref foundLanguageFilesList);
            }
            catch { }

            // Stays false when no files were found, so only the not-found message is shown and
            // nothing is copied.
            bool updateLanguages = false;
            if (foundLanguageFilesList.Count > 0)
            {
                // update languages
                string foundFilesText = string.Join(Environment.NewLine, foundLanguageFilesList);
                // The found paths, one per line, come before the localized question.
                string dlgText = foundFilesText + Environment.NewLine + languageFoundText;
                YesNoDlg langYesNoDlg = new YesNoDlg(_App.MainWindow, dlgText, AppResources.SystemInfoPage_Yes, AppResources.SystemInfoPage_No, false);
                langYesNoDlg.ShowDialog();
                updateLanguages = langYesNoDlg.IsYes;
            }
            else
            {
                // notify doesnt have required files
                DisplayMessageDlg dlgNoLanguageFile = new DisplayMessageDlg(_App.MainWindow, languageNotFoundText);
                dlgNoLanguageFile.ShowDialog();
            }

            if (updateLanguages)
            {
                foreach (string fileNameLoc in foundLanguageFilesList)
                {
                    FileInfo fileInfo = new FileInfo(fileNameLoc);
                    // Skips a file that disappeared between the search and the copy.
                    if (!fileInfo.Exists)
                        continue;

                    byte[] fileBytes = File.ReadAllBytes(fileInfo.FullName);
                    // The target is keyed by file name only, so same-named files found in
                    // different places map to one path in the translations folder.
                    string langLocalFilePath = System.IO.Path.Combine(ConstantsCollection.TranslationsFileFolder, fileInfo.Name);
                    _App.Storage.LocalFileWriteAllBytes(langLocalFilePath, fileBytes);
                }

                // Shown once, after all copies, with the localized restart message.
                DisplayMessageDlg restartDlg = new DisplayMessageDlg(_App.MainWindow, AppResources.SystemInfoPage_YouNeedToRestart);
                restartDlg.ShowDialog();
            }
        }

        private void LookForLanguageFile(string searchOP, string[] filesArray, ref List<string> filesList)
        {
            foreach (string sf in filesArray)
            {
                // Suffix match that ignores case: with ".resx", both "Strings.de.resx" and
                // "STRINGS.RESX" are added.
                if (sf.EndsWith(searchOP, StringComparison.OrdinalIgnoreCase))
                {
                    filesList.Add(sf);
                }
            }
        }

        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Re-evaluated each time the grid's visibility changes, so the flag is read whenever
            // the page is shown, not only at construction.
            if (_App.CommonCollections.IsJohn)
                LanguageUpdateButton.Visibility = Visibility.Visible;
            else
                LanguageUpdateButton.Visibility = Visibility.Collapsed;
        }

        private void WebTrInfoButton_Click(object sender, RoutedEventArgs e)
        {
            WebTransferInfo webInfoPopup = new WebTransferInfo(Application.Current.MainWindow, 90d, 30d);
            webInfoPopup.ShowDialog();
        }
    }
}
