using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for NumberPad.xaml
    /// </summary>
    public partial class NumberPad : Window
    {
        /// <summary>
        /// Public string result in order to enable method chaining.
        /// </summary>
        public string ResultValue = "discard";

        /// <summary>
        /// Variable for use in checking numberpad input.
        /// </summary>
        private static readonly char[] charToCompar = new[] {
                '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };

        /// <summary>
        /// Dependent upon the culture available to the computer's current thread,
        /// this char[] defines the decimal character.
        /// </summary>
        private string NumberDecimalSeparator = ".";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NumberPad()
        {
            Owner = (System.Windows.Application.Current as App).MainWindow;
            InitializeComponent();
            TouchPadDisplay.Text = "0";
            // The button shows the culture's separator, so the equality check in Commands matches
            // what the button sends.
            NumberDecimalSeparator = Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
            DecimalSeperatorButton.Content = NumberDecimalSeparator;
            TouchPadDisplay.Focus();
            // Deferred to ApplicationIdle so the select runs after the window is shown; the first
            // typed key then replaces the "0".
            TouchPadDisplay.Dispatcher.BeginInvoke((Action)(() => TouchPadDisplay.SelectAll()), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// This takes the event from clicking and uses it to determine what was clicked.
        /// </summary>
        /// <param name="sender">Button as determined by click event.</param>
        private void Commands(object sender)
        {
            // NOTE: The case of a case of "Clear" is handled regardless of if it is "empty",
            // in order to prep for input.
            if ((sender as Button).Name.Equals("ClearButton"))
            {
                // Resetting to "0" rather than "" makes the next digit replace it instead of
                // appending.
                TouchPadDisplay.Text = "0";
                return;
            }

            // SubmitButton should be handled outside of here.
            string newKeyPressed = (string)(sender as Button).Content;
            // Every key except Clear must have string Content, or the cast fails.
            string currentDisplayString = TouchPadDisplay.Text;

            if (newKeyPressed.Equals(NumberDecimalSeparator))
            {
                // Prevents a second point or slash.
                if (!currentDisplayString.Contains(NumberDecimalSeparator))
                {
                    TouchPadDisplay.Text += NumberDecimalSeparator;
                }
                return;
            }
            else if (newKeyPressed.Equals("/"))
            {
                // Prevents a second point or slash.
                if (!currentDisplayString.Contains("/"))
                {
                    TouchPadDisplay.Text += "/";
                }
                return;
            }
            else if (newKeyPressed.Equals("-"))
            {
                // Prevents a second negative symbol.
                if (!currentDisplayString.Contains("-"))
                {
                    // The minus always goes at the front, whatever the caret position. The "+" key
                    // below removes every "-" in the text.
                    TouchPadDisplay.Text = currentDisplayString.Insert(0, "-");
                }
                return;
            }
            else if (newKeyPressed.Equals("+"))
            {
                // Strips away a negative symbol from a string if it has one.
                TouchPadDisplay.Text = currentDisplayString.Replace("-", "");
                return;
            }

            // Deals with the rest of the numbers (0 -> 9);
            if (newKeyPressed.IndexOfAny(charToCompar) > -1)
            {
                // Only an exact "0" is replaced, so "-" then "5" gives "-5", but "-0" then "5"
                // gives "-05".
                if (currentDisplayString.Equals("0"))
                {
                    // because of the "clear" features new entries
                    // should start in proper location.
                    TouchPadDisplay.Text = newKeyPressed;
                }
                else
                {
                    TouchPadDisplay.Text += newKeyPressed;
                }
            }

        }

        /// <summary>
        /// This is a single management function for instances of non valid key presses.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickingCommands(object sender, RoutedEventArgs e)
        {
            Commands(sender);
        }

        /// <summary>
        /// Prepares the class to return the number and close the numberpad.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSelect_Clicked(object sender, RoutedEventArgs e)
        {
            // Switching from being directed to return a number to a string
            //in order to produce proper fractional results. 8/28/18
            string authorizedResult = TouchPadDisplay.Text;

            // Fractions are read as mixed numbers in which a literal '.' separates the whole part
            // from the numerator. For example, "2.3/4" is 2 + 3/4 and gives "2.7500", and "3/4"
            // gives "0.7500".
            if (authorizedResult.Contains("/"))
            {
                // The expectations are that the fraction is s pure interger value or greater
                // then 0.
                try
                {
                    double fractionalWholenumber = 0;
                    double numerator = 0;
                    double denominator = 0;

                    string[] fractionSplit = authorizedResult.Split('/');
                    // For "3/" the denominator text is empty, so Parse throws and the catch shows
                    // the message.
                    denominator = double.Parse(fractionSplit[1]);

                    if (fractionSplit[0].Contains("."))
                    {
                        // Split the whole number from the fractional part.
                        string[] Nums = fractionSplit[0].Split('.');
                        fractionalWholenumber = double.Parse(Nums[0]);
                        numerator = double.Parse(Nums[1]);
                        if (Nums[0].StartsWith("-"))
                        {
                            numerator = -numerator;
                        }
                    }
                    else
                    {
                        numerator = int.Parse(fractionSplit[0]);
                    }

                    // A zero or negative denominator leaves ResultValue unchanged, and the pad
                    // still closes below.
                    if (denominator > 0)
                    {
                        double fractionalResult = numerator/denominator;
                        fractionalResult += fractionalWholenumber;
                        // N4 adds group separators, for example 1234.5 becomes "1,234.5000" under
                        // en-US. The default double.TryParse style accepts them, so ResultIsDouble
                        // still holds.
                        ResultValue = fractionalResult.ToString("N4");
                    }
                    else
                    {
                        _ = MessageBox.Show("You cannot divide by Zero.");
                    }
                } catch
                {
                    // After a failed conversion ResultValue keeps its earlier value, "discard"
                    // unless something was set before.
                    _ = MessageBox.Show("Could not convert fraction");
                }
                
            }
            else
            {
                // The text is returned as typed, so it can be "", "-" or "5." and callers must
                // check it with ResultIsDouble.
                ResultValue = authorizedResult;
            }
            Close();
        }

        /// <summary>
        /// Handler function.
        /// </summary>
        /// <param name="sender">Cancel button control.</param>
        /// <param name="e">Close function.</param>
        private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
        {
            ResultValue = "discard";
            Close();
        }

        /// <summary>
        /// Handler function.
        /// </summary>
        /// <returns>Control status of the Keypad result variable.</returns>
        public bool ResultIsDouble()
        {
            // This is false for "discard", "" and "-", so a cancelled or empty pad reads as no
            // number.
            if (double.TryParse(ResultValue, out _))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handler function.
        /// </summary>
        /// <returns>Double value of the result. If not possible, returns 0.</returns>
        public double GetResultAsDouble()
        {
            if (double.TryParse(ResultValue, out double temp))
            {
                return temp;
            }
            // A failed parse and an entered 0 both return 0, so call ResultIsDouble first to tell
            // them apart.
            return 0;
        }

        /// <summary>
        /// Handler function.
        /// </summary>
        /// <param name="sender">Keyboard entry.</param>
        /// <param name="e">Enter or escape key presses.</param>
        private void TouchPadDisplay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Both handlers ignore sender and e, so passing null is fine.
                ButtonSelect_Clicked(null, null);
            }
            else if (e.Key == Key.Escape)
            {
                ButtonCancel_Clicked(null, null);
            }
        }

        /// <summary>
        /// Handler function.
        /// </summary>
        /// <param name="sender">Numberpad display.</param>
        /// <param name="e">Changed to textbox.</param>
        private void TouchPadDisplay_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Sort through characters to throw away invalid charnum,
            // but no truncation of numbers is to take place.
            if (!double.TryParse(TouchPadDisplay.Text, out _) &&
                !TouchPadDisplay.Text.Equals("-"))
            {
                // Find out if we have any wrong characters by scanning the string.
                string str = TouchPadDisplay.Text;
                // str is the text before filtering. Each Replace removes every copy of a rejected
                // character, and each assignment to Text raises TextChanged again.
                for (int i = 0; i < str.Length; i++)
                {
                    char c = str[i];
                    if (!IsDigit(c))
                    {
                        // Reject non valid entries.
                        TouchPadDisplay.Text = TouchPadDisplay.Text.Replace(c.ToString(), "");
                    }
                }

                // The slash is dropped only for this test, so "3/4" passes as "34" and "3/" passes
                // as "3". Anything else that does not parse empties the box.
                if (TouchPadDisplay.Text.Contains("/"))
                {
                    // If we have a "/", look if we have a valid fraction.
                    if (!double.TryParse(TouchPadDisplay.Text.Replace("/", ""), out _))
                    {
                        // there is no valid number.
                        TouchPadDisplay.Text = "";
                    }
                }
                else
                {
                    // here, the text has other text, but it does not contain a "/".
                    // Must remove the text.
                    if (!double.TryParse(TouchPadDisplay.Text, out _))
                    {
                        // there is no valid number.
                        TouchPadDisplay.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Determine if character should be entered in touch screen.
        /// </summary>
        /// <param name="c">Character entered.</param>
        /// <returns>Acceptable character status.</returns>
        private bool IsDigit(char c)
        {
            // Digits, '-', '/', a literal '.' and the culture separator are accepted; everything
            // else is stripped by TextChanged.
            bool accepted = false;
            if (char.IsDigit(c))
            {
                accepted = true;
            }
            else if (c.Equals('-') || c.Equals('.') || c.Equals('/'))
            {
                accepted = true;
            }
            else if (c.ToString().Equals(NumberDecimalSeparator))
            {
                accepted = true;
            }
            return accepted;
        }
    }
}
