/*
 * Page code-behind that edits binary input settings in place. Each row's buttons carry a
 * BinaryInput as DataContext, and each click steps one of its properties (input type, trigger or
 * buzzer) to the next value. The clicks only change those bound objects. The Back handler is where
 * this page asks the meter controller to update the binary input configuration before returning to
 * the meter page.
 */
using System.Windows;
using System.Windows.Controls;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.ViewModels;

namespace PMM2.WPF.Views.Meter
{
    /// <summary>
    /// Interaction logic for BinaryInputContentPage.xaml
    /// </summary>
    public partial class BinaryInputContentPage
    {
        /// <summary>
        /// Cast of the running application, used for the shared collections and the main window.
        /// </summary>
        protected readonly App _App = (System.Windows.Application.Current as App);

        public BinaryInputContentPage()
        {
            InitializeComponent();
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            // Pushes the binary input configuration first, then navigates back to the meter page.
            _App.CommonCollections.MeterController.UpdateConfigs(PMM2.WPF.Controllers.MeterReadingService.PmmConfigurationType.BinaryInput);
            _App.MainWindow.ChangePage(CommonCollections.PMM2PageView.Meter);
        }

        private void ButtonType_Click(object sender, RoutedEventArgs e)
        {
            // Clicks whose DataContext is not a BinaryInput are ignored. The sender is cast
            // straight to Button, so this handler is meant only for Button controls.
            if (((Button)sender).DataContext is BinaryInput inputToBeSet)
            {
                // Input index 0 offers three types, cycling Contact, Voltage, TTL and back to
                // Contact. Any unlisted value restarts at Voltage.
                if (inputToBeSet.BinaryInputNdx == 0)
                {
                    switch (inputToBeSet.InputType)
                    {
                        case BinaryInput.BinaryInputType.Contact:
                            inputToBeSet.InputType = BinaryInput.BinaryInputType.Voltage;
                            break;
                        case BinaryInput.BinaryInputType.Voltage:
                            inputToBeSet.InputType = BinaryInput.BinaryInputType.TTL;
                            break;
                        case BinaryInput.BinaryInputType.TTL:
                            inputToBeSet.InputType = BinaryInput.BinaryInputType.Contact;
                            break;
                        default:
                            inputToBeSet.InputType = BinaryInput.BinaryInputType.Voltage;
                            break;
                    }
                }
                else
                {
                    // Every other input offers only two types: Contact becomes TTL, and anything
                    // else, Voltage included, becomes Contact.
                    switch (inputToBeSet.InputType)
                    {
                        case BinaryInput.BinaryInputType.Contact:
                            inputToBeSet.InputType = BinaryInput.BinaryInputType.TTL;
                            break;
                        default:
                            inputToBeSet.InputType = BinaryInput.BinaryInputType.Contact;
                            break;

                    }
                }
            }

        }

        private void ButtonTrigger_Clicked(object sender, RoutedEventArgs e)
        {
            if (((Button) sender).DataContext is BinaryInput inputToBeSet)
            {
                // Trigger cycles High, Low, None and then High again. An unlisted value falls back
                // to None.
                switch (inputToBeSet.Trigger)
                {
                    case BinaryInput.BinaryInputTrigger.High:
                        inputToBeSet.Trigger = BinaryInput.BinaryInputTrigger.Low;
                        break;
                    case BinaryInput.BinaryInputTrigger.Low:
                        inputToBeSet.Trigger = BinaryInput.BinaryInputTrigger.None;
                        break;
                    case BinaryInput.BinaryInputTrigger.None:
                        inputToBeSet.Trigger = BinaryInput.BinaryInputTrigger.High;
                        break;
                    default:
                        inputToBeSet.Trigger = BinaryInput.BinaryInputTrigger.None;
                        break;
                }
            }
        }

        private void ButtonSoundToggle_Clicked(object sender, RoutedEventArgs e)
        {

            if (((Button)sender).DataContext is BinaryInput inputToBeSet)
            {
                inputToBeSet.IsBuzzerOn = !inputToBeSet.IsBuzzerOn;
            }

        }
    }
}
