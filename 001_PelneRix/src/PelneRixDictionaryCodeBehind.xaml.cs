/*
 * Handles mouse-down on entry boxes by queuing a modal NumberPad on the active window's
 * dispatcher; unless it was cancelled, the result is written into the sending TextBox and keyboard
 * focus is cleared from it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelneRix
{
	/// <summary>
	/// Interaction logic for PelneRixDictionary.xaml
	/// </summary>
	public partial class PelneRixDictionaryCodeBehind : ResourceDictionary
	{
		
		public void EntryBoxMouseDown(object sender, RoutedEventArgs e)
		{
			NumberPad NPad = new NumberPad();
			mg.GetActiveWindow().Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
			{
				NPad.ShowDialog();
				if (sender is TextBox)
				{
					TextBox textBox = (TextBox)sender;
					if (NPad.ResultValue != "discard")
					{
						textBox.Text = NPad.ResultValue;
						FocusManager.SetFocusedElement(FocusManager.GetFocusScope(textBox), null);
						Keyboard.ClearFocus();
					}
				}
			}));
		}
	}
}
