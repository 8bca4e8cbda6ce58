/*
 * Implements a file browser window with two lists: one shows files from a device storage folder
 * chosen by six tab buttons, and the other shows files from the external drive path reported by
 * the USB manager or from a folder the user picks. Selected files can be copied in either
 * direction or deleted after a yes/no confirmation. A device file can be previewed full screen as
 * a PNG image, as a PDF, or as a CSV table read 25 lines at a time with paging buttons. The
 * selected paths, the open PDF stream, the preview state and the CSV start row are fields shared
 * by the handlers. File copies and CSV reads run on the thread pool and return to the UI thread
 * through the Dispatcher before they touch any control.
 */
using PMM2.WPF.Collections;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.LocalizationResources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace PMM2.WPF.Views.Popups {
    public partial class CustomFileExplorer : Window {
        /// <summary>
        /// Every handler reaches storage, the USB manager and the hardware flag through this
        /// instance, so the code assumes the running application is an App.
        /// </summary>
        private App _App = Application.Current as App;

        /// <summary>
        /// Non-modal dialog shown while a copy runs. It is closed by SetSourceOfList or
        /// SetSourceOfExternalList, which the copy completion callbacks call to refresh their list.
        /// </summary>
        private DisplayMessageDlg displayMessageDlg;
        /// <summary>
        /// Hiden is the first value, so CurrentState starts in this state before any button is
        /// pressed.
        /// </summary>
        private enum PrieviewState : byte { Hiden, Medium, FullScreen };

        /// <summary>
        /// Device file picked in LocalListView. The preview and CSV paging handlers read it.
        /// </summary>
        private FileInfo LocalFile;
        /// <summary>
        /// Stream owned by this window while a PDF is displayed. It is closed before another PDF
        /// opens, on every new selection, before a delete and when the window closes.
        /// </summary>
        private FileStream PdfFile;
        /// <summary>
        /// ShowRowChangingButtons reads this field, not its own arguments, to decide the layout, so
        /// handlers set it before they change the preview.
        /// </summary>
        private PrieviewState CurrentState;
        /// <summary>
        /// Index of the first data line in the CSV page. The header line, and the "sep=" line that
        /// may follow it, are always shown as well.
        /// </summary>
        private int RowToStartWith;
        /// <summary>
        /// Page size in lines. One slot goes to the header, so paging steps by RowsToShow - 1 = 24.
        /// </summary>
        private const int RowsToShow = 25;
        /// <summary>
        /// An empty string means nothing is selected. File.Exists("") is false, so the delete, copy
        /// and expand checks do nothing in that case.
        /// </summary>
        private string DeviceSelectedFileFullPath = "";
        private string ExternalSelectedFolderPath = "";
        private string ExternalSelectedFilePath = "";

        public CustomFileExplorer() {
            InitializeComponent();
            // Puts each word of the localized label on its own line by replacing spaces with line
            // breaks.
            SoftwareUpdatesTextBox.Text = AppResources.CustomFileExplorer_SoftwareUpdates.Replace(" ", System.Environment.NewLine);
            // On the hardware this flag marks, the window fills the screen without a frame. On
            // other machines the web transfer info button is hidden.
            if (_App.ThisIsDallenoHardware) {
                this.WindowStyle = WindowStyle.None;
                this.WindowState = WindowState.Maximized;
            } else {
                WebTrInfoButton.Visibility = Visibility.Hidden;
            }
            // Selects the form results tab as the opening view. The handler ignores its sender and
            // args, so nulls are passed.
            FormResultsButton_Click(null, null);
            // CurrentState still holds its default Hiden here, so the preview row starts with zero
            // height.
            SetPreviewState(CurrentState);
            if (_App.ThisIsDallenoHardware) {
                SearchForFoldersButton.Visibility = Visibility.Hidden;
            }


            
            // Shows the drive that is present at startup. The subscription on the next line keeps
            // the list current, and Window_Closed removes it.
            UpdateExternalDrive(_App.UsbManager.ThumbDrivePath);
            _App.UsbManager.DeviceChanged += UpdateExDriveFromWorkerThread;
        }

        //--------------------------------------------------------- Preview
        
        private void SetPdfViewer(string fullPath) {
            try {
                // The stream stays open while the viewer shows it and is closed in
                // CleanUpResources or when another PDF is opened.
                if (PdfFile != null)
                    PdfFile.Close();
                // Any failure here is reported in a message box, and the viewer keeps whatever it
                // showed before.
                PdfFile = new FileStream(fullPath, FileMode.OpenOrCreate);
                pdfViewer.ItemSource = PdfFile;
                ((UIElement)this.pdfViewer).Visibility = Visibility.Visible;
            } catch (Exception ex) {
                MessageBox.Show($"Issue opening PDF{Environment.NewLine}{ex}");
            }
        }
        /// <summary>
        /// Reads one page of a CSV file on the thread pool and then builds the grid on the UI
        /// thread. The method is async void, so callers continue as soon as it reaches its await.
        /// </summary>
        private async void GetLimitedAmountOfFile(string fullPath) {
            // Stays null if the read throws. SetUIofCsvGrid then leaves the current preview
            // unchanged.
            string[] LimitedData = null;
            string ExMessage = null;

            Task getArray = Task.Run(() => {

                try {
                    bool firstRowSeparator = false;
                    string text = null;
                    using (StreamReader reader = new StreamReader(fullPath)) {
                        int upperBound = RowsToShow;
                        for (int row = 0; row < upperBound; row++) {
                            if (reader.EndOfStream) {
                                this.Dispatcher.BeginInvoke(new Action(() => {
                                    ShowRowChangingButtons(RowToStartWith > 0, false);
                                }));
                                break;
                            }
                            var temp = reader.ReadLine() + '\n';
                            if (row >= RowToStartWith || row == 0 || firstRowSeparator) {
                                text += temp;
                                firstRowSeparator = false;
                                if (row == 0 && temp.Contains("sep=")) {
                                    firstRowSeparator = true;
                                }

                            } 
                            else {
                                upperBound++;
                            }
                        }
                        LimitedData = text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                } catch (Exception ex) {
                    // Coalesced to a non-null value so the check after the await always reports
                    // the failure.
                    ExMessage = ex.Message ?? "";
                }

            });
            ShowRowChangingButtons(RowToStartWith > 0, true);
            await getArray;
            if (ExMessage != null)
                MessageBox.Show("Issue reading file: " + fullPath + Environment.NewLine + ExMessage);
            SetUIofCsvGrid(LimitedData);
        }
        /// <summary>
        /// Returns the header line, plus the line after it when the header is a "sep=" line,
        /// followed by the tail of LocalFile. The 9000 threshold is compared with the file length
        /// in bytes.
        /// </summary>
        private string[] GetLastOfFile(string path, int fileToLargeToReadAllOf = 9000) {
            List<string> bufferList = new List<string>();
            // A small file is read whole. The tail starts at max(length - 24, 1). For 100 lines
            // that gives indices 76 to 99 after the header.
            if (LocalFile.Length < fileToLargeToReadAllOf) {
                var lines = File.ReadAllLines(LocalFile.FullName);
                bufferList.Add(lines[0]);
                if (bufferList != null && bufferList.Count > 0 && bufferList[0].Contains("sep=")) {
                    bufferList.Add(lines[1]);
                }
                int last24rows = lines.Length - 24;
                if (last24rows < 1)
                    last24rows = 1;
                
                for (int i = last24rows; i < lines.Length; i++) {
                    bufferList.Add(lines[i]);
                }
            } else {
                // Index in bufferList where the tail begins: 1 after a single header line, or 2
                // when a "sep=" line adds a second one.
                int addInSepFirstRow = 1; // All other Rows Start to generate after this Row
                using (StreamReader reader = new StreamReader(LocalFile.FullName)) {
                    bufferList.Add(reader.ReadLine());
                    if (bufferList != null && bufferList.Count > 0 && bufferList[0].Contains("sep=")) {
                        bufferList.Add(reader.ReadLine());
                        addInSepFirstRow = 2;
                    }

                    // Jumps to roughly the last 9000 bytes so a large file is not read in full.
                    // The ReadLine that follows drops the line the jump probably lands in the
                    // middle of.
                    long roughGoBackPoint = LocalFile.Length - fileToLargeToReadAllOf;
                    reader.BaseStream.Position = roughGoBackPoint < 0 ? 0 : roughGoBackPoint;
                    reader.ReadLine();
                    while (!reader.EndOfStream) {
                        bufferList.Add(reader.ReadLine());
                    }
                    
                    // Trims the oldest tail lines, just after the header, so the result has
                    // exactly RowsToShow entries. For example, 1 header line plus 200 tail lines
                    // is 201 entries, so 176 are removed from index 1, which keeps the last 24
                    // lines.
                    if (bufferList.Count > RowsToShow) {
                        int extraRows = bufferList.Count - RowsToShow;
                        bufferList.RemoveRange(addInSepFirstRow, extraRows);
                    }
                }
            }
            return bufferList.ToArray();
        }
        /// <summary>
        /// Builds a fresh Grid with one 26-pixel row per line and one auto-width column per field
        /// position. It replaces the scroll viewer content, and a null page leaves the content
        /// unchanged.
        /// </summary>
        private void SetUIofCsvGrid(string[] limitedData) {
            if (limitedData != null) {
                Grid csvGrid = new Grid { ShowGridLines = true };
                int maxWidth = -1;
                char seperator = ',';
                bool containsSeperator = false;
                for (int i = 0; i < limitedData.Length; i++) {
                    // A first line such as "sep=;" sets the delimiter to its last character and
                    // produces no grid row. Without it, fields are split on commas.
                    if (i == 0 && limitedData[i].Contains("sep=")) {
                        var sep = limitedData[i];
                        seperator = sep[sep.Length - 1];
                        containsSeperator = true;
                        continue;
                    }

                    // The grid row index comes from RowDefinitions.Count - 1 rather than i,
                    // because a skipped "sep=" line would otherwise shift every row down by one.
                    csvGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26, GridUnitType.Pixel) });
                    var splittIt = limitedData[i].Split(seperator);
                    for (int j = 0; j < splittIt.Length; j++) {
                        // j grows by one at a time and maxWidth starts at -1, so each new field
                        // position adds exactly one column. The grid ends up as wide as the widest
                        // line.
                        if (j > maxWidth) {
                            maxWidth++;
                            csvGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        }
                        var t = splittIt[j];
                        // Empty fields get no label, so their cell stays blank.
                        if (!string.IsNullOrEmpty(t)) {
                            Label lab = new Label() { Content = t };
                            if (i < 2 && (i == 0 || containsSeperator)) {
                                lab.FontWeight = FontWeights.Bold;
                            }
                            Grid.SetRow(lab, csvGrid.RowDefinitions.Count - 1);
                            Grid.SetColumn(lab, j);
                            csvGrid.Children.Add(lab);
                        }
                    }
                }
                PreviewCsvScrollViewer.Content = csvGrid;
            }
        }
        /// <summary>
        /// Empties all three preview surfaces and closes the PDF stream. Selection changes and
        /// deletes call this first, so the viewer does not keep the file open.
        /// </summary>
        private void CleanUpResources() {
            PreviewCsvScrollViewer.Content = null;
            PreviewImage.Source = null;
            pdfViewer.ItemSource = null;
            ((UIElement)pdfViewer).Visibility = Visibility.Collapsed;
            if (PdfFile != null)
                PdfFile.Close();
        }
        
        /// <summary>
        /// With OnLoad the image is fully read during EndInit, so the file is not held open
        /// afterwards. IgnoreImageCache makes a changed file at the same path load fresh instead of
        /// coming from WPF's image cache.
        /// </summary>
        private void SetSourceOfImage(string FullPath) {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(FullPath);
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            bitmapImage.EndInit();
            PreviewImage.Source = bitmapImage;
        }
        
        //-----------------------------------------------Source Of Listview
        private List<FileInfo> LocalFileList;
        private string CurrentTab = "";
        /// <summary>
        /// Loads the device list for the tab folder and records that folder in CurrentTab, which
        /// the delete refresh and the copy from the external drive reuse.
        /// </summary>
        private void SetSourceOfList(string fullPath) {
            // Closes the copy progress dialog when this is the refresh that runs after a copy
            // finishes.
            if (displayMessageDlg != null)
                displayMessageDlg.Close();
            // Detaches the list before LocalFileList is replaced, so the view never binds to the
            // new list while it is still being built.
            LocalListView.ItemsSource = null;
            LocalFileList = _App.Storage.GetExternalStorageFiles(fullPath);
            // The logs tab shows driver logs as well, appended after the application logs.
            if (fullPath.Equals(Collections.ConstantsCollection.AppLogFileFolder)) {
                LocalFileList.AddRange(_App.Storage.GetExternalStorageFiles(Collections.ConstantsCollection.DriverLogFileFolder));
            }
            LocalListView.ItemsSource = LocalFileList;
            CurrentTab = fullPath;
        }
        
        private List<FileInfo> ExternalFileList;
        /// <summary>
        /// Refreshes the external list only when the folder exists. For a missing or empty path,
        /// the list keeps what it showed before.
        /// </summary>
        private void SetSourceOfExternalList(string fullPath) {
            if (displayMessageDlg != null)
                displayMessageDlg.Close();
            if (Directory.Exists(fullPath)) {
                ExternalListView.ItemsSource = null;
                ExternalFileList = _App.Storage.GetExternalStorageFiles(fullPath);
                ExternalListView.ItemsSource = ExternalFileList;
            }
        }


        /// <summary>
        /// Greys all six tab buttons. Each tab handler calls this and then whitens its own button,
        /// so only one tab ever looks selected.
        /// </summary>
        private void ResetTabes() {
            this.FormResultsButton.Background = Brushes.Gray;
            this.FormsButton.Background = Brushes.Gray;
            this.SnapshotsButton.Background = Brushes.Gray;
            this.RecordingsButton.Background = Brushes.Gray;
            this.LogsButton.Background = Brushes.Gray;
            this.SoftwareUpdatesButton.Background = Brushes.Gray;
        }

        //----------------------------------------
        private void SetPreviewState(PrieviewState prieviewState) {
            switch (prieviewState) {
                case PrieviewState.Hiden:
                    RightGrid.Width = new GridLength(1, GridUnitType.Star);
                    PreviewRow.Height = new GridLength(0);
                    ListVewGrid.Height = new GridLength(1, GridUnitType.Star);
                    LocalListView.Visibility = Visibility.Visible;
                    TabedGrid.Visibility = Visibility.Visible;
                    ReduceButton.Visibility = Visibility.Hidden;
                    // Expand is offered only when the selected device file still exists on disk.
                    ExpandButton.Visibility = File.Exists(DeviceSelectedFileFullPath) ? Visibility.Visible : Visibility.Hidden;

                    PreviousRowsButton.Visibility = Visibility.Collapsed;
                    NextRowsButton.Visibility = Visibility.Collapsed;
                    HomeRowsButton.Visibility = Visibility.Collapsed;
                    EndRowsButton.Visibility = Visibility.Collapsed;
                    ShowRowChangingButtons(false, false);
                    break;
                case PrieviewState.Medium:
                    RightGrid.Width = new GridLength(1, GridUnitType.Star);
                    PreviewRow.Height = new GridLength(360);
                    ListVewGrid.Height = new GridLength(1, GridUnitType.Star);
                    LocalListView.Visibility = Visibility.Visible;
                    TabedGrid.Visibility = Visibility.Visible;
                    ReduceButton.Visibility = Visibility.Visible;
                    ExpandButton.Visibility = File.Exists(DeviceSelectedFileFullPath) ? Visibility.Visible : Visibility.Hidden;

                    PreviousRowsButton.Visibility = Visibility.Collapsed;
                    NextRowsButton.Visibility = Visibility.Collapsed;
                    HomeRowsButton.Visibility = Visibility.Collapsed;
                    EndRowsButton.Visibility = Visibility.Collapsed;
                    break;
                case PrieviewState.FullScreen:
                    RightGrid.Width = new GridLength(0);
                    PreviewRow.Height = new GridLength(1, GridUnitType.Star);
                    ListVewGrid.Height = new GridLength(0);
                    LocalListView.Visibility = Visibility.Collapsed;
                    TabedGrid.Visibility = Visibility.Collapsed;
                    ExpandButton.Visibility = Visibility.Hidden;
                    ReduceButton.Visibility = Visibility.Visible;
                    // In full screen the paging buttons are Hidden rather than Collapsed, so they
                    // keep their layout space while ShowRowChangingButtons toggles them.
                    PreviousRowsButton.Visibility = Visibility.Hidden;
                    NextRowsButton.Visibility = Visibility.Hidden;
                    HomeRowsButton.Visibility = Visibility.Hidden;
                    EndRowsButton.Visibility = Visibility.Hidden;
                    ShowRowChangingButtons(false, false);
                    break;
            }
        }
        /// <summary>
        /// Next and End always change together, and so do Previous and Home. Outside full screen
        /// all four are collapsed, whatever arguments are passed.
        /// </summary>
        private void ShowRowChangingButtons(bool showPrevious, bool showNext) {
            if (CurrentState == PrieviewState.FullScreen) {
                if (showNext) {
                    NextRowsButton.Visibility = Visibility.Visible;
                    EndRowsButton.Visibility = Visibility.Visible;
                } else {
                    NextRowsButton.Visibility = Visibility.Hidden;
                    EndRowsButton.Visibility = Visibility.Hidden;
                }
                if (showPrevious) {
                    PreviousRowsButton.Visibility = Visibility.Visible;
                    HomeRowsButton.Visibility = Visibility.Visible;
                } else {
                    PreviousRowsButton.Visibility = Visibility.Hidden;
                    HomeRowsButton.Visibility = Visibility.Hidden;
                }
            } else {
                PreviousRowsButton.Visibility = Visibility.Collapsed;
                HomeRowsButton.Visibility = Visibility.Collapsed;
                NextRowsButton.Visibility = Visibility.Collapsed;
                EndRowsButton.Visibility = Visibility.Collapsed;
            }
        }

        //----------------------------------------External Drive
        private void UpdateExDriveFromWorkerThread(string path) {
            // DeviceChanged is handled here through BeginInvoke, because UpdateExternalDrive
            // touches controls that may only be used on the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() => {
                UpdateExternalDrive(path);


            }));
        }
        /// <summary>
        /// An existing path becomes the copy target and is listed. Otherwise the label asks for a
        /// drive and the external list is cleared.
        /// </summary>
        private void UpdateExternalDrive(string path) {
            if (Directory.Exists(path)) {
                this.ExternalSelectedFolderPath = path;
                this.ExternalLable.Content = ExternalSelectedFolderPath;
                SetSourceOfExternalList(ExternalSelectedFolderPath);
            } else {
                ExternalLable.Content = AppResources.CustomFileExplorer_PleaseInsert;
                ExternalListView.ItemsSource = null;
            }
        }
        
        //-------------------------------------------------Button Click
        private void BackButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }


        /// <summary>
        /// Every tab handler follows the same order: grey all tabs, load the tab folder, then mark
        /// this tab white.
        /// </summary>
        private void FormResultsButton_Click(object sender, RoutedEventArgs e) {
            ResetTabes();
            SetSourceOfList(Collections.ConstantsCollection.UserFormDataFileFolder);
            this.FormResultsButton.Background = Brushes.White;
        }

        private void FormsButton_Click(object sender, RoutedEventArgs e) {
            ResetTabes();
            SetSourceOfList(Collections.ConstantsCollection.UserFormFileFolder);
            this.FormsButton.Background = Brushes.White;


        }

        private void SnapshotsButton_Click(object sender, RoutedEventArgs e) {
            ResetTabes();
            SetSourceOfList(Collections.ConstantsCollection.SnapshotsFileFolder);
            this.SnapshotsButton.Background = Brushes.White;
        }

        private void RecordingsButton_Click(object sender, RoutedEventArgs e) {
            ResetTabes();
            SetSourceOfList(Collections.ConstantsCollection.RecordingsFileFolder);
            this.RecordingsButton.Background = Brushes.White;
        }

        private void LogsButton_Click(object sender, RoutedEventArgs e) {
            ResetTabes();
            SetSourceOfList(Collections.ConstantsCollection.AppLogFileFolder);
            this.LogsButton.Background = Brushes.White;


        }

        private void SoftwareUpdatesButton_Click(object sender, RoutedEventArgs e) {
            ResetTabes();
            SetSourceOfList(Collections.ConstantsCollection.SoftwareUpdateFileFolder);
            this.SoftwareUpdatesButton.Background = Brushes.White;


        }

        /// <summary>
        /// Sets CurrentState before calling SetPreviewState, because the paging button logic reads
        /// this field. It then loads the preview by extension. .png matches in any letter case,
        /// while .csv and .pdf must match exactly. Any other extension leaves the preview empty.
        /// </summary>
        private void ExpandButton_Click(object sender, RoutedEventArgs e) {
            CurrentState = PrieviewState.FullScreen;
            SetPreviewState(CurrentState);

            if (LocalFile != null && LocalFile.Exists) {
                if (LocalFile.Extension.ToLower().Equals(".png")) {
                    SetSourceOfImage(LocalFile.FullName);
                } else if (LocalFile.Extension.Equals(".csv")) {
                    // Every full-screen CSV view starts again at the first page.
                    RowToStartWith = 0;
                    GetLimitedAmountOfFile(LocalFile.FullName);
                    // Runs right after GetLimitedAmountOfFile returns at its await. If the file
                    // fits in one page, the worker's queued call can still hide Next afterwards.
                    ShowRowChangingButtons(false, true);
                } else if (LocalFile.Extension.Equals(".pdf")) {
                    SetPdfViewer(LocalFile.FullName);
                }
            }
        }

        /// <summary>
        /// Only the layout changes here. The loaded preview stays attached until CleanUpResources
        /// runs on the next selection.
        /// </summary>
        private void ReduceButton_Click(object sender, RoutedEventArgs e) {
            CurrentState = PrieviewState.Hiden;
            SetPreviewState(CurrentState);
        }

        private void DleteFileButton_Click(object sender, RoutedEventArgs e) {
            if (File.Exists(DeviceSelectedFileFullPath)) {
                FileInfo info = new FileInfo(DeviceSelectedFileFullPath);
                // Modal confirmation. Nothing is deleted unless the user picks the delete option.
                YesNoDlg dlg = new YesNoDlg(this, AppResources.CustomFileExplorer_ThisWillDelete + " " + info.Name, AppResources.CustomFileExplorer_Delete, AppResources.CustomFileExplorer_Cancel);
                dlg.ShowDialog();
                if (dlg.IsYes) {
                    try {
                        // Closes the PDF stream and clears the previews before File.Delete, so the
                        // window itself is not holding the file.
                        CleanUpResources();
                        File.Delete(DeviceSelectedFileFullPath);
                    } catch (Exception ex) {
                        MessageBox.Show($" Issue deleting File{Environment.NewLine}{ex}");
                    }
                    // Refreshes the list whether or not the delete succeeded.
                    SetSourceOfList(CurrentTab);
                }
            }
        }
        
        
        /// <summary>
        /// Uses the Windows Forms folder picker. After cancel the folder path is cleared, so copies
        /// to the external side do nothing until a folder is chosen again, and
        /// SetSourceOfExternalList leaves the list as it was.
        /// </summary>
        private void ExStroageButton_Click(object sender, RoutedEventArgs e) {
            using (System.Windows.Forms.FolderBrowserDialog SelectFolderDlg = new System.Windows.Forms.FolderBrowserDialog()) {
                if (SelectFolderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    this.ExternalSelectedFolderPath = SelectFolderDlg.SelectedPath;
                    this.ExternalLable.Content = ExternalSelectedFolderPath;
                } else {
                    ExternalSelectedFolderPath = "";
                }
                SetSourceOfExternalList(ExternalSelectedFolderPath);
            }
        }
        /// <summary>
        /// Copies the selected device file into the external folder under the same name. Nothing is
        /// removed from the device.
        /// </summary>
        private void MoveDeviceTabButton_Click(object sender, RoutedEventArgs e) {


            if (File.Exists(DeviceSelectedFileFullPath) && Directory.Exists(ExternalSelectedFolderPath)) {
                try {
                    bool canCopy = true;
                    FileInfo info = new FileInfo(DeviceSelectedFileFullPath);
                    var destination = System.IO.Path.Combine(ExternalSelectedFolderPath, info.Name);
                    // An existing file of that name is overwritten only after the user agrees.
                    if (File.Exists(destination)) {
                        YesNoDlg dlg = new YesNoDlg(this, AppResources.CustomFileExplorer_ThereIsAlready, AppResources.CustomFileExplorer_Replace, AppResources.CustomFileExplorer_Cancel);
                        dlg.ShowDialog();
                        canCopy = dlg.IsYes;
                    }
                    if (canCopy) {
                        displayMessageDlg = new DisplayMessageDlg(this, AppResources.CustomFileExplorer_PleaseNoRemove);
                        displayMessageDlg.Show();
                        // The copy runs on the thread pool so the UI can keep showing the progress
                        // dialog. Its result comes back to the UI thread through BeginInvoke.
                        Task.Run(() => {
                            Exception copyEx = null;
                            try {
                                File.Copy(DeviceSelectedFileFullPath, destination, true);
                            } catch (Exception taskEx) {
                                copyEx = taskEx;
                            }
                            this.Dispatcher.BeginInvoke(new Action(() => {
                                // Refreshing the list also closes the progress dialog, so this
                                // call must run on both the success and the failure path.
                                SetSourceOfExternalList(ExternalSelectedFolderPath);
                                if (copyEx != null)
                                    MessageBox.Show($"Issue copying File{Environment.NewLine}{copyEx}");
                            }), DispatcherPriority.Normal);
                        });
                    }
                } catch (Exception ex) {
                    MessageBox.Show($"Issue copying File{Environment.NewLine}{ex}");
                }
            }


        }
        /// <summary>
        /// Mirror of MoveDeviceTabButton_Click. It copies the selected external file into the
        /// storage folder of the current tab, which GetPmmStoragePath resolves from CurrentTab, and
        /// then refreshes the device list.
        /// </summary>
        private void ExFileMoveButton_Click(object sender, RoutedEventArgs e) {
            if (File.Exists(ExternalSelectedFilePath)) {
                string path = _App.Storage.GetPmmStoragePath(CurrentTab);
                if (Directory.Exists(path)) {
                    try {
                        bool canCopy = true;
                        FileInfo info = new FileInfo(ExternalSelectedFilePath);
                        var destination = System.IO.Path.Combine(path, info.Name);
                        if (File.Exists(destination)) {
                            YesNoDlg dlg = new YesNoDlg(this, AppResources.CustomFileExplorer_ThereIsAlready, AppResources.CustomFileExplorer_Replace, AppResources.CustomFileExplorer_Cancel);
                            dlg.ShowDialog();
                            canCopy = dlg.IsYes;
                        }
                        if (canCopy) {
                            displayMessageDlg = new DisplayMessageDlg(this, AppResources.CustomFileExplorer_PleaseNoRemove);
                            displayMessageDlg.Show();
                            Task.Run(() => {
                                Exception copyEx = null;
                                try {
                                    File.Copy(ExternalSelectedFilePath, destination, true);
                                } catch (Exception taskEx) {
                                    copyEx = taskEx;
                                }
                                this.Dispatcher.BeginInvoke(new Action(() => {
                                    SetSourceOfList(CurrentTab);
                                    if (copyEx != null)
                                        MessageBox.Show($"Issue copying File{Environment.NewLine}{copyEx}");
                                }), DispatcherPriority.Normal);
                            });
                        }
                    } catch (Exception ex) {
                        MessageBox.Show($"Issue copying File{Environment.NewLine}{ex}");
                    }
                }
            }
        }
        
        /// <summary>
        /// The selected index maps straight into LocalFileList because that list is the
        /// ItemsSource. An index of -1, as when nothing is selected, hides the action buttons.
        /// </summary>
        private void LocalListView_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            int selectionIndex = LocalListView.SelectedIndex;
            if (selectionIndex >=0 && selectionIndex < LocalFileList.Count) {
                LocalFile = LocalFileList[selectionIndex];
                DeviceSelectedFileFullPath = LocalFileList[selectionIndex].FullName;
                DeleteButton.Visibility = Visibility.Visible;
                LocMoveButton.Visibility = Visibility.Visible;
                ExpandButton.Visibility = Visibility.Visible;
                // Drops the previous preview and closes any open PDF stream, so each selection
                // starts with an empty preview.
                CleanUpResources();
            }else {
                DeviceSelectedFileFullPath = "";
                DeleteButton.Visibility= Visibility.Hidden;
                LocMoveButton.Visibility = Visibility.Hidden;
                ExpandButton.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Same index mapping for the external list, which controls the external copy and delete
        /// buttons.
        /// </summary>
        private void ExternalListView_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            int selectionIndex = ExternalListView.SelectedIndex;
            if (selectionIndex >= 0 && selectionIndex < ExternalFileList.Count) {
                ExternalSelectedFilePath = ExternalFileList[selectionIndex].FullName;
                ExMoveButton.Visibility = Visibility.Visible;
                ExDeleteButton.Visibility = Visibility.Visible;
            } else {
                ExternalSelectedFilePath = "";
                ExMoveButton.Visibility = Visibility.Hidden;
                ExDeleteButton.Visibility = Visibility.Hidden;
            }
        }
        
        
        /// <summary>
        /// Deletes the selected external file after a yes/no confirmation, then relists the
        /// external folder whether or not the delete succeeded.
        /// </summary>
        private void DeleteButtonEx_Click(object sender, RoutedEventArgs e) {
            
            if (File.Exists(ExternalSelectedFilePath)) {
                FileInfo info = new FileInfo(ExternalSelectedFilePath);
                YesNoDlg dlg = new YesNoDlg(this, AppResources.CustomFileExplorer_ThisWillDelete + " " + info.Name, AppResources.CustomFileExplorer_Delete, AppResources.CustomFileExplorer_Cancel);
                dlg.ShowDialog();
                if (dlg.IsYes) {
                    try {
                        File.Delete(ExternalSelectedFilePath);
                    } catch (Exception ex) {
                        MessageBox.Show($" Issue deleting File{Environment.NewLine}{ex}");
                    }
                    SetSourceOfExternalList(ExternalSelectedFolderPath);
                }
            }
        }
        
        /// <summary>
        /// Releases the PDF stream and unsubscribes, so the USB manager stops calling into this
        /// window after it is closed.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            CleanUpResources();
            _App.UsbManager.DeviceChanged -= UpdateExDriveFromWorkerThread;
        }
        
        private void NextRows_Click(object sender, RoutedEventArgs e) {
            RowToStartWith += RowsToShow - 1;
            GetLimitedAmountOfFile(LocalFile.FullName);
        }
        private void PreviousRows_Click(object sender, RoutedEventArgs e) {
            // Steps back one page and clamps at 0, so the first page is the lowest one reachable.
            RowToStartWith -= RowsToShow - 1;
            if (RowToStartWith < 0)
                RowToStartWith = 0;
            GetLimitedAmountOfFile(LocalFile.FullName);
        }
        private void HomeRows_Click(object sender, RoutedEventArgs e) {
            RowToStartWith = 0;
            GetLimitedAmountOfFile(LocalFile.FullName);
        }
        private async void EndRows_Click(object sender, RoutedEventArgs e) {
            if (LocalFile.Exists) {
                Task<string[]> getArray = Task.Run(() => {
                    int lineCount = 0;
                    using (StreamReader counter = new StreamReader(LocalFile.FullName)) {
                        while (counter.ReadLine() != null)
                            lineCount++;
                    }
                    RowToStartWith = Math.Max(lineCount - (RowsToShow - 1), 0);
                    return GetLastOfFile(LocalFile.FullName);
                });
                // At the end there is nothing further, so only Previous and Home are offered. This
                // runs before the worker finishes.
                ShowRowChangingButtons(true, false);

                await getArray;

                // The task has already completed at this point, so Result does not block the UI
                // thread.
                SetUIofCsvGrid(getArray.Result);
            }

        }
        
        

        /// <summary>
        /// Opens the web transfer info popup modally over this window. The constructor makes its
        /// button visible only on the hardware flagged in App.
        /// </summary>
        private void WebTransferInfoButton_Click(object sender, RoutedEventArgs e) {
            WebTransferInfo webInfoPopup = new WebTransferInfo(this, 90, 30);

            webInfoPopup.ShowDialog();

        }
    }
}
