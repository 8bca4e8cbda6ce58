/*
 * Shows and edits two settings of the shared configuration: the electrical standard (ANSI or IEC)
 * and whether primary or secondary values are used. Each pair of toggle buttons acts as a radio
 * pair. A click writes the setting into the App's ConfigSettings, then re-derives both buttons'
 * IsChecked from that setting, so the clicked button stays on and its partner goes off.
 * InitializeConfigValues does the same derivation; the constructor calls it, and so does the host
 * page each time this view is shown, so values changed elsewhere appear.
 */
using PMM2.WPF.Classes.Settings;
using System.Windows;
using System.Windows.Controls;

namespace PMM2.WPF.Views.ConfigurationPages
{
    /// <summary>
    /// Interaction logic for CTPTConfigView.xaml
    /// </summary>
    public partial class CTPTConfigView : UserControl
    {
        /// <summary>
        /// Shared application object; every setting read or written here lives in its
        /// CommonCollections.ConfigSettings.
        /// </summary>
        protected readonly App _App = (App)Application.Current;

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CTPTConfigView()
        {
            InitializeComponent();

            // Initialize the main DataContext object
            this.DataContext = this._App.CommonCollections.ConfigSettings.CTPTConfig;

            // The buttons are set in code rather than bound, so they must be synced once
            // InitializeComponent has created them.
            this.InitializeConfigValues();
        }
        #endregion

        #region Public Methods
        public void InitializeConfigValues()
        {
            this.UpdateElecStandardIsChecked();
            this.UpdatePrimaryIsChecked();
        }
        #endregion

        #region Event Methods
        #region Private Methods
        private void UpdateElecStandardIsChecked()
        {
            // If ElecStandard holds any value other than ANSI or IEC, both buttons end up
            // unchecked.
            this.ButtonStandardANSI.IsChecked = this._App.CommonCollections.ConfigSettings.ElecStandard == MeterConfigSettings.ElecStandardType.ANSI;
            this.ButtonStandardIEC.IsChecked = this._App.CommonCollections.ConfigSettings.ElecStandard == MeterConfigSettings.ElecStandardType.IEC;
        }

        private void UpdatePrimaryIsChecked()
        {
            this.ButtonEnablePrimary.IsChecked = this._App.CommonCollections.ConfigSettings.CTPTConfig.IsPrimaryEnabled;
            // The two buttons are complements of one boolean, so exactly one of them is checked
            // after this runs.
            this.ButtonEnableSecondary.IsChecked = !this._App.CommonCollections.ConfigSettings.CTPTConfig.IsPrimaryEnabled;
        }
        #endregion

        #region Event Handlers
        private void ButtonStandardANSI_Click(object sender, RoutedEventArgs e)
        {
            this._App.CommonCollections.ConfigSettings.ElecStandard = MeterConfigSettings.ElecStandardType.ANSI;
            // Re-deriving instead of trusting the click matters when ANSI was already on: the
            // toggle's own click unchecks it, and this sets it back to checked.
            this.UpdateElecStandardIsChecked();
        }

        private void ButtonStandardIEC_Click(object sender, RoutedEventArgs e)
        {
            this._App.CommonCollections.ConfigSettings.ElecStandard = MeterConfigSettings.ElecStandardType.IEC;
            this.UpdateElecStandardIsChecked();
        }

        private void ButtonEnablePrimary_Click(object sender, RoutedEventArgs e)
        {
            this._App.CommonCollections.ConfigSettings.CTPTConfig.IsPrimaryEnabled = true;
            this.UpdatePrimaryIsChecked();
        }

        private void ButtonEnableSecondary_Click(object sender, RoutedEventArgs e)
        {
            this._App.CommonCollections.ConfigSettings.CTPTConfig.IsPrimaryEnabled = false;
            this.UpdatePrimaryIsChecked();
        }
        #endregion Event Handlers
        #endregion Event Methods
    }
}
