/*
 * Window for choosing a future date and time, defaulting to one hour from now with seconds at
 * zero. The date picker, the AM/PM combo box and the Hour, Minute and Second setters all route
 * through SetSelectedTime. That method rebuilds _SelectedTime from the controls and writes it into
 * the confirm button's text. Confirming raises TimePickerTimeSet with that value and closes;
 * cancelling closes without raising it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;

namespace PMM2.WPF.Views.Popups
{
    /// <summary>
    /// Interaction logic for TimePicker.xaml
    /// </summary>
    public partial class TimePicker
    {

        public delegate void TimeHasBeenSet(DateTime dateTime);
        public event TimeHasBeenSet TimePickerTimeSet;

        private DateTime _SelectedTime;
        public DateTime SelectedTime
        {
            get => _SelectedTime;
            set
            {
                // The assigned value survives only as a fallback date. SetSelectedTime rebuilds it
                // at once from the controls, replacing its time of day.
                _SelectedTime = value;
                SetSelectedTime();
            }
        }

        private int _Hour;

        public int Hour
        {
            // In 12-hour mode, hours above 12 are shown minus 12, so 15 reads as 3. Hours 0
            // through 12 pass through unchanged.
            get => HourFormatIs24 ? _Hour : _Hour <= 12 ? _Hour : _Hour - 12;
            set
            {
                _Hour = value;
                SetSelectedTime();
            }
        }

        private int _Minute;

        public int Minute
        {
            get => _Minute; set
            {
                _Minute = value;
                SetSelectedTime();
            }

        }

        private int _Second;

        public int Second
        {
            get => _Second; set
            {
                _Second = value;
                SetSelectedTime();
            }
        }

        private readonly string[] HourFormat = { "AM", "PM" };
        private readonly bool HourFormatIs24;

        public TimePicker(Window owner)
        {
            InitializeComponent();

            Owner = owner;
            this.Height = owner.ActualHeight > 350 ? owner.ActualHeight : 350;
            this.Width = owner.ActualWidth;
            _SelectedTime = DateTime.Now.AddHours(1);
            _Hour = _SelectedTime.Hour;
            _Minute = _SelectedTime.Minute;
            _Second = 0;
            // A culture with no AM/PM designator formats tt as empty, which selects 24-hour mode.
            HourFormatIs24 = string.IsNullOrWhiteSpace(_SelectedTime.ToString("tt"));
            this.DataContext = this;
            // Dates before today fall outside the picker's display range.
            StartTimeDatePicker.DisplayDateStart = DateTime.Now;
            StartTimeDatePicker.SelectedDate = _SelectedTime.Date;
            if (HourFormatIs24)
            {
                HourFormatComboBox.Visibility = Visibility.Hidden;
                SetSelectedTime();
            }
            else
            {
                HourFormatComboBox.ItemsSource = HourFormat;
                HourFormatComboBox.SelectedItem = _SelectedTime.ToString("tt");
            }
            // Subscribed last: until the AM/PM is selected, SetSelectedTime reads the hour wrong.
            StartTimeDatePicker.SelectedDateChanged += (sender, e) => SetSelectedTime();
        }

        private void SetSelectedTime()
        {
            // Skips the rebuild while the combo box field is still unassigned.
            if (HourFormatComboBox != null)
            {
                var tempHour = Hour;
                if (!HourFormatIs24 && !string.IsNullOrEmpty(HourFormatComboBox.SelectedItem as string))
                {
                    // PM adds 12 except at 12, and AM turns 12 into 0. So 3 with PM becomes 15, 12
                    // with AM becomes 0, and 12 with PM stays 12.
                    if (HourFormatComboBox.SelectedItem.Equals("PM"))
                    {
                        if (tempHour != 12)
                        {
                            tempHour += 12;
                        }
                    }
                    else if (HourFormatComboBox.SelectedItem.Equals("AM") && tempHour == 12)
                    {
                        tempHour = 0;
                    }
                }

                // If no date is selected, the date of the current value is kept.
                _SelectedTime = (StartTimeDatePicker.SelectedDate ?? SelectedTime).Date + new TimeSpan(tempHour, _Minute, _Second);
                StartAtSetTimeButton.Text = $"{AppResources.TimePicker_SelectedTime}{Environment.NewLine}{_SelectedTime:G}";
            }

        }

        private void HourFormatComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetSelectedTime();
        }

        private void StartAtSetTimeButton_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the chosen time goes nowhere; the window closes either way.
            TimePickerTimeSet?.Invoke(_SelectedTime);
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
