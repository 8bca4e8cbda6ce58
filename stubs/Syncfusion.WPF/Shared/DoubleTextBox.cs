// Stand-in for the Syncfusion WPF suite (written from the callers in 002): the number text box.
// A plain TextBox whose Value and Text are kept in step.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Shared
{
    /// <summary>
    /// A text box holding a number. Value is null while the box is empty; text that is not a
    /// number leaves Value as it was.
    /// </summary>
    public class DoubleTextBox : TextBox
    {
        #region Fields

        /// <summary>
        /// Set while one of Value and Text is written from the other, so they don't chase each other.
        /// </summary>
        private bool m_Synchronizing;

        #endregion

        #region Value

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double?), typeof(DoubleTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Writes the new value into Text, e.g. 30 as "30" and 2.5 as "2.5" in the current culture.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DoubleTextBox box = (DoubleTextBox)d;
            if (box.m_Synchronizing)
                return;
            box.m_Synchronizing = true;
            try
            {
                double? value = (double?)e.NewValue;
                box.Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
            }
            finally
            {
                box.m_Synchronizing = false;
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Reads typed text back into Value.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (m_Synchronizing)
                return;
            m_Synchronizing = true;
            try
            {
                if (string.IsNullOrWhiteSpace(Text))
                    Value = null;
                else if (double.TryParse(Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double value))
                    Value = value;
            }
            finally
            {
                m_Synchronizing = false;
            }
        }

        #endregion
    }
}
