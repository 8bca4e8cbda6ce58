/*
 * Warns that the screen will go off for a set time. If the user confirms, it asks the instrument
 * to beep when that time is up. The handler reads saved connection JSON and loads a driver
 * assembly embedded in this executable. It drives that assembly through dynamic calls to open a
 * connection, send a buzzer command and close the connection. Each step and each failure is
 * appended to the log file at MainWindow.LogPath through the App given to the constructor.
 */
using System.Windows;
using PMM2Common;
using System;
using System.IO;
using System.Reflection;

namespace WPFLoader
{
    public partial class MessageWindow : Window
    {
        /// <summary>
        /// This one value feeds the window text, the confirmation prompt, the buzzer command and
        /// the log lines, so changing it keeps them all in step.
        /// </summary>
        readonly int TimeInSeconds = 30;
        App _App;

        public MessageWindow(App app)
        {
            _App = app;
            InitializeComponent();

            TextBlockYesNoQuestion.Text = $"The screen will turn off for {TimeInSeconds} seconds." +
            $"{Environment.NewLine}System will beep when the update is finished." +
            $"{Environment.NewLine}Please do not turn off the system until it beeps!";

        }
        /// <summary>
        /// Choosing Cancel does nothing and leaves the window open. Choosing OK tries to set the
        /// beep and then closes the window whatever the outcome.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show($"Please do not turn off the system until it beeps (about {TimeInSeconds} seconds).",
                "", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // logic for beeping
                try
                {
                    const string myPath = "D:\\ProgramData\\Dalleno\\PMM2\\Config\\LastConnectionToInsterment.txt";

                    // When this file is absent, no driver is loaded and no beep is set; the user
                    // sees a message and the log gets the same text.
                    if (File.Exists(myPath))
                    {
                        /// there is a "pending" insterment connection file that has no been deleted
                        string jsonData = File.ReadAllText(myPath);
                        _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> Found last connected device data => {jsonData}{Environment.NewLine}");

                        // A null return here makes the GetType call below throw. The catch at the
                        // end of the handler logs that exception.
                        Assembly pmmDriveAssembly = GetAndLoadEmbeddedDLL("PmmDriver.dll");
                        _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> PmmDriver DLL Assembly loaded OK{Environment.NewLine}");

                        // With dynamic, member names are resolved at run time, so a missing type
                        // or member throws here instead of failing the build. The DeviceInfo
                        // constructor receives the JSON text as its argument.
                        dynamic deviceInfo = Activator.CreateInstance(pmmDriveAssembly.GetType("PmmDriver.DeviceInfo"), jsonData);
                        dynamic pmmProtocol = Activator.CreateInstance(pmmDriveAssembly.GetType("PmmDriver.Pmm"));

                        pmmProtocol.m_DeviceInfo = deviceInfo;
                        var answer = pmmProtocol.Open(8002);

                        _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> Was able to Open connection = {answer}{Environment.NewLine}");

                        // GetQCInfo receives the protocol object, so it runs between Open and
                        // Close.
                        deviceInfo.GetQCInfo(pmmProtocol);
                        // With TimeInSeconds at 30, the text sent is BUZZER,T,30,120,2;.
                        pmmProtocol.Write($"BUZZER,T,{TimeInSeconds},120,2;");

                        _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> Wrote to connection: (BUZZER,T,{TimeInSeconds},120,2;){Environment.NewLine}");

                        pmmProtocol.Close();
                        _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> Closed connection.{Environment.NewLine}");
                    }
                    else
                    {
                        MessageBox.Show($"{DateTime.Now}=> It is not going to make beeping sound. No file exist in {myPath}{Environment.NewLine}");
                        _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> It is not going to make beeping sound. No file exist in {myPath}{Environment.NewLine}");
                    }
                }
                catch (Exception ex)
                {
                    _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> May Not have successfully set unit to beep in {TimeInSeconds} seconds. see exception=> {ex}{Environment.NewLine}");
                }
                // This also runs after a logged exception, so the window closes on every OK path.
                this.Close();
            }
        }

        /// <summary>
        /// Picks the first manifest resource whose name contains nameOfDLL as a substring and loads
        /// it from raw bytes. It returns null when no name matches or when any step throws; a throw
        /// is logged.
        /// </summary>
        private Assembly GetAndLoadEmbeddedDLL(string nameOfDLL)
        {
            Assembly returnDLL = null;
            try
            {
                Assembly thisExe = Assembly.GetExecutingAssembly();

                string[] allEmbeddedResourceString = thisExe.GetManifestResourceNames();
                foreach (var resourceName in allEmbeddedResourceString)
                {
                    if (resourceName.Contains(nameOfDLL))
                    {
                        // The resource is copied into memory because Assembly.Load takes a byte
                        // array, not a stream.
                        using (var stream = new MemoryStream())
                        {
                            using (Stream resourceStream = thisExe.GetManifestResourceStream(resourceName))
                            {
                                resourceStream.CopyTo(stream);
                                returnDLL = Assembly.Load(stream.ToArray());

                                // Later resources whose names also contain the text are ignored.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _App.LocalFileAppendAllText(MainWindow.LogPath, $"{DateTime.Now}=> Issue gettng embedded DLL:{nameOfDLL}; see exception=> {ex}{Environment.NewLine}");
            }
            return returnDLL;
        }

    }
}
