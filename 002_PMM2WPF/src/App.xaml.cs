using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.PlatformSpecific;
using PMM2.WPF.Views.LangueSettings;
using PMM2.WPF.Views.Meter;
using PMM2.WPF.Views.Popups;

namespace PMM2.WPF
{
    /// <summary>
    /// The program: creates the parts every page reaches through (App)Application.Current, in the
    /// order their constructors need them, then shows MainWindow.
    /// </summary>
    public partial class App : Application
    {
        #region Properties
        /// <summary>
        /// Size factor of the windows that scale their minimum size with it.
        /// </summary>
        public static double AppScale { get; set; } = 1.0;

        /// <summary>
        /// Set by the "/embedded" argument, which the loader and the language restart pass on the
        /// instrument's own hardware.
        /// </summary>
        public bool ThisIsDallenoHardware { get; private set; }

        public USB_Manager UsbManager { get; private set; }
        public Storage Storage { get; private set; }
        public Logger Nlogger { get; private set; }
        public CommonCollections CommonCollections { get; private set; }
        public new MainWindow MainWindow { get; private set; }
        #endregion Properties

        #region Startup
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ThisIsDallenoHardware = e.Args.Any(arg => arg.Equals("/embedded", StringComparison.OrdinalIgnoreCase));

            // The culture comes first, so every string read later is in the selected language.
            LangueSettings.InitializeLangueSettings();
            UsbManager = new USB_Manager();
            // CommonCollections creates its device folders through Storage.
            Storage = new Storage(this);
            Nlogger = new Logger();
            Nlogger.Initialize(Assembly.GetExecutingAssembly(), UsbManager, this);
            CommonCollections = new CommonCollections(this);
            // The channels, timers and reference channel the pages read; made through
            // App.CommonCollections, so only once it is set.
            CommonCollections.ConfigSettings.InitializeConfigSettings();

            // The pages read CommonCollections when they are built, and selecting the saved
            // profile updates the meter page, so the profiles are loaded after MainWindow exists.
            MainWindow = new MainWindow();
            base.MainWindow = MainWindow;
            CommonCollections.LoadConfigProfilesFromSettings();
            MainWindow.Show();
            // Reconnects to the last instrument on the hardware; elsewhere it opens the connection screen.
            new ConnectionScreenPopup(MainWindow).Autoconnect();
        }
        #endregion Startup

        #region Methods
        /// <summary>
        /// Shows a message on the UI thread; Logger calls this from the USB watcher's thread too.
        /// </summary>
        public static void MessageToUser(string message)
        {
            Current.Dispatcher.BeginInvoke(new Action(() => new DisplayMessageDlg((Current as App).MainWindow, message).ShowDialog()));
        }

        /// <summary>
        /// The System Info page's Restart Server button. This program hosts no web transfer server,
        /// so there is nothing to restart; the request is logged.
        /// </summary>
        public void RestartServer()
        {
            LogHelper.LogInfo("Restart Server requested: no web transfer server is hosted by this program.");
        }
        #endregion Methods
    }
}
