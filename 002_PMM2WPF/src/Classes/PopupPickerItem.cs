/*
 * Holds one entry of a popup picker: its display text, an object carried for the caller, font
 * size, spacing and a background colour. Only the background colour raises a change notification,
 * so bindings see the other properties only as they were when first read. The constructor starts
 * the background at the shared default button colour.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using System.Drawing;
using System.Windows;

namespace PMM2.WPF.Classes
{
    public class PopupPickerItem : NotifyPropertyChangedBase
    {
        public string DisplayText { get; set; }
        public object ExtraProperties { get; set; }
        public int ItemFontSize { get; set; }
        public Thickness ItemSpacing { get; set; }

        /// <summary>
        /// A System.Drawing colour, since that namespace supplies Color here.
        /// </summary>
        private Color _ItemBackgroundColor;
        public Color ItemBackgroundColor
        {
            get
            {
                return _ItemBackgroundColor;
            }
            set
            {
                _ItemBackgroundColor = value;
                NotifyPropertyChanged(nameof(ItemBackgroundColor));
            }
        }

        public PopupPickerItem(string displayText, object extraProps, int fontSize, Thickness itemSpacing)
        {
            DisplayText = displayText;
            ExtraProperties = extraProps;
            ItemFontSize = fontSize;
            ItemSpacing = itemSpacing;
            ItemBackgroundColor = ConstantsCollection.DefaultButtonBackground;
        }

        
    }
}
