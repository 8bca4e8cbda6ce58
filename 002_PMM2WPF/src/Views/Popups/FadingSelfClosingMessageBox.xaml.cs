/*
 * Shows a message over the application's main window, fades it out, then closes it by itself. A
 * timer started in the constructor ticks and counts up Counter. After the early ticks, each tick
 * lowers the background opacity, and at a fixed count the window closes. The OK button closes the
 * window early. The Closed handler stops the timer.
 */
using System.Windows;
using System.Windows.Threading;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for FadingSelfClosingMessageBox.xaml
    /// </summary>
    public partial class FadingSelfClosingMessageBox : Window
    {
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        private double OpacityValue = 1.0;

        private int Counter;

        public FadingSelfClosingMessageBox(string message)
        {
            Owner = (System.Windows.Application.Current as App).MainWindow;
            InitializeComponent();
            MessageLabel.Content = message;

            dispatcherTimer.Tick += new System.EventHandler(DispatcherTimer_Tick);
            // At 125 ms per tick, Counter reaches 25 on the 26th tick, so the window closes after
            // about 3.25 s.
            dispatcherTimer.Interval = new System.TimeSpan(0, 0, 0, 0, 125);
            dispatcherTimer.Start();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Postion message box proper placement
            Dispatcher.BeginInvoke(new System.Action(PlaceWindow), System.Windows.Threading.DispatcherPriority.Loaded);
        }

        /// <summary>
        /// This runs at Loaded priority so that ActualHeight is measured. For example, with an
        /// 800-high owner and a 200-high box, Top moves down by 200.
        /// </summary>
        private void PlaceWindow()
        {
            //Position Window
            Top += (Owner.ActualHeight / 2) - this.ActualHeight;
        }

        private void DispatcherTimer_Tick(object sender, System.EventArgs e)
        {
            // If Counter is >= 25, then about 3 seconds have passed and we can close the window.
            if (Counter >= 25)
            {
                Close();
            }
            else if (Counter > 8)
            {
                // We start fading out after about 1  seconds. 
                OpacityValue -= 0.04;
                // Fading runs while Counter is 9 through 24. That is 16 ticks, which take the
                // opacity from 1.0 to about 0.36 before the close.
                MainBackGround.Opacity = OpacityValue;
            }
            Counter++;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            dispatcherTimer.Stop();
            dispatcherTimer = null;
        }
    }
}
