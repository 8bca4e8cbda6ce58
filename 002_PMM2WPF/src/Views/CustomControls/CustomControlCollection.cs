/*
 * Defines touch-friendly text boxes that take their input from modal popup pads, plus a button
 * with a string Tag. The three text boxes work the same way: gaining focus selects all text, a
 * touch always opens a pad, and a mouse press opens the pad only when the app's on-screen keyboard
 * setting is on (otherwise it just takes focus). After the pad closes, ReturnValue writes the
 * accepted result to the event source and raises LostFocus on it, so LostFocus handlers run after
 * every pad session. The three differ in which pad they open and which results they accept.
 */
namespace PMM2.WPF.Views.CustomControls
{
    using Syncfusion.Windows.Shared;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;


    /// <summary>
    /// This textbox autoselects when it gets focus
    /// </summary>
    class NumberPadTextBox : TextBox
    {
        #region Number pad options
        /// <summary>
        /// Set from XAML (TimePicker). The header titles the pad. Above zero, ButtonNumberOfChars
        /// discards a longer result. With ButtonMaxIntValue above ButtonMinIntValue, a result that
        /// is not a whole number in that range is discarded. Bottom opens the pad under the box,
        /// and LargeButtonPad shows it at one and a half times its size.
        /// </summary>
        public int ButtonNumberOfChars { get; set; }
        public int ButtonMaxIntValue { get; set; }
        public int ButtonMinIntValue { get; set; }
        public string TextBoxHeaderText { get; set; }
        public bool LargeButtonPad { get; set; }
        public System.Windows.Controls.Primitives.PlacementMode PositionOfPopup { get; set; }
        #endregion

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Queuing SelectAll at Background priority runs it after the input work already
            // queued, so the caret placed by the click that gave focus does not undo the
            // selection.
            Dispatcher.BeginInvoke(new Action(() => { this.SelectAll(); }), DispatcherPriority.Background, null);
        }

        protected override void OnTouchDown(TouchEventArgs e)
        {
            base.OnTouchDown(e);
            // A touch opens the pad whatever the on-screen keyboard setting is.
            ReturnValue(e);
        }
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            App _App = Application.Current as App;
            if (_App.CommonCollections.UsingOnScreenKeyboard)
            {
                ReturnValue(e);
            }
            else
            {
                // Without the on-screen keyboard the box only takes focus, and OnGotFocus then
                // selects its text.
                Focus();
            }
        }

        private void ReturnValue(RoutedEventArgs e)
        {
            // A new pad window is built for every press, so no result carries over from an earlier
            // session.
            Popups.NumberPad mTempWindow = new Popups.NumberPad();
            if (TextBoxHeaderText != null)
                mTempWindow.Title = TextBoxHeaderText;
            // LayoutTransform also enlarges the measured size, unlike RenderTransform, so the
            // surrounding layout makes room for the scaled pad.
            if (LargeButtonPad && mTempWindow.Content is FrameworkElement padContent)
                padContent.LayoutTransform = new System.Windows.Media.ScaleTransform(1.5, 1.5);
            // The pad's top-left corner goes at the box's bottom-left corner. At 150% scaling, a
            // corner at screen pixel (300, 450) becomes (200, 300) in window units.
            if (PositionOfPopup == System.Windows.Controls.Primitives.PlacementMode.Bottom)
            {
                // Window coordinates are device independent, screen points are in pixels.
                Point below = PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.Transform(PointToScreen(new Point(0, ActualHeight)));
                // Manual startup location makes the window honour Left and Top instead of choosing
                // its own start position.
                mTempWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                mTempWindow.Left = below.X;
                mTempWindow.Top = below.Y;
            }
            // ShowDialog blocks until the pad closes, so ResultValue is read only after the user
            // has finished.
            mTempWindow.ShowDialog();
            string result = mTempWindow.ResultValue;
            // A limit of 0 turns the length check off; with a limit of 2, a result of "123" is too
            // long.
            bool tooLong = ButtonNumberOfChars > 0 && result.Length > ButtonNumberOfChars;
            // Setting Max equal to Min (both 0 by default) turns the range check off. With Min 0
            // and Max 59, "60" fails the range and "abc" fails to parse, so both are rejected.
            bool outOfRange = ButtonMaxIntValue > ButtonMinIntValue
                && !(int.TryParse(result, out int value) && value >= ButtonMinIntValue && value <= ButtonMaxIntValue);
            // A result containing "discard", too long or out of range leaves the text as it was.
            if (!result.Contains("discard") && !tooLong && !outOfRange)
            {
                (e.Source as TextBox).Text = mTempWindow.ResultValue;
            }
            // LostFocus is raised even when the result was rejected. Any exception thrown while
            // raising it, or by its handlers, is swallowed.
            try
            {
                (e.Source as TextBox).RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent, e.Source));
            }
            catch
            {
                //do nothing
            }

        }
    }
    /// <summary>
    /// This textbox autoselects when it gets focus
    /// </summary>
    public class PmmNumericTextBox : DoubleTextBox
    {
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            Dispatcher.BeginInvoke(new Action(() => { this.SelectAll(); }), DispatcherPriority.Background, null);
        }

        protected override void OnTouchDown(TouchEventArgs e)
        {
            base.OnTouchDown(e);
            ReturnValue(e);
        }
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            App _App = Application.Current as App;
            if (_App.CommonCollections.UsingOnScreenKeyboard)
            {
                ReturnValue(e);
            }
            else
            {
                Focus();
            }
        }

        /// <summary>
        /// Uses the same number pad, but without title, sizing, placement, length or range options.
        /// </summary>
        private void ReturnValue(RoutedEventArgs e)
        {
            Popups.NumberPad mTempWindow = new Popups.NumberPad();
            mTempWindow.ShowDialog();
            if (!mTempWindow.ResultValue.Contains("discard"))
            {
                // The result is only written when the pad reports it as a double. It goes into the
                // numeric Value rather than into Text.
                if (mTempWindow.ResultIsDouble())
                {
                    (e.Source as DoubleTextBox).Value = mTempWindow.GetResultAsDouble();
                }
            }
            try
            {
                (e.Source as DoubleTextBox).RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent, e.Source));
            }
            catch
            {
                //do nothing
            }

        }
    }
    class PmmTextBox : TextBox
    {
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            Dispatcher.BeginInvoke(new Action(() => { this.SelectAll(); }), DispatcherPriority.Background, null);
        }

        protected override void OnTouchDown(TouchEventArgs e)
        {
            base.OnTouchDown(e);
            ReturnValue(e);
        }
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            App _App = Application.Current as App;
            if (_App.CommonCollections.UsingOnScreenKeyboard)
            {
                ReturnValue(e);
            }
            else
            {
                Focus();
            }
        }

        private void ReturnValue(RoutedEventArgs e)
        {
            // The keyboard opens with the box's current text, so the user edits that text rather
            // than starting over.
            Popups.OnScreenKeyBoard mTempWindow = new Popups.OnScreenKeyBoard((e.Source as TextBox).Text);
            mTempWindow.ShowDialog();
            // A null result leaves the text as it was; any other string replaces it, including an
            // empty one.
            if (mTempWindow.ResultValue != null)
            {
                (e.Source as TextBox).Text = mTempWindow.ResultValue;
            }
            try
            {
                (e.Source as TextBox).RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent, e.Source));
            }
            catch
            {
                //do nothing
            }
        }
    }

    /// <summary>
    /// This button has a string tag
    /// </summary>
    public class TaggedButton : Button
    {
        /// <summary>
        /// Identified the Tag DependancyProperty 
        /// </summary>
        public static readonly DependencyProperty TagProperty = DependencyProperty.Register("Tag", typeof(String), typeof(TaggedButton), null);

        /// <summary>
        /// Gets or sets the value assigned to the Tag Dependancy Property
        /// </summary>
        public string Tag
        {
            // Declaring Tag here hides the inherited object-typed Tag, so code holding a
            // TaggedButton reference reads and writes this string property. It was registered with
            // no metadata, so it defaults to null.
            get { return (string)this.GetValue(TagProperty); }
            set { this.SetValue(TagProperty, value); }
        }
    }
}
