/*
 * Carries the picker's title, folder path, items and result; SelectedItem starts null and is set
 * or cleared by the popup.
 */
using PMM2.WPF.Classes.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace PMM2.WPF.Views.CustomUserForms
{
    public class CustomFormPickerViewModel
    {
        public string PopupTitle { get; set; }

        public string FolderPath { get; set; }

        public List<FilePickerItem> ListItems { get; set; }

        public FilePickerItem SelectedItem { get; set; }

        public CustomFormPickerViewModel(string title, string path, List<FilePickerItem> items)
        {
            PopupTitle = title;
            FolderPath = path;
            // OrderBy builds a new list, so the caller's list keeps its order, and items with
            // equal DisplayText keep their input order.
            ListItems = items.OrderBy(i => i.DisplayText).ToList();
            SelectedItem = null;
        }
    }
}
