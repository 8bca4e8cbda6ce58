/*
 * On-screen number pad that builds a numeric string in TouchPadDisplay from button clicks or
 * keyboard keys and stores it in ResultValue on close, with "discard" meaning cancelled. Both
 * input paths edit the same display and replace a lone "0" with the first digit. The select
 * handler can turn a fraction such as "1.3/4" into a decimal; the result is read back through
 * ResultIsDouble or GetResultAsDouble.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PelneRix
{
	/// <summary>
	/// Interaction logic for NumberPad.xaml
	/// </summary>
	public partial class NumberPad : Window
	{
		public string ResultValue = "discard";
		public string DecimalChar = ".";

		public NumberPad(Window win = null)
		{
			if (win != null)
				Owner = win;
			else if (Application.Current != null)
				Owner = mg.GetActiveWindow();

			InitializeComponent();
			TouchPadDisplay.Content = "0";
			KeyDown += TouchPadDisplay_KeyDown;
			ClearButton.Content = "Clear";

		}

		private void AddKey(string key)
		{
			if (TouchPadDisplay.Content.ToString() == "0") 
				TouchPadDisplay.Content = "";
			TouchPadDisplay.Content += key;
		}
		
		private void TouchPadDisplay_KeyDown(object sender, KeyEventArgs e)
		{
			// numbers 0-9
			decimal dec = (decimal)e.Key;
			// Key values 74–83 are NumPad0–NumPad9 and 34–43 are D0–D9, so subtracting the first
			// gives the digit; e.g. NumPad7 is 81, giving 7.
			if (dec >= 74 && dec <= 83)
				AddKey((dec - 74).ToString());

			if (dec >= 34 && dec <= 43)
				AddKey((dec - 34).ToString());

			if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)
				AddKey(DecimalChar);

			if (e.Key == Key.Add)
				TouchPadDisplay.Content = TouchPadDisplay.Content.ToString().Replace("-", "");

			if (e.Key == Key.Subtract)
				TouchPadDisplay.Content = "-" + TouchPadDisplay.Content.ToString().Replace("-", "");

			// Escape first clears a non-zero display; only from "0" does it cancel with "discard".
			if (e.Key == Key.Escape)
			{
				if (TouchPadDisplay.Content.ToString() == "0")
				{
					ResultValue = "discard";
					Close();
				}
				else
					TouchPadDisplay.Content = "0";
			}

			// Unlike ButtonSelect_Clicked, Return stores the display as it is, with no fraction
			// conversion.
			if(e.Key == Key.Return)
			{
				ResultValue = TouchPadDisplay.Content.ToString();
				Close();
			}
		}

		static readonly char[] charToCompar = new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };
		private void Commands(object sender)
		{
			if (!(sender as Button).Name.Equals("EnterButton"))
			{
				if ((sender as Button).Name.Equals("ClearButton"))
					TouchPadDisplay.Content = "0";
				else
				{
					string str = (string)(sender as Button).Content;
					string label = TouchPadDisplay.Content as string;
					
					// Each of ".", "/" and "-" is added at most once; "-" always goes at the
					// front, and "+" removes it.
					if (str.Equals("."))
					{
						if (!label.Contains("."))
							TouchPadDisplay.Content += ".";
					}
					else if (str.Equals("/"))
					{
						if (!label.Contains("/"))
							TouchPadDisplay.Content += "/";
					}
					else if (str.Equals("-"))
					{
						if (!label.Contains("-"))
							TouchPadDisplay.Content = label.Insert(0, "-");
					}
					else if (str.Equals("+"))
						TouchPadDisplay.Content = label.Replace("-", "");
					else if (str.IndexOfAny(charToCompar) != -1)
					{
						if (label.Equals("0"))
							TouchPadDisplay.Content = str;
						else
							TouchPadDisplay.Content += str;
					}
				}
			}
			EnterButton.Focus();
		}
		private void ClickingCommands(object sender, RoutedEventArgs e)
		{
			Commands(sender);
		}

		//This function when activated reads the display and sets the selected value
		private void ButtonSelect_Clicked(object sender, RoutedEventArgs e)
		{
			string str = (string)TouchPadDisplay.Content;
			if (str.Contains("/"))
			{
				try
				{
					double whole = 0.0;
					double num = 0.0;
					double denom = 0.0;
					string[] substrs = str.Split('/');
					denom = double.Parse(substrs[1]);
					// Here "." separates the whole number from the numerator: "1.3/4" gives whole
					// 1, numerator 3, denominator 4, so 1 + 0.75 formats as "1.7500"; in "-2.1/2"
					// the numerator is negated too, giving -2.5000.
					if (substrs[0].Contains("."))
					{
						string[] substrwhole = substrs[0].Split('.');
						whole = double.Parse(substrwhole[0]);
						num = double.Parse(substrwhole[1]);
						if (substrwhole[0].TrimStart().StartsWith("-"))
							num = -num;
					}
					else
						num = int.Parse(substrs[0]);

					// A denominator of zero or less, like a parse failure below, only shows a
					// message; the window still closes with ResultValue unchanged.
					if (denom > 0)
					{
						double devision = num / denom;
						devision = whole + devision;
						ResultValue = devision.ToString("N4");
					}
					else
					{
						MessageBox.Show("You cannot divide by Zero.");
					}
				}
				catch
				{
					MessageBox.Show("Could not convert fraction");
				}
			}
			else
			{
				ResultValue = str;
			}
			
			Close();
		}

		private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
		{
			ResultValue = "discard";
			Close();
		}

		public bool ResultIsDouble()
		{
			double res = 0.0;
			return double.TryParse(ResultValue, out res);
		}
		/// <summary>
		/// Tries invariant culture first, then the current culture, and returns 0.0 when neither
		/// parses, as for "discard".
		/// </summary>
		public double GetResultAsDouble()
		{
			double res = 0.0;
			return double.TryParse(ResultValue, NumberStyles.Float, CultureInfo.InvariantCulture, out res)
				|| double.TryParse(ResultValue, out res) ? res : 0.0;
		}
	}
}
