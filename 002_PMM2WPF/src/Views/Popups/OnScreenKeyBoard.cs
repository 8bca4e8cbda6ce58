/*
 * Edits a text value through on-screen buttons and hands the result back in ResultValue. The
 * constructor puts the given text in the display, labels the special keys from localized
 * resources, and calls SetContent once, which leaves the character keys showing their unshifted
 * labels. Clicks on character, Space, Backspace and Clear keys go through HandlerOfEvents, which
 * changes TouchPadDisplay.Text directly, and Shift only swaps the key labels. Enter, from the
 * button or the Return key, copies the text into ResultValue and closes the window; Cancel or
 * Escape sets it to null and closes, so ResultValue is meaningful only once the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace PMM2.WPF.Views.Popups {
    /// <summary>
    /// Interaction logic for OnScreenKeyBoard.xaml
    /// </summary>
    public partial class OnScreenKeyBoard : Window {
        /// <summary>
        /// Written only when the window closes: the display text on Enter, null on Cancel or
        /// Escape, so null tells a cancelled edit apart from a confirmed empty string.
        /// </summary>
        public string ResultValue;
        /// <summary>
        /// Starts true because SetContent flips it before reading it; the constructor's single call
        /// therefore leaves it false and shows the unshifted labels, and each Shift click flips it
        /// again.
        /// </summary>
        private bool ShiftON = true;

        public OnScreenKeyBoard(string content) {
            // The owner is the application's main window, which relies on Application.Current
            // being the App type with a MainWindow set.
            Owner = (Application.Current as App).MainWindow;
            InitializeComponent();
            // The passed text is the starting value, so confirming without any edits returns it
            // unchanged.
            TouchPadDisplay.Text = content;
            ShiftButton.Content = LocalizationResources.AppResources.KeyPad_Shift;
            BackspaceButton.Content = LocalizationResources.AppResources.Keypad_Backspace;
            SpaceButton.Content = LocalizationResources.AppResources.Keypad_Space;
            ClearButton.Content = LocalizationResources.AppResources.Keypad_Clear;
            // Has to run after InitializeComponent, because it writes to the named key buttons
            // that InitializeComponent creates.
            SetContent();
            TouchPadDisplay.Focus();
            // SelectAll is queued at ApplicationIdle instead of being called directly, so it runs
            // after the dispatcher has finished higher-priority work such as layout for the new
            // window; typing on a physical keyboard then replaces the whole starting text, while
            // on-screen keys still append to it because setting Text drops the selection.
            TouchPadDisplay.Dispatcher.BeginInvoke(new Action(() => TouchPadDisplay.SelectAll()), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Handles Click of button event
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            HandlerOfEvents(sender);
        }

        /// <summary>
        /// Handles Click of button event
        /// </summary>
        private void ShiftButton_Click(object sender, RoutedEventArgs e) {
            // Each click toggles between the two label sets, and character keys type whatever
            // label they show, so relabelling is all Shift has to do.
            SetContent();
        }

        /// <summary>
        /// Handles all the required operations to run On Screen KeyPad.
        /// </summary>
        /// <param name="sender"></param>
        private void HandlerOfEvents(object sender) {
            // Special keys are recognised by a substring of the button's Name, not by its label,
            // so they work whatever text the localized resources put on them.
            var key = (sender as System.Windows.Controls.Button).Name;
            if(key.Contains("BackspaceButton")) {
                var Content = TouchPadDisplay.Text;
                // On empty text Backspace does nothing and falls out of the method; for "abc" it
                // removes the last character, giving "ab".
                if(Content.Length > 0) {
                    TouchPadDisplay.Text = Content.Remove(Content.Length - 1, 1);
                    return;
                }
            }
            else if(key.Contains("SpaceButton")) {
                TouchPadDisplay.Text += " ";
                return;
            }
            else if(key.Contains("ClearButton")) {
                TouchPadDisplay.Text = "";
                return;
            }
            else {
                // Any other button types its own label: Content is cast to string and appended
                // only when it is exactly one character long, so "Q" adds Q while a longer label
                // is ignored.
                var newKey = (string)(sender as System.Windows.Controls.Button).Content;
                if(newKey.Length == 1) {
                    TouchPadDisplay.Text += newKey;
                    return;
                }
            }
        }

        /// <summary>
        /// Used to set content of Buttons on keyPad accrording to the status of shift button.
        /// </summary>
        private void SetContent() {
            // The flag is flipped first and then read, so its value after the call decides which
            // resource set is on the keys.
            ShiftON = !ShiftON;
            if(ShiftON) {
                // Every key takes its label from the shift-on resources here and from the matching
                // OFF resources below; both branches must list the same buttons, or a key keeps
                // whatever label it had before.
                one.Content = LocalizationResources.AppResources.Keypad_Shift_On_one;
                two.Content = LocalizationResources.AppResources.Keypad_Shift_On_two;
                three.Content = LocalizationResources.AppResources.Keypad_Shift_On_three;
                four.Content = LocalizationResources.AppResources.Keypad_Shift_On_four;
                five.Content = LocalizationResources.AppResources.Keypad_Shift_On_five;
                six.Content = LocalizationResources.AppResources.Keypad_Shift_On_six;
                seven.Content = LocalizationResources.AppResources.Keypad_Shift_On_seven;
                eight.Content = LocalizationResources.AppResources.Keypad_Shift_On_eight;
                nine.Content = LocalizationResources.AppResources.Keypad_Shift_On_nine;
                zero.Content = LocalizationResources.AppResources.Keypad_Shift_On_zero;
                q.Content = LocalizationResources.AppResources.Keypad_Shift_On_q;
                w.Content = LocalizationResources.AppResources.Keypad_Shift_On_w;
                e.Content = LocalizationResources.AppResources.Keypad_Shift_On_e;
                r.Content = LocalizationResources.AppResources.Keypad_Shift_On_r;
                t.Content = LocalizationResources.AppResources.Keypad_Shift_On_t;
                y.Content = LocalizationResources.AppResources.Keypad_Shift_On_y;
                u.Content = LocalizationResources.AppResources.Keypad_Shift_On_u;
                i.Content = LocalizationResources.AppResources.Keypad_Shift_On_i;
                o.Content = LocalizationResources.AppResources.Keypad_Shift_On_o;
                p.Content = LocalizationResources.AppResources.Keypad_Shift_On_p;
                a.Content = LocalizationResources.AppResources.Keypad_Shift_On_A;
                s.Content = LocalizationResources.AppResources.Keypad_Shift_On_s;
                d.Content = LocalizationResources.AppResources.Keypad_Shift_On_d;
                f.Content = LocalizationResources.AppResources.Keypad_Shift_On_f;
                g.Content = LocalizationResources.AppResources.Keypad_Shift_On_g;
                h.Content = LocalizationResources.AppResources.Keypad_Shift_On_h;
                j.Content = LocalizationResources.AppResources.Keypad_Shift_On_j;
                k.Content = LocalizationResources.AppResources.Keypad_Shift_On_k;
                l.Content = LocalizationResources.AppResources.Keypad_Shift_On_l;
                colSimCol.Content = LocalizationResources.AppResources.Keypad_Shift_On_colSimCol;
                z.Content = LocalizationResources.AppResources.Keypad_Shift_On_z;
                x.Content = LocalizationResources.AppResources.Keypad_Shift_On_x;
                c.Content = LocalizationResources.AppResources.Keypad_Shift_On_c;
                v.Content = LocalizationResources.AppResources.Keypad_Shift_On_v;
                b.Content = LocalizationResources.AppResources.Keypad_Shift_On_b;
                n.Content = LocalizationResources.AppResources.Keypad_Shift_On_n;
                m.Content = LocalizationResources.AppResources.Keypad_Shift_On_m;
                coma.Content = LocalizationResources.AppResources.Keypad_Shift_On_coma;
                dot.Content = LocalizationResources.AppResources.Keypad_Shift_On_dot;
                Fslash.Content = LocalizationResources.AppResources.Keypad_Shift_On_Fslash;
            }
            else {
                one.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_one;
                two.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_two;
                three.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_three;
                four.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_four;
                five.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_five;
                six.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_six;
                seven.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_seven;
                eight.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_eight;
                nine.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_nine;
                zero.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_zero;
                q.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_q;
                w.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_w;
                e.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_e;
                r.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_r;
                t.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_t;
                y.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_y;
                u.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_u;
                i.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_i;
                o.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_o;
                p.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_p;
                a.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_a;
                s.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_s;
                d.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_d;
                f.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_f;
                g.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_g;
                h.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_h;
                j.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_j;
                k.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_k;
                l.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_l;
                colSimCol.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_colSimCol;
                z.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_z;
                x.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_x;
                c.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_c;
                v.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_v;
                b.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_b;
                n.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_n;
                m.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_m;
                coma.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_coma;
                dot.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_dot;
                Fslash.Content = LocalizationResources.AppResources.Keypad_Shift_OFF_Fslash;
            }
        }

        /// <summary>
        /// Handles Click of button_enter event.
        /// </summary>
        private void Button_EnterClick(object sender, RoutedEventArgs e) {
            // The text is copied before Close, so ResultValue is already set by the time the
            // window has closed.
            ResultValue = TouchPadDisplay.Text;
            Close();
        }

        /// <summary>
        /// Handles Click of button_Canceled event.
        /// </summary>
        private void Button_CanceledClick(object sender, RoutedEventArgs e) {
            // Null marks a cancellation, as distinct from an empty string confirmed with Enter.
            ResultValue = null;
            Close();
        }

        /// <summary>
        /// Lets a physical keyboard confirm or cancel: Return acts like the Enter button and Escape
        /// like Cancel, and nulls are passed because neither handler reads its arguments.
        /// </summary>
        private void TouchPadDisplay_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return){
                Button_EnterClick(null, null);
            }
            if (e.Key == Key.Escape){
                Button_CanceledClick(null, null);
            }
        }
    }
}
