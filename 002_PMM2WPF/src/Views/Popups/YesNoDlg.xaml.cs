/*
 * Window asking a question with caller-supplied button labels. After it closes, IsYes tells which
 * button ended it; closing any other way leaves IsYes unchanged, false by default.
 */
using System.Windows;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for YesNoDlg.xaml
    /// </summary>
    public partial class YesNoDlg : Window
    {
        public bool IsYes { get; set; }

        public YesNoDlg(Window owner, string questionText, string yesText, string noText, bool hideNoButton = false)
        {
            InitializeComponent();
            Owner = owner;
            TextBlockYesNoQuestion.Text = questionText;
            ButtonYes.Content = yesText;
            ButtonNo.Content = noText;
            // With No collapsed, Yes is centred so the dialog shows a single choice.
            if (hideNoButton)
            {
                ButtonNo.Visibility = Visibility.Collapsed;
                ButtonYes.HorizontalAlignment = HorizontalAlignment.Center;
            }
        }

        private void ButtonYes_Clicked(object sender, RoutedEventArgs e)
        {
            IsYes = true;
            Close();
        }

        private void ButtonNo_Clicked(object sender, RoutedEventArgs e)
        {
            IsYes = false;
            Close();
        }
    }
}
