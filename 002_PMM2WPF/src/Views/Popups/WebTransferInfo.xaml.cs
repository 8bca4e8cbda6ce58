using System;
using System.Windows;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.ViewModels;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for WebTransferInfo.xaml
    /// </summary>
    /// 
    //Window showing the Current IP and PORT for user to point the client on another machine to reaquire off this server.
    public partial class WebTransferInfo : Window
    {
        public WebTransferInfo(Window owner = null, double topOfOwnerOffset = 90, double rightInOwnerOffSet = 30)
        {
            var App = Application.Current as App;

            InitializeComponent();

            Owner = owner ?? Application.Current.MainWindow;
            // Assumes the window is 600 wide and puts its right edge rightInOwnerOffSet inside the
            // owner's right edge. For example, an owner at Left 0 and Width 1024 with the default
            // offset gives Left = 1024 − 630 = 394.
            Left = Owner.Left + Owner.Width - (rightInOwnerOffSet + 600);
            Top = Owner.Top + topOfOwnerOffset;

            var ipAddressString = App.CommonCollections.SystemInfoVM.WebserverIPAddress;

            TextBlock_Main.Text = AppResources.WebTransferInfo_typeThisInfo + Environment.NewLine + ipAddressString;
        }

        private void ButtonCancel_Clicked(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
