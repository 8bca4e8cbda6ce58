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
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Selection is deferred to Background priority so it runs after the click that gave
            // focus, which would otherwise drop the selection.
            Dispatcher.BeginInvoke(new Action(() => { this.SelectAll(); }), DispatcherPriority.Background, null);
        }

        /// <summary>
        /// Touch always opens the pad. Mouse input opens it only when the on-screen keyboard
        /// setting is on.
        /// </summary>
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
            Popups.NumberPad mTempWindow = new Popups.NumberPad();
            // This blocks until the pad closes.
            mTempWindow.ShowDialog();
            // A result containing "discard" leaves the text as it was.
            if (!mTempWindow.ResultValue.Contains("discard"))
            {
                (e.Source as TextBox).Text = mTempWindow.ResultValue;
            }
            // LostFocus is raised by hand so handlers that commit on losing focus run after the
            // pad closes. Any exception is swallowed.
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

        private void ReturnValue(RoutedEventArgs e)
        {
            Popups.NumberPad mTempWindow = new Popups.NumberPad();
            mTempWindow.ShowDialog();
            if (!mTempWindow.ResultValue.Contains("discard"))
            {
                // A result that isn't a number leaves Value unchanged.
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
    /// <summary>
    /// Same flow as NumberPadTextBox, but with the full keyboard.
    /// </summary>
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
            // The keyboard opens with the current text. A null result leaves the text unchanged.
            Popups.OnScreenKeyBoard mTempWindow = new Popups.OnScreenKeyBoard((e.Source as TextBox).Text);
            mTempWindow.ShowDialog();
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
            // This string Tag hides the inherited object Tag. Code typed as FrameworkElement still
            // sees the base property.
            get { return (string)this.GetValue(TagProperty); }
            set { this.SetValue(TagProperty, value); }
        }
    }
}
