/*
 * Shows and edits the application's shared phase settings through four groups of toggle buttons:
 * rotation, phase-angle convention, x-axis zero side and voltage wye/delta mode. The view's data
 * context is the same settings object held by the App instance, so changes made here go straight
 * into that shared object. Each click handler writes one enum value into the settings and then
 * resets the check state of every button in its group. This keeps the buttons acting as
 * one-of-a-kind choices.
 */
using PMM2.WPF.Properties;
using System.Windows;
using System.Windows.Controls;
using static PMM2.WPF.Classes.Settings.PhaseConfigSettings;

namespace PMM2.WPF.Views.ConfigurationPages
{
    /// <summary>
    /// Interaction logic for PhaseConfigView.xaml
    /// </summary>
    public partial class PhaseConfigView : UserControl
    {
        /// <summary>
        /// A field initializer, so it runs before the constructor body; the cast throws
        /// InvalidCastException if the running application is not an App.
        /// </summary>
        protected readonly App _App = (App)System.Windows.Application.Current;

        public PhaseConfigView()
        {
            // Must run before InitializePhaseConfigView, because that method reads and sets the
            // named buttons that this call creates.
            InitializeComponent();
            // set view data context 
            this.DataContext = _App.CommonCollections.ConfigSettings.PhaseConfig;

            // Sets the buttons from the values already stored, since the click handlers only
            // update them after a user click.
            InitializePhaseConfigView();
        }

        /// <summary>
        /// Each group reads only its own setting and sets only its own buttons, so the order of
        /// these calls does not matter.
        /// </summary>
        public void InitializePhaseConfigView()
        {
            UpdateRotationIsChecked();
            UpdateConventionIsChecked();
            UpdateXAxisIsChecked();
            UpdateVoltageWyeDeltaIsChecked();
        }

        /// <summary>
        /// For example, with Rotation equal to CW, CCW is unchecked and CW is checked; a value
        /// matching neither leaves both unchecked.
        /// </summary>
        private void UpdateRotationIsChecked()
        {
            ButtonRotationCCW.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.Rotation == RotationDirection.CCW;
            ButtonRotationCW.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.Rotation == RotationDirection.CW;
        }
        /// <summary>
        /// Exactly one of the three buttons ends up checked when Convention is OneEighty,
        /// ThreeSixtyLag or ThreeSixtyLead.
        /// </summary>
        private void UpdateConventionIsChecked()
        {
            ButtonRange180.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.Convention == PhaseConvention.OneEighty;
            ButtonRange360Lag.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.Convention == PhaseConvention.ThreeSixtyLag;
            ButtonRange360Lead.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.Convention == PhaseConvention.ThreeSixtyLead;
        }
        private void UpdateXAxisIsChecked()
        {
            ButtonXAxis0Left.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.XAxis0 == XAxis0Side.Left;
            ButtonXAxis0Right.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.XAxis0 == XAxis0Side.Right;
        }

        private void UpdateVoltageWyeDeltaIsChecked()
        {
            // Same one-of-three mapping as the convention group, driven by ActiveVoltageWyeDelta.
            MLN_DLN.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == VoltageWyeDelta.MeasLNDispLN;
            MLN_DLL.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == VoltageWyeDelta.MeasLNDispLL;
            MLL_DLL.IsChecked = _App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == VoltageWyeDelta.MeasLLDispLL;
        }

        /// <summary>
        /// A toggle button flips its own IsChecked before Click is raised. Re-deriving the state
        /// after the write checks this button again even if the click had just unchecked it.
        /// </summary>
        private void ButtonRotationCCW_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.PhaseConfig.Rotation = RotationDirection.CCW;
            UpdateRotationIsChecked();
        }

        private void ButtonRotationCW_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.PhaseConfig.Rotation = RotationDirection.CW;
            UpdateRotationIsChecked();
        }

        /// <summary>
        /// Same write-then-refresh pattern for the convention group; the refresh also unchecks
        /// whichever convention button was checked before.
        /// </summary>
        private void ButtonRange360Lead_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.PhaseConfig.Convention = PhaseConvention.ThreeSixtyLead;
            UpdateConventionIsChecked();
        }

        private void ButtonRange360Lag_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.PhaseConfig.Convention = PhaseConvention.ThreeSixtyLag;
            UpdateConventionIsChecked();
        }

        private void ButtonRange180_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.PhaseConfig.Convention = PhaseConvention.OneEighty;
            UpdateConventionIsChecked();
        }

        /// <summary>
        /// Refreshes both x-axis buttons so only the Left button stays checked.
        /// </summary>
        private void ButtonXAxis0Left_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.PhaseConfig.XAxis0 = XAxis0Side.Left;
            UpdateXAxisIsChecked();
        }
        private void ButtonXAxis0Right_Clicked(object sender, RoutedEventArgs e)
        {
            _App.CommonCollections.ConfigSettings.PhaseConfig.XAxis0 = XAxis0Side.Right;
            UpdateXAxisIsChecked();
        }

        /// <summary>
        /// Sets the three check states by hand instead of calling UpdateVoltageWyeDeltaIsChecked,
        /// giving the same result, and then stores the setting.
        /// </summary>
        private void MLN_DLN_Click(object sender, RoutedEventArgs e)
        {
            MLN_DLN.IsChecked = true;
            MLN_DLL.IsChecked = false;
            MLL_DLL.IsChecked = false;

            _App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta = VoltageWyeDelta.MeasLNDispLN;
        }

        private void MLN_DLL_Click(object sender, RoutedEventArgs e)
        {
            MLN_DLL.IsChecked = true;
            MLN_DLN.IsChecked = false;
            MLL_DLL.IsChecked = false;

            _App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta = VoltageWyeDelta.MeasLNDispLL;
        }
        /// <summary>
        /// Mirrors the two handlers above for the measured line-to-line, displayed line-to-line
        /// choice.
        /// </summary>
        private void MLL_DLL_Click(object sender, RoutedEventArgs e)
        {
            MLL_DLL.IsChecked = true;
            MLN_DLN.IsChecked = false;
            MLN_DLL.IsChecked = false;

            _App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta = VoltageWyeDelta.MeasLLDispLL;
        }

    }
}
