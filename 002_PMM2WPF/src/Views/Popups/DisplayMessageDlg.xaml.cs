/*
 * Shows a message in a window owned by the window the caller passes in, and closes it when the OK
 * button is clicked.
 */
using System.Windows;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for DisplayMessageDlg.xaml
    /// </summary>
    public partial class DisplayMessageDlg : Window
    {
        public DisplayMessageDlg(Window owner, string messageText)
        {
            InitializeComponent();
            Owner = owner;
            // The text is set after InitializeComponent, because the named text block is only
            // assigned once the markup is loaded.
            TextBlockMessageText.Text = messageText;
        }
        private void ButtonOK_Clicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
