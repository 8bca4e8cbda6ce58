/*
 * Hosts the configuration area. It holds five child views stacked in one place, with toggle
 * buttons for four of them and a Back button; ChangePage makes exactly one view visible.
 * ChangePage also records the active view and how System Info was reached, sets toggle and Back
 * visibility to match, and refreshes the chosen view from the settings. The System view raises
 * OnSystemInfoClicked to open System Info with a route back. Back either returns to System or
 * hands the whole configuration to the meter controller and leaves for the meter page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static PMM2.WPF.Controllers.MeterReadingService;

namespace PMM2.WPF.Views.ConfigurationPages
{
    /// <summary>
    /// Interaction logic for ConfigPage.xaml
    /// </summary>
    public partial class ConfigPage : UserControl
    {
        /// <summary>
        /// Keys both lookup tables; SystemInfo has no toggle button, so it appears only in
        /// _ConfigViews.
        /// </summary>
        public enum ConfigView
        {
            System = 0,
            SystemInfo = 1,
            Phase = 2,
            CTPT = 3,
            Color = 4
        }


        protected readonly App _App = (App)Application.Current;

        protected Dictionary<ConfigView, UserControl> _ConfigViews;
        protected Dictionary<ConfigView, System.Windows.Controls.Primitives.ToggleButton> _ConfigButtons;
        /// <summary>
        /// True only while System Info is open after being reached from the System view; it decides
        /// where Back leads.
        /// </summary>
        protected bool _systemInfoFromSystemConfig;
        /// <summary>
        /// The view passed to the most recent ChangePage call; Back reads it.
        /// </summary>
        protected ConfigView _activeConfigView;        

        #region Constructors
        /// <summary>
        /// Default Constructor </summary>
        public ConfigPage()
        {
            InitializeComponent();
            
            this.DataContext = this._App.CommonCollections.ConfigSettings;

            // Every ConfigView value has an entry here, so ChangePage can index any view without a
            // missing key.
            this._ConfigViews = new Dictionary<ConfigView, UserControl>
            {
                {ConfigView.System, this.ViewSystemConfig },
                {ConfigView.SystemInfo, this.ViewSystemInfo },
                {ConfigView.Phase, this.ViewPhaseConfig },
                {ConfigView.CTPT, this.ViewCTPTConfig },
                {ConfigView.Color, this.ViewColorConfig }
            };

            // There is no SystemInfo entry; ChangePage only indexes this table in the branch where
            // the view is not SystemInfo.
            this._ConfigButtons = new Dictionary<ConfigView, System.Windows.Controls.Primitives.ToggleButton>
            {
                {ConfigView.System, this.ButtonDisplaySystemConfig },
                {ConfigView.Phase, this.ButtonDisplayPhaseConfig },
                {ConfigView.CTPT, this.ButtonDisplayCTPTConfig },
                {ConfigView.Color, this.ButtonDisplayColorConfig },
            };

            // This is the only route into System Info that keeps a way back to the System view.
            this.ViewSystemConfig.OnSystemInfoClicked += this.ViewSystemConfig_OnSystemInfoClicked;

            this._systemInfoFromSystemConfig = true;
            // ChangePage resets the flag to false through its default argument, so the page opens
            // on System with Back leading to the meter view.
            this.ChangePage(ConfigView.System);
        }
        #endregion Constructors

        /// <summary>
        /// For callers outside this page: re-syncs the System view from the settings and shows it.
        /// </summary>
        public void InitializeConfigPage()
        {
            this.ViewSystemConfig.InitializeViewToConfigValues();
            this.ChangePage(ConfigView.System);
        }

        #region EventMethods
        #region Public Methods
        public void ChangePage(ConfigView configView, bool systemInfoFromSystemConfig = false)
        {
            this._activeConfigView = configView;
            // Every call overwrites the flag, so navigating by toggle button forgets how System
            // Info was last reached.
            this._systemInfoFromSystemConfig = systemInfoFromSystemConfig;

            // Hide all views.
            this._ConfigViews.Keys.ToList().ForEach(v =>
            {
                this._ConfigViews[v].Visibility = Visibility.Hidden;
            });

            // Show the desired view.
            this._ConfigViews[configView].Visibility = Visibility.Visible;

            // Reached from System: the toggles are hidden but Back is shown, so the user can
            // return to System.
            if (configView == ConfigView.SystemInfo && systemInfoFromSystemConfig)
            {
                this.ConfigButtonGrid.Visibility = Visibility.Collapsed;
                this.BackButton.Visibility = Visibility.Visible;
                this._App.CommonCollections.SystemInfoVM.UpdateSystemInfo();
            }
            else if (configView == ConfigView.SystemInfo && !systemInfoFromSystemConfig)
            {
                // Opened directly: neither the toggles nor Back are shown, so this page offers no
                // way out.
                this.ConfigButtonGrid.Visibility = Visibility.Collapsed;
                this.BackButton.Visibility = Visibility.Collapsed;
                this._App.CommonCollections.SystemInfoVM.UpdateSystemInfo();
            }
            else
            {
                this.ConfigButtonGrid.Visibility = Visibility.Visible;
                this.BackButton.Visibility = Visibility.Visible;
                // Clearing all toggles and then checking the active one leaves exactly one
                // selected, even when the user clicks an already checked toggle and its own click
                // unchecks it.
                this._ConfigButtons.Keys.ToList().ForEach(tb =>
                {
                    this._ConfigButtons[tb].IsChecked = false;
                });

                this._ConfigButtons[configView].IsChecked = true;
            }

            // Only System, Phase and CTPT reload their controls from the settings; SystemInfo was
            // refreshed above, and Color needs no step here.
            switch (configView)
            {
                case ConfigView.System:
                    {
                        this.ViewSystemConfig.InitializeViewToConfigValues();
                        break;
                    }
                case ConfigView.Phase:
                    {
                        this.ViewPhaseConfig.InitializePhaseConfigView();
                        break;
                    }
                case ConfigView.CTPT:
                    {
                        this.ViewCTPTConfig.InitializeConfigValues();
                        break;
                    }
                case ConfigView.SystemInfo:
                case ConfigView.Color:
                default:
                    { break; }
            }
        }
        #endregion Public Methods


        #region Event Handlers
        /// <summary>
        /// From System Info reached through the System section, Back returns to that section. From
        /// anywhere else it passes the whole configuration (a profile chosen here changes all of it)
        /// to the meter controller, brings the views' colours up to date and returns to the meter
        /// view.
        /// </summary>
        private void BackButton_Clicked(object sender, RoutedEventArgs e)
        {
            // If already on the system info page and we are coming from the system configs page, 
            // go back to the system configs page
            if (this._activeConfigView == ConfigView.SystemInfo && this._systemInfoFromSystemConfig)
            {
                this.ChangePage(ConfigView.System);
            }
            // Go back to the meter view
            else
            {

                // The configuration is handed over before the page switch, so the meter view is
                // shown only after UpdateAllConfigs has returned.
                this._App.CommonCollections.MeterController.UpdateAllConfigs();
                // This runs after the configuration hand-over, so view styles reflect any colour
                // changes made on these pages.
                this._App.CommonCollections.UpdateViewStyles();
                this._App.MainWindow.ChangePage(Collections.CommonCollections.PMM2PageView.Meter);
            }
        }

        #region ToggleButton OnClicked
        private void ButtonDisplaySystemConfig_Clicked(object sender, RoutedEventArgs e)
        {
            this.ChangePage(ConfigView.System);
        }

        private void ButtonDisplayPhaseConfig_Clicked(object sender, RoutedEventArgs e)
        {
            this.ChangePage(ConfigView.Phase);
        }

        private void ButtonDisplayCTPTConfig_Clicked(object sender, RoutedEventArgs e)
        {
            this.ChangePage(ConfigView.CTPT);
        }

        private void ButtonDisplayColorConfig_Clicked(object sender, RoutedEventArgs e)
        {
            this.ChangePage(ConfigView.Color);
        }
        #endregion ToggleButton OnClicked

        private void ViewSystemConfig_OnSystemInfoClicked(object sender, EventArgs e)
        {
            // The named argument sets the flag, so Back later returns to System instead of leaving
            // the configuration area.
            this.ChangePage(ConfigView.SystemInfo, systemInfoFromSystemConfig: true);
        }
        #endregion Event Handlers
        #endregion EventMethods
    }
}
