/*
 * One picker row: display text, an untyped payload, and a text color whose setter raises a change
 * notification so a bound view can restyle the row.
 */
using PMM2.WPF.Classes.Helpers;
using System;
using System.Drawing;

namespace PMM2.WPF.Views.CustomUserForms
{
    public class FilePickerItem : NotifyPropertyChangedBase
    {
        private AutoColor _TextColor;
        public string DisplayText { get; set; }

        public Object ItemProperties { get; set; }

        public AutoColor TextColor
        {
            get { return _TextColor; }
            set { _TextColor = value; NotifyPropertyChanged(nameof(TextColor)); }
        }

        public FilePickerItem(string text, object itemProps)
        {
            DisplayText = text;
            ItemProperties = itemProps;

            // Black is also the color the popup restores when a row loses selection.
            TextColor = new AutoColor(System.Drawing.Color.Black);
        }
    }
}
