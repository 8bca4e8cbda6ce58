using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace PelneRix
{
    /// <summary>
    /// The converter through which a form's tagged controls get their TagValue: converting a
    /// control gives it its TagValue, made on first use, and returns the text to show. UserForm
    /// runs every tagged control of a loaded form through it; a form can also bind a control to
    /// itself through it, e.g. Text="{Binding RelativeSource={RelativeSource Self}, Converter=...}".
    /// The TagValue hooks mouse capture rather than focus, because some control types (buttons,
    /// check boxes) never take focus when clicked.
    /// </summary>
    public class TagValueConverter : IValueConverter
    {
        /// <summary>
        /// A table cell's fields belong to its row, every other field to the form's single values.
        /// </summary>
        public static List<TagValue> GetVarList(Control control)
        {
            if (IsTable(control))
                return ((TableRow)control.DataContext).TagValues;
            return mg.ValueModel.SingleValues;
        }

        /// <summary>
        /// A control is a table cell when a table row is its DataContext.
        /// </summary>
        public static bool IsTable(Control control)
        {
            return control.DataContext is TableRow;
        }

        /// <summary>
        /// Tag names match case-insensitively, as script names do. No match returns null.
        /// </summary>
        public static TagValue GetTagValue(string tag, List<TagValue> varList)
        {
            return varList.FirstOrDefault(x => string.Equals(x.Tag, tag, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The field made for this very control, looked up in the list the control belongs to.
        /// </summary>
        public static TagValue GetTagValue(string tag, Control control)
        {
            return GetVarList(control).FirstOrDefault(x => x.IsMatch(control) && string.Equals(x.Tag, tag, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The tag name is the text before the first ';'.
        /// </summary>
        public static string ParseTag(string tagText)
        {
            return tagText.Split(';')[0];
        }

        /// <summary>
        /// value is a control with a Tag; anything else converts to null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Control control = value as Control;
            if (control == null || control.Tag == null)
                return null;
            TagValue tagValue = GetTagValue(ParseTag(control.Tag.ToString()), control);
            if (tagValue == null)
            {
                tagValue = new TagValue(control);
                // A tagged button is an image button: it shows the picture its Value picks from
                // its FILE list, in the Image that is its content.
                if (control is Button button)
                {
                    tagValue.m_Image = button.Content as Image ?? new Image();
                    button.Content = tagValue.m_Image;
                    if (File.Exists(tagValue.FileName))
                        tagValue.m_Image.Source = new BitmapImage(new Uri(tagValue.FileName));
                }
            }
            return tagValue.ValueStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
