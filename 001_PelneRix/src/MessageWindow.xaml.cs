/*
 * Modal message dialog with an optional Cancel button and text entry box, whose visibility comes
 * from this window's own properties through DataContext. The constructor stores the flags, sets
 * text and font size and by default shows itself modally at once, so IsOk is already set when
 * construction returns. OkCancelWindow adds Cancel; EnterWindow shows the entry box and turns off
 * the automatic show, so its caller must show it after the extra settings apply.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneRix
{
	/// <summary>
	/// Interaction logic for MessageWindow.xaml
	/// </summary>
	public class OkCancelWindow : MessageWindow
	{
		public OkCancelWindow(string txt, string fontsize = "30") : base(txt, true, true, fontsize){ }
	}
	public class EnterWindow : MessageWindow
	{
		public EnterWindow(string Prompt, string Txt, string fontsize = "30") : base(Prompt, true, false, fontsize)
		{
			bEnterVisible = true;
			EnterText = Txt;

			MessageBox.HorizontalAlignment = HorizontalAlignment.Left;
			EnterBox.MinWidth = 300;
		}
        public TextBox enterBox
        {
            get => EnterBox;
            set
            {
                ;
            }

        }
 


    }

	public partial class MessageWindow : Window
	{
		public string EnterText { get; set; } = "";

		public bool bShowCancel = false;
		public bool IsOk = false;
		public bool bEnterVisible = false;
		public string MsgFontSize { get; set; } = "30";
		public string MsgText { get; set; } = "hello";
        public TextBox messageBox
        {
            get => MessageBox;
            set
            {
                ;
            }
        }
 

		public Visibility CancelVisible
		{
			get { return bShowCancel ? Visibility.Visible : Visibility.Collapsed; }
			set { ; }
		}
		public Visibility EnterVisible
		{
			get { return bEnterVisible ? Visibility.Visible : Visibility.Collapsed; }
			set { ; }
		}

		
		public MessageWindow(string txt, string fontsize = "30") : this(txt, false, true, fontsize) {}
 		public bool bAutoShowDialog = true;
		public MessageWindow(string txt, bool ShowCancel, bool AutoShowDialog, string fontsize = "30")
		{
			bAutoShowDialog = AutoShowDialog;
			bShowCancel = ShowCancel;
			InitializeComponent();

			DataContext = this;
			MsgFontSize = fontsize;
			MsgText = txt;
			CloseButton.IsDefault = true;

			Window win = mg.GetActiveWindow();
			if (mg.ValueModel.UserFormControl != null)
			{
				// Failures when assigning Owner are ignored, so the dialog still opens unowned.
				try
				{
					Owner = win;
				}
				catch { }
			}
			// An empty message never opens the dialog automatically.
			if (MsgText != "" && bAutoShowDialog)
				ShowDialog();
		}
		private void OnClose(object sender, RoutedEventArgs e)
		{
			// Only the Close button sets IsOk; Cancel leaves it false.
			IsOk = true;
			DialogResult = true;
			Close();
		}
		private void OnCancel(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
