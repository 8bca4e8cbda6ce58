/*
 * Runs a firmware update in a window owned by the main window and bound to the shared system info
 * view model. The constructor posts StartProcess to the dispatcher. StartProcess builds a loader
 * stream from the chosen file and hands it to the view model's update routine. A one-second timer
 * shows the elapsed seconds of the view model's timerValue. The constructor starts timerValue, and
 * the Closing handler resets it and stops the clock timer.
 */
using PMM2.WPF.LocalizationResources;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for FirmwareUpdaterProcess.xaml
    /// </summary>
    public partial class FirmwareUpdaterProcess : Window
    {
        private readonly App _App;
        private string ProposedFile = null;
        private DispatcherTimer clockTimer = null;

        public FirmwareUpdaterProcess(string fileName)
        {
            _App = System.Windows.Application.Current as App;
            ProposedFile = fileName;
            Owner = _App.MainWindow;
            InitializeComponent();
            DataContext = _App.CommonCollections.SystemInfoVM;

            Action action = () => { StartProcess(); };
            // The update starts later on the dispatcher, after the constructor has returned,
            // rather than inside it.
            Dispatcher.BeginInvoke(action);

            clockTimer = new DispatcherTimer();
            clockTimer.Tick += new EventHandler(ClockTimer_Tick);
            clockTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            clockTimer.Start();

            _App.CommonCollections.SystemInfoVM.timerValue.Start();
        }

        private void ClockTimer_Tick(object sender, EventArgs e)
        {
            // N0 rounds to a whole number, so 61.7 seconds shows as 62 followed by the localized
            // seconds text.
            countUpTimer.Content = string.Format("{0:N0} {1}",
                _App.CommonCollections.SystemInfoVM.timerValue.Elapsed.TotalSeconds, AppResources.ChannelControlPage_Seconds);
        }

        private void StartProcess()
        {
            // CreateLdrStream is called before the next line reads LdrFileStream.
            _App.CommonCollections.PMM2Update.CreateLdrStream(ProposedFile);
            _App.CommonCollections.SystemInfoVM.StartFirmwareUpdateProcess(_App.CommonCollections.PMM2Update.LdrFileStream);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _App.CommonCollections.SystemInfoVM.timerValue.Reset();
            if (clockTimer != null) { clockTimer.Stop(); }
        }

        private void CloseAppButton_Click(object sender, RoutedEventArgs e)
        {
            // This closes the main window rather than this popup. The popup is owned by the main
            // window, so it closes along with it.
            _App.MainWindow.Close();
        }
    }
}
