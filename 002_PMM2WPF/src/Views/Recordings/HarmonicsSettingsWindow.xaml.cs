/*
 * Runs a modal dialog that chooses whether harmonics are on, which voltage and current channels
 * take part, and a frequency-range text. The caller's SelectedHarmoicsData object is edited in
 * place. The on/off toggle writes HarmonicsIsOn at once, while channel flags and the ActiveHz text
 * are copied back only by the select button. SetupUI mirrors the object into the toggles, and
 * MainOnOffButton_Changed calls it whenever the on/off state changes.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Logging;
using PMM2.WPF.Views.CustomUserForms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PMM2.WPF.Views.Recordings
{
    /// <summary>
    /// Interaction logic for HarmonicsSettingsWindow.xaml
    /// </summary>
    public partial class HarmonicsSettingsWindow : Window
    {
        #region readonly
        /// <summary>
        /// Size floors scaled by the app's display factor; with AppScale 1.5 they are 600 high and
        /// 1125 wide.
        /// </summary>
        readonly double _MinHeight = 400 * App.AppScale;
        readonly double _MinWidth = 750 * App.AppScale;
        #endregion
        #region privates
        /// <summary>
        /// Held by reference, so edits land in the caller's object; when it is null every handler
        /// leaves it alone and the UI stays cleared.
        /// </summary>
        private SelectedHarmoicsData ResultSelectedHarmoicsData; //Object that gets update with result of choices in this window
        private App _App;

        #endregion
        #region Constructors
        public HarmonicsSettingsWindow(Window owner, SelectedHarmoicsData selectedHarmoicsData)
        {
            _App = (App)Application.Current;
            InitializeComponent();

            Owner = owner;
            // Follows the owner's height when that is larger than the floor; an owner 300 high
            // with AppScale 1 gives a window 400 high.
            Height = owner.ActualHeight > _MinHeight ? owner.ActualHeight : _MinHeight;
            Width = owner.Width > _MinWidth ? owner.ActualWidth : _MinWidth;

            // Must be assigned before the on/off handler runs below, since that handler and
            // SetupUI read this field; a null argument leaves the toggle off.
            ResultSelectedHarmoicsData = selectedHarmoicsData;
            MainOnOffButton.IsChecked = selectedHarmoicsData != null ? selectedHarmoicsData.HarmonicsIsOn : false;
            MainOnOffButton_Changed(null, null); //updates the button text and the channel UI

            //Update channel names with user given ones.
            var PhaseLetters = _App.CommonCollections.ConfigSettings.PhaseLabelsByType[_App.CommonCollections.ConfigSettings.SelectedPhaseLabel];
            var V_Char = _App.CommonCollections.ConfigSettings.VoltageCharLabelLetter;
            var I_Char = "I";

                           
            // Each label joins the voltage letter, or the fixed current letter, with a configured
            // phase label; letter V with phase labels A, B, C gives VA, VB, VC, and the fourth
            // channel uses Channel4Label. PhaseLetters needs at least three entries.
            VaButton.Content = V_Char + PhaseLetters[0];
            VbButton.Content = V_Char + PhaseLetters[1];
            VcButton.Content = V_Char + PhaseLetters[2]; 
            VnButton.Content = V_Char + _App.CommonCollections.ConfigSettings.Channel4Label; 

            IaButton.Content = I_Char + PhaseLetters[0];
            IbButton.Content = I_Char + PhaseLetters[1];
            IcButton.Content = I_Char + PhaseLetters[2];
            InButton.Content = I_Char + _App.CommonCollections.ConfigSettings.Channel4Label;
        }
        
        #endregion
        #region sub functions
        /// <summary>
        /// Shows the stored flags and text and enables the box only when the object exists and
        /// harmonics are on; otherwise all eight toggles are cleared and the box is emptied and
        /// disabled. Turning off clears only the UI, so switching back on restores the flags still
        /// held in V_Channels and C_Channels, which need at least four entries each.
        /// </summary>
        private void SetupUI(SelectedHarmoicsData selectedHarmoicsData)
        {
            if (selectedHarmoicsData != null )
            {
                if (selectedHarmoicsData.HarmonicsIsOn)
                {
                    {//All channels in the V/C_Channels array list are always there but a setting in the array that is off should be grayed out to indicate that it is not selected for use.
                        VaButton.IsChecked = selectedHarmoicsData.V_Channels[0];
                        VbButton.IsChecked = selectedHarmoicsData.V_Channels[1];
                        VcButton.IsChecked = selectedHarmoicsData.V_Channels[2];
                        VnButton.IsChecked = selectedHarmoicsData.V_Channels[3];

                        IaButton.IsChecked = selectedHarmoicsData.C_Channels[0];
                        IbButton.IsChecked = selectedHarmoicsData.C_Channels[1];
                        IcButton.IsChecked = selectedHarmoicsData.C_Channels[2];
                        InButton.IsChecked = selectedHarmoicsData.C_Channels[3];
                    }

                    ActiveHzTextBox.Text = selectedHarmoicsData.ActiveHzText;
                    ActiveHzTextBox.IsEnabled = true;
                }
                else
                {
                    VaButton.IsChecked = false;
                    VbButton.IsChecked = false;
                    VcButton.IsChecked = false;
                    VnButton.IsChecked = false;
                    IaButton.IsChecked = false;
                    IbButton.IsChecked = false;
                    IcButton.IsChecked = false;
                    InButton.IsChecked = false;
                    ActiveHzTextBox.Text = "";
                    ActiveHzTextBox.IsEnabled = false;
                }
            }
            else
            {
                VaButton.IsChecked = false;
                VbButton.IsChecked = false;
                VcButton.IsChecked = false;
                VnButton.IsChecked = false;
                IaButton.IsChecked = false;
                IbButton.IsChecked = false;
                IcButton.IsChecked = false;
                InButton.IsChecked = false;
                ActiveHzTextBox.Text = "";
                ActiveHzTextBox.IsEnabled = false;
            }
        }
        #endregion
        #region UI protocols

        /// <summary>
        /// Copies the eight toggle states and the ActiveHz text into the shared object, then
        /// closes; with harmonics off, the cleared toggles and empty text are what get written. The
        /// (bool) casts need IsChecked to be non-null.
        /// </summary>
        private void ButtonSelected_Click(object sender, RoutedEventArgs e)
        {
           
            if (ResultSelectedHarmoicsData != null)
            {//in the methods the MainOnOffButton becomes the value of HarmonicsIsOn. 
             //So it does not need to be set here.

                //Get the channel selections and place them in the object.
                ResultSelectedHarmoicsData.V_Channels[0] = (bool)VaButton.IsChecked;
                ResultSelectedHarmoicsData.V_Channels[1] = (bool)VbButton.IsChecked;
                ResultSelectedHarmoicsData.V_Channels[2] = (bool)VcButton.IsChecked;
                ResultSelectedHarmoicsData.V_Channels[3] = (bool)VnButton.IsChecked;

                ResultSelectedHarmoicsData.C_Channels[0] = (bool)IaButton.IsChecked;
                ResultSelectedHarmoicsData.C_Channels[1] = (bool)IbButton.IsChecked;
                ResultSelectedHarmoicsData.C_Channels[2] = (bool)IcButton.IsChecked;
                ResultSelectedHarmoicsData.C_Channels[3] = (bool)InButton.IsChecked;

                ResultSelectedHarmoicsData.SetActiveHz(ActiveHzTextBox.Text);
            }

            Close();
        }

        /// <summary>
        /// Closes without copying channels or text; an on/off change made earlier is already in the
        /// shared object.
        /// </summary>
        private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reads only MainOnOffButton, so the constructor can call it with null arguments. The new
        /// state is written to the object before SetupUI so that SetupUI sees it.
        /// </summary>
        private void MainOnOffButton_Changed(object sender, RoutedEventArgs e)
        {
            bool harmonicsIsOn = (bool)MainOnOffButton.IsChecked;
            MainOnOffButton.Content = harmonicsIsOn ? AppResources.HarmonicsRecPage_On : AppResources.HarmonicsRecPage_Off;

            if (ResultSelectedHarmoicsData != null)
            {
                ResultSelectedHarmoicsData.HarmonicsIsOn = harmonicsIsOn;
            }

            SetupUI(ResultSelectedHarmoicsData); //updates UI with harmonics availability, and gray out ActiveHz UI.
        }
        
        /// <summary>
        /// The null check also covers text changes raised during InitializeComponent, before the
        /// constructor assigns the field. CheckActiveHzText returns a pair: whether the text is
        /// valid and, if not, the message to show.
        /// </summary>
        private void ActiveHzTextBox_TextChanged(object sender, TextChangedEventArgs e) //Validate string text of ActiveHz before it is passed on to the object.
        {
            if (ResultSelectedHarmoicsData != null)
            {
                var result = ResultSelectedHarmoicsData.CheckActiveHzText(ActiveHzTextBox.Text);

                if (result.Item1)
                {
                    ActiveHzTextBox.Background = Brushes.White;

                    // InfoLabel may not exist yet if this fires while the XAML is still loading.
                    if (InfoLabel != null)
                    {
                        InfoLabel.Content = "Example: 0-7,12,15-17";
                    }
                }
                else
                {
                    ActiveHzTextBox.Background = Brushes.Red;

                    if (InfoLabel != null)
                    {
                        InfoLabel.Content = result.Item2;
                    }
                }
            }
        }
        #endregion
    }
}
