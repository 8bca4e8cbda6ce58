/*
 * Shows a view model's file items in a list window and reports the choice only through the view
 * model's SelectedItem. Picking a row sets it, Cancel sets it to null, and Select just closes the
 * window, leaving whatever the last pick was.
 */
using PMM2.WPF.Classes.Helpers;
using Newtonsoft.Json;
using System;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Drawing;

namespace PMM2.WPF.Views.CustomUserForms
{
    /// <summary>
    /// Interaction logic for CustomFormFilePickerPopup.xaml
    /// </summary>
    public partial class CustomFormFilePickerPopup : Window
    {
        CustomFormPickerViewModel _ManageCustomFormVM;

        public CustomFormFilePickerPopup(CustomFormPickerViewModel manageCustomFormVM, double minHeight = 450, double minWidth = 450)
        {
            MinHeight = minHeight;
            MinWidth = minWidth;
            Owner = (System.Windows.Application.Current as App).MainWindow;
            _ManageCustomFormVM = manageCustomFormVM;
            InitializeComponent();
            Toplabel.Content = LocalizationResources.AppResources.ConnectionScreenPopup_Name_Label;
            // Binds to the view model's list, which the view model's constructor has already
            // sorted by DisplayText.
            CustomFormFilePickerListView.ItemsSource = _ManageCustomFormVM.ListItems; 
        }

        #region Click Event Handlers

        /// <summary>
        /// If no row was ever picked, SelectedItem is still the null the view model starts with.
        /// </summary>
        private void ButtonSelect_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            // clear the selected item to indicate that no choice was made
            _ManageCustomFormVM.SelectedItem = null;
            Close();
        }

        /// <summary>
        /// Only the first added item is taken; a deselection with nothing added leaves SelectedItem
        /// on the old item.
        /// </summary>
        private void CustomFormFilePickerListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                var newItem = e.AddedItems[0] as FilePickerItem;
                if (newItem != null)
                {
                    this._ManageCustomFormVM.SelectedItem = newItem;
                }
            }
            if (e.RemovedItems.Count > 0)
            {
                var oldItem = e.RemovedItems[0] as FilePickerItem;

                // Returns the row that lost selection to black, the color every FilePickerItem
                // starts with.
                oldItem.TextColor = new AutoColor(System.Drawing.Color.Black);
            }
        }
        #endregion
    }
}
