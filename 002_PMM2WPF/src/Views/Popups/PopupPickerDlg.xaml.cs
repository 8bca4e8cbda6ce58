using System.Windows;
using System.Windows.Controls;
using PMM2.WPF.Classes.Helpers.WPF;
using PMM2.WPF.ViewModels;


namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for PopupPickerDlg.xaml
    /// </summary>
    /// 
    //Generic Dialog to create an array of buttons with text.
    //The View Model gives the text and Return will hold the text of the Button chosen

    public partial class PopupPickerDlg : Window
    {
        /// <summary>
        /// Set only by the cancel button. Closing through a choice leaves it false, so callers
        /// should check it before reading the selected text.
        /// </summary>
        public bool Canceled { get; private set; }
        private readonly PopupPickerViewModel _PopupPickerViewModel;

        public PopupPickerDlg(Window owner, PopupPickerViewModel popupPickerViewModel, bool cancelAble = false)
        {
            InitializeComponent();
            if (cancelAble)
            {
                CancelGrid.Visibility = Visibility.Visible;
            }
            else
            {
                CancelGrid.Visibility = Visibility.Collapsed;
            }
            Owner = owner;
            DataContext = popupPickerViewModel;
            _PopupPickerViewModel = popupPickerViewModel;
        }

        private void Button_Clicked(object sender, RoutedEventArgs e)
        {
            // Assumes every choice button's Content is a TextBlock. Any other content makes this
            // cast throw.
            var buttonTextBlock = (TextBlock)((Button)sender).Content;
            // Written before Close so the caller can read the choice from the view model once
            // ShowDialog returns.
            _PopupPickerViewModel.SelectedButtonText = buttonTextBlock.Text.ToString();
            Close();
        }

        private void Window_SourceInitialized(object sender, System.EventArgs e)
        {
            //Find the buttons then find the widest and then make them all this number
            var ListOfButtonsInPopup = VisualTreeExplorer.FindVisualChildren<Button>(PopupPickerControl);
            // -1 means "no button seen yet". With no buttons it stays negative and no width is
            // changed.
            var widestButton = -1.0;
            foreach (var button in ListOfButtonsInPopup)
            {
                if (widestButton < 0 || widestButton < button.ActualWidth)
                {
                    widestButton = button.ActualWidth;
                }
            }

            // Widths are equalised only when the widest button exceeds 300. Narrower sets keep
            // their own sizes.
            if (widestButton > 300)
            {
                foreach (var button in ListOfButtonsInPopup)
                {
                    button.Width = widestButton;
                }
            }
        }

        private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
        {
            Canceled = true;
            Close();
        }
    }
}
