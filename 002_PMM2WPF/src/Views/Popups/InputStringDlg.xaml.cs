/*
 * Asks the user for a string in a window owned by the caller, showing a label and a prefilled
 * default. Select copies the text box content into InputString and sets DialogResult to true.
 * Cancel sets InputString to null and DialogResult to false.
 */
using System.Windows;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for InputStringDlg.xaml
    /// </summary>
    public partial class InputStringDlg : Window
    {
        public string InputString;

        public InputStringDlg(Window owner, string labelName, string defaultName = "")
        {
            InitializeComponent();
            Owner = owner;
            Toplabel.Content = labelName;
            NameTextBox.Text = defaultName;
            InputString = defaultName;
        }
        private void ButtonSelect_Clicked(object sender, RoutedEventArgs e)
        {
            InputString = NameTextBox.Text;
            DialogResult = true;
            Close();
        }

        private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
        {
            InputString = null;
            DialogResult = false;
            Close();
        }
    }
}
