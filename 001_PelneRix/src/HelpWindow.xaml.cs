/*
 * Help dialog owned by the active window; without an RTF argument only the plain text control is
 * visible, otherwise the RTF is loaded into the rich text control, which is shown instead.
 */
using System.Windows;

namespace PelneRix
{
	/// <summary>
	/// Interaction logic for HelpWindow.xaml
	/// </summary>
	public partial class HelpWindow : Window
	{
		public string HelpText { get; set; }

		private void OnClose(object sender, RoutedEventArgs e)
		{
			Close();
		}
		public HelpWindow(string Rtf = null)
		{
			InitializeComponent();
			DataContext = this;
			Owner = mg.GetActiveWindow();
			if (Rtf == null)
			{
				RegularText.Visibility = Visibility.Visible;
				RichText.Visibility = Visibility.Hidden;
			}
			else
			{
				RegularText.Visibility = Visibility.Hidden;
				RichText.Visibility = Visibility.Visible;
				mg.SetRtf(RichText, Rtf);
				RichText.Background  = System.Windows.Media.Brushes.Azure;
			}
		}
	}
}
