/*
 * Shows a modal popup that only closes through its button, offered as a helper that blocks its
 * caller until the popup is dismissed.
 */
using System.Windows;
using System.Windows.Controls;

namespace PMM2.WPF.Views.Popups {
    /// <summary>
    /// Interaction logic for RemotePopupWindow.xaml
    /// </summary>
    public partial class RemotePopupWindow : Window {
        public RemotePopupWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Close button event hadler.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Invoke runs synchronously on the application's dispatcher and ShowDialog is modal, so
        /// any thread calling this waits until the popup closes.
        /// </summary>
        public static void BlockingPopup() {
            Application.Current.Dispatcher.Invoke(() => {
                var dialog = new RemotePopupWindow();
                dialog.ShowDialog();
            });
        }
    }
}
