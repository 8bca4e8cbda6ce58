using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static PMM2.WPF.Collections.CommonCollections;

namespace PMM2.WPF
{
    /// <summary>
    /// The program's window: holds the meter, configuration, timer, binary input, user form and
    /// channel pages and shows one of them at a time.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields
        private readonly Dictionary<PMM2PageView, UserControl> _Pages;
        #endregion Fields

        #region Ctors
        public MainWindow()
        {
            InitializeComponent();
            _Pages = new Dictionary<PMM2PageView, UserControl>
            {
                { PMM2PageView.Meter, MeterPageView },
                { PMM2PageView.SystemConfig, ConfigPageView },
                { PMM2PageView.Timer, TimerPageView },
                { PMM2PageView.BinaryInput, BinaryInputPageView },
                { PMM2PageView.CustomForm, UserFormsView },
                { PMM2PageView.Channel, ChannelPageView },
            };
        }
        #endregion Ctors

        #region Methods
        /// <summary>
        /// Brings the page's values up to date, then shows it in place of the others.
        /// </summary>
        public void ChangePage(PMM2PageView pageView)
        {
            switch (pageView)
            {
                case PMM2PageView.SystemConfig:
                    ConfigPageView.InitializeConfigPage();
                    break;
                case PMM2PageView.Timer:
                    TimerPageView.InitializeTimerPage();
                    break;
                case PMM2PageView.CustomForm:
                    UserFormsView.InitForm();
                    break;
                case PMM2PageView.Channel:
                    ChannelPageView.InitializeConfigValues();
                    break;
            }

            foreach (KeyValuePair<PMM2PageView, UserControl> page in _Pages)
            {
                page.Value.Visibility = page.Key == pageView ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Dims the meter page's connection button while the simulator is connected. The
        /// connection screen's auto-connect calls this from the device search's threads.
        /// </summary>
        public void SetSimOnButton(bool isSimulator)
        {
            Dispatcher.Invoke(() => MeterPageView.SimVisibleInButton(isSimulator));
        }

        public void UpdateMeterPageControls()
        {
            MeterPageView.UpdateMeterPageControls();
        }
        #endregion Methods
    }
}
