/*
 * Shows a popup that zips the application's local log folder into a time-stamped archive on a
 * removable drive or a folder the user picks. On construction it takes the first ready removable
 * drive as the target and shows a prompt. Browse can replace that target, and Continue zips on a
 * worker thread, then marshals back to the UI thread to close the window or show the error.
 * InitialDirectory is the state that detection, browsing and copying share.
 * SetupDisplayWithResults refreshes the prompt and the Continue button after each change.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for CopyLogsWindow.xaml
    /// </summary>
    public partial class CopyLogsWindow : Window
    {
        private App _App;
        private string InitialDirectory;

        public CopyLogsWindow()
        {
            InitializeComponent();
           
            _App = System.Windows.Application.Current as App;
            // Owning the popup by the main window keeps it above that window. This assumes
            // Application.Current is an App, since _App is dereferenced here.
            this.Owner = _App.MainWindow;

            GetLogFiles();

            LookForThumbDrive();

            // When ThisIsDallenoHardware is true the browse button is hidden, so only an
            // auto-detected removable drive can be the target. Hidden keeps its layout space.
            if (_App.ThisIsDallenoHardware)
            {
                ButtonBrowes.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Sets up the calling control and 
        /// if a drive is found it will set it as the default drive
        /// </summary>
        private void SetupDisplayWithResults(string message = null)
        {
            // With no message, the prompt and Continue depend on whether a target is known. With a
            // message, the text is replaced and Continue keeps its current enabled state.
            if (string.IsNullOrEmpty(message))
            {
                ButtonContinue.IsEnabled = InitialDirectory != null;

                TextBlockYesNoQuestion.Text = InitialDirectory != null
                    ? AppResources.CopyLogs_Found + " " + InitialDirectory + Environment.NewLine + AppResources.CopyLogs_QuestionCopyAllLogsHere
                    : AppResources.CopyLogs_CouldNotFIndUSB + Environment.NewLine;
            }
            else
            {
                TextBlockYesNoQuestion.Text = message;
            }
        }

        private void GetLogFiles()
        {
        }

        /// <summary>
        /// Check to see if a flashdrive is present. 
        /// </summary>
        private void LookForThumbDrive()
        {
            var allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                // Drives that are not ready, such as an empty card reader, are skipped. The first
                // match in GetDrives order wins. If nothing matches, InitialDirectory keeps its
                // previous value, which is null on first open, and Continue stays disabled.
                if (d.DriveType == DriveType.Removable && d.IsReady)
                {
                    InitialDirectory = d.RootDirectory.FullName;
                    break;
                }
            }

            SetupDisplayWithResults();
        }

        /// <summary>
        /// Opens the file dialog that allows the user to pick a directory 
        /// </summary>
        private void OpenFileDialog()
        {
            using (var dlg = new FolderBrowserDialog())
            {
                var result = dlg.ShowDialog();
                // Only OK changes the target. Cancel keeps the detected or previously chosen
                // directory, but the prompt is still refreshed below.
                switch (result)
                {
                    case System.Windows.Forms.DialogResult.OK:
                        InitialDirectory = dlg.SelectedPath;
                        break;
                }
            }
            SetupDisplayWithResults();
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
            if (!string.IsNullOrEmpty(InitialDirectory) && Directory.Exists(InitialDirectory))
            {
                try
                {
                    if (Directory.Exists(InitialDirectory))
                    {
                        SetupDisplayWithResults(AppResources.CopyLogs_BusyWriting + Environment.NewLine);
                        // Zipping runs on the thread pool so the window stays responsive. Its
                        // exceptions are handled by the inner catch, and the outer catch only sees
                        // failures raised before the task starts.
                        Task.Run(() =>
                        {
                            try
                            {
                                // The archive name is stamped to the minute. A second copy in the
                                // same minute targets an existing file, which makes
                                // CreateFromDirectory throw, and that ends in the error message.
                                var logFileDateStampDirectory =
                                    $"{InitialDirectory}\\LogsFolder_{DateTime.Now:yyyy-MM-dd_HH-mm}.zip";

                                //zip the log folder
                                ZipFile.CreateFromDirectory(
                                    ConstantsCollection.PmmStorageFileFolder + @"\" + ConstantsCollection.LocalLogDir,
                                    logFileDateStampDirectory);
                                // UI elements can only be touched from the dispatcher thread, so
                                // closing and the error text are posted back with BeginInvoke.
                                Dispatcher.BeginInvoke(new Action(() => { CloseThisWindow(); }));
                            }
                            catch (Exception ex)
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    SetupDisplayWithResults("Issue writing to device." + Environment.NewLine +
                                                            ex.Message);
                                }));
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError("CopyLogsWindow: Issues writing logs.", ex);
                }
            }
        }

        private void CloseThisWindow()
        {
            Close();
        }
    }
}
