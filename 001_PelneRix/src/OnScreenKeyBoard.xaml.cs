/*
 * Shows a touch keyboard window that edits a copy of a given string and hands the edited text back
 * through ResultValue. The constructor fills the display with the starting text, labels the
 * special keys and calls SetContent once. That call flips ShiftON from its initial true to false,
 * so the window opens in the unshifted layout. Every key button routes through Button_Click to
 * HandlerOfEvents, which edits TouchPadDisplay.Text by button name or label, while Shift only
 * relabels keys. Enter, Cancel, or Return and Escape pressed in the display set ResultValue and
 * close the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelneRix
{
    /// <summary>
    /// Interaction logic for OnScreenKeyBoard.xaml
    /// </summary>
    public partial class OnScreenKeyBoard : Window
    {
        /// <summary>
        /// Starts true only because the constructor's first SetContent call toggles it before
        /// labelling keys; initialising it to false would open the keypad in the shifted layout.
        /// </summary>
        private bool ShiftON = true;

        /// <summary>
        /// Holds the display text after Enter, or null after Cancel or Escape; closing the window
        /// any other way leaves it at its initial null.
        /// </summary>
        public String ResultValue;
        public OnScreenKeyBoard(string content) 
        {
            // Assigned before InitializeComponent so the keypad window is owned by the
            // application's main window from the start.
            this.Owner = Application.Current.MainWindow;

            InitializeComponent();

            TouchPadDisplay.Text = content;
            ShiftButton.Content = Properties.Resources.KeyPad_Shift;
            BackspaceButton.Content = Properties.Resources.Keypad_Backspace;
            SpaceButton.Content = Properties.Resources.Keypad_Space;
            ClearButton.Content = Properties.Resources.Keypad_Clear;

            // First toggle: ShiftON goes from true to false, so every character key gets its
            // Shift-off label.
            SetContent();

            TouchPadDisplay.Focus();

            // Selection is deferred to ApplicationIdle priority so it runs after the pending load
            // and focus work queued on the dispatcher. A physical keystroke then replaces the
            // selected starting text, while on-screen keys only append to it.
            this.TouchPadDisplay.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.TouchPadDisplay.SelectAll();
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            HandlerOfEvents(sender);
        }

        /// <summary>
        /// Shift only relabels the keys; the typed character comes from each button's current
        /// Content, so the next key press picks up the new layout.
        /// </summary>
        private void ShiftButton_Click(object sender, RoutedEventArgs e)
        {
            SetContent();
        }

        /// <summary>
        /// Decides what to do from the sender's Name. Names containing BackspaceButton, SpaceButton
        /// or ClearButton edit the text, checked in that order, and any other button appends its
        /// label. Any other button whose name contains one of those words would be treated as that
        /// special key.
        /// </summary>
        private void HandlerOfEvents(object sender)
        {
            string s = (sender as Button).Name;

            if(s.Contains("BackspaceButton"))
            {
                string x = TouchPadDisplay.Text;
                // On an empty display Backspace does nothing; otherwise it drops the last
                // character, e.g. "abc" becomes "ab".
                if (x.Length > 0)
                {
                    TouchPadDisplay.Text = x.Remove(x.Length - 1, 1);
                }
                else
                {
                    return;
                }
            }
            else if (s.Contains("SpaceButton"))
            {
                TouchPadDisplay.Text += " ";
            }
            else if (s.Contains("ClearButton"))
            {
                TouchPadDisplay.Text = "";
            }
            else
            {
                // Only single-character labels are typed, so a key whose resource label is longer
                // than one character adds nothing.
                string x = (string)(sender as Button).Content;
                if (x.Length == 1)
                {
                    TouchPadDisplay.Text += x;
                }
            }
        }

        /// <summary>
        /// Flips ShiftON, then relabels every character key from the matching Shift-on or Shift-off
        /// resource set; each call switches layout, so two calls return to the previous one.
        /// </summary>
        private void SetContent()
        {
            ShiftON = !ShiftON;

            if (ShiftON)
            {

                one.Content = Properties.Resources.Keypad_Shift_On_one;
                two.Content = Properties.Resources.Keypad_Shift_On_two;
                three.Content = Properties.Resources.Keypad_Shift_On_three;
                four.Content = Properties.Resources.Keypad_Shift_On_four;
                five.Content = Properties.Resources.Keypad_Shift_On_five;
                six.Content = Properties.Resources.Keypad_Shift_On_six;
                seven.Content = Properties.Resources.Keypad_Shift_On_seven;
                eight.Content = Properties.Resources.Keypad_Shift_On_eight;
                nine.Content = Properties.Resources.Keypad_Shift_On_nine;
                zero.Content = Properties.Resources.Keypad_Shift_On_zero;

                q.Content = Properties.Resources.Keypad_Shift_On_q;
                w.Content = Properties.Resources.Keypad_Shift_On_w;
                e.Content = Properties.Resources.Keypad_Shift_On_e;
                r.Content = Properties.Resources.Keypad_Shift_On_r;
                t.Content = Properties.Resources.Keypad_Shift_On_t;
                y.Content = Properties.Resources.Keypad_Shift_On_y;
                u.Content = Properties.Resources.Keypad_Shift_On_u;
                i.Content = Properties.Resources.Keypad_Shift_On_i;
                o.Content = Properties.Resources.Keypad_Shift_On_o;
                p.Content = Properties.Resources.Keypad_Shift_On_p;

                a.Content = Properties.Resources.Keypad_Shift_On_A;
                s.Content = Properties.Resources.Keypad_Shift_On_s;
                d.Content = Properties.Resources.Keypad_Shift_On_d;
                f.Content = Properties.Resources.Keypad_Shift_On_f;
                g.Content = Properties.Resources.Keypad_Shift_On_g;
                h.Content = Properties.Resources.Keypad_Shift_On_h;
                j.Content = Properties.Resources.Keypad_Shift_On_j;
                k.Content = Properties.Resources.Keypad_Shift_On_k;
                l.Content = Properties.Resources.Keypad_Shift_On_l;
                colSimCol.Content = Properties.Resources.Keypad_Shift_On_colSimCol;

                z.Content = Properties.Resources.Keypad_Shift_On_z;
                x.Content = Properties.Resources.Keypad_Shift_On_x;
                c.Content = Properties.Resources.Keypad_Shift_On_c;
                v.Content = Properties.Resources.Keypad_Shift_On_v;
                b.Content = Properties.Resources.Keypad_Shift_On_b;
                n.Content = Properties.Resources.Keypad_Shift_On_n;
                m.Content = Properties.Resources.Keypad_Shift_On_m;
                coma.Content = Properties.Resources.Keypad_Shift_On_coma;
                dot.Content = Properties.Resources.Keypad_Shift_On_dot;
                Fslash.Content = Properties.Resources.Keypad_Shift_On_Fslash;
            }
            else
            {

                one.Content = Properties.Resources.Keypad_Shift_OFF_one;
                two.Content = Properties.Resources.Keypad_Shift_OFF_two;
                three.Content = Properties.Resources.Keypad_Shift_OFF_three;
                four.Content = Properties.Resources.Keypad_Shift_OFF_four;
                five.Content = Properties.Resources.Keypad_Shift_OFF_five;
                six.Content = Properties.Resources.Keypad_Shift_OFF_six;
                seven.Content = Properties.Resources.Keypad_Shift_OFF_seven;
                eight.Content = Properties.Resources.Keypad_Shift_OFF_eight;
                nine.Content = Properties.Resources.Keypad_Shift_OFF_nine;
                zero.Content = Properties.Resources.Keypad_Shift_OFF_zero;

                q.Content = Properties.Resources.Keypad_Shift_OFF_q;
                w.Content = Properties.Resources.Keypad_Shift_OFF_w;
                e.Content = Properties.Resources.Keypad_Shift_OFF_e;
                r.Content = Properties.Resources.Keypad_Shift_OFF_r;
                t.Content = Properties.Resources.Keypad_Shift_OFF_t;
                y.Content = Properties.Resources.Keypad_Shift_OFF_y;
                u.Content = Properties.Resources.Keypad_Shift_OFF_u;
                i.Content = Properties.Resources.Keypad_Shift_OFF_i;
                o.Content = Properties.Resources.Keypad_Shift_OFF_o;
                p.Content = Properties.Resources.Keypad_Shift_OFF_p;

                a.Content = Properties.Resources.Keypad_Shift_OFF_a;
                s.Content = Properties.Resources.Keypad_Shift_OFF_s;
                d.Content = Properties.Resources.Keypad_Shift_OFF_d;
                f.Content = Properties.Resources.Keypad_Shift_OFF_f;
                g.Content = Properties.Resources.Keypad_Shift_OFF_g;
                h.Content = Properties.Resources.Keypad_Shift_OFF_h;
                j.Content = Properties.Resources.Keypad_Shift_OFF_j;
                k.Content = Properties.Resources.Keypad_Shift_OFF_k;
                l.Content = Properties.Resources.Keypad_Shift_OFF_l;
                colSimCol.Content = Properties.Resources.Keypad_Shift_OFF_colSimCol;

                z.Content = Properties.Resources.Keypad_Shift_OFF_z;
                x.Content = Properties.Resources.Keypad_Shift_OFF_x;
                c.Content = Properties.Resources.Keypad_Shift_OFF_c;
                v.Content = Properties.Resources.Keypad_Shift_OFF_v;
                b.Content = Properties.Resources.Keypad_Shift_OFF_b;
                n.Content = Properties.Resources.Keypad_Shift_OFF_n;
                m.Content = Properties.Resources.Keypad_Shift_OFF_m;
                coma.Content = Properties.Resources.Keypad_Shift_OFF_coma;
                dot.Content = Properties.Resources.Keypad_Shift_OFF_dot;
                Fslash.Content = Properties.Resources.Keypad_Shift_OFF_Fslash;
            }
        }

        private void Button_EnterClick(object sender, RoutedEventArgs e)
        {
            // Stores the edited text before closing so the caller can read it after the window is
            // gone.
            ResultValue = TouchPadDisplay.Text;
            this.Close();
        }

        private void Button_CanceledClick(object sender, RoutedEventArgs e)
        {
            ResultValue = null;
            this.Close();
        }

        private void TouchPadDisplay_KeyDown(object sender, KeyEventArgs e)
        {
            // The Enter and Cancel handlers ignore their arguments, so they are called with nulls
            // to reuse the same close logic for Return and Escape.
            if (e.Key == Key.Return)
            {
                Button_EnterClick(null, null);
            }
            else if (e.Key == Key.Escape)
            {
                Button_CanceledClick(null, null);
            }
        }
    }
}
