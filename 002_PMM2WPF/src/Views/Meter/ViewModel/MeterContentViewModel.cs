/*
 * Backs the meter screen with battery status, record and freeze button images, and a clock.
 * MeterData changes are forwarded under their own property names. The battery properties derive
 * from MeterData.BatteryData, and a one-second timer re-announces Date and Time so the clock text
 * stays current. Replacing Data moves the event subscription and refreshes every binding.
 */
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.LocalizationResources;
using System;
using System.ComponentModel;
using PMM2.WPF.MeterDataModel;
using System.Windows;
using System.Timers;

namespace PMM2.WPF.Views.Meter.ViewModel
{
    public class MeterContentViewModel : NotifyPropertyChangedBase
    {
        private string _RecordButtonImageSource;
        private string _FreezeButtonImageSource;
        private MeterData _Data;
        /// <summary>
        /// This timer starts in the constructor and keeps running for the life of the view model.
        /// </summary>
        protected System.Timers.Timer _NotifyTimer;
        public string RecordButtonImageSource
        {
            get => _RecordButtonImageSource;
            set
            {
                _RecordButtonImageSource = value;
                NotifyPropertyChanged(nameof(RecordButtonImageSource));
            }
        }
        public string FreezeButtonImageSource
        {
            get => _FreezeButtonImageSource;
            set
            {
                _FreezeButtonImageSource = value;
                NotifyPropertyChanged(nameof(FreezeButtonImageSource));
            }
        }        
        public MeterData Data
        {
            get => _Data;
            set
            {
                if (_Data != null)
                {
                    _Data.PropertyChanged -= NotifyHandler;
                }
                _Data = value;
                if (_Data != null)
                {
                    _Data.PropertyChanged += NotifyHandler;
                }
                // An empty name makes bindings re-read all properties, because the derived battery
                // values now come from a different instance.
                NotifyPropertyChanged("");
            }
        }
        /// <summary>
        /// The incoming name is forwarded unchanged, so derived properties such as ChargePercent
        /// refresh only when MeterData raises a matching name or an empty one.
        /// </summary>
        private void NotifyHandler(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }
        /// <summary>
        /// Clamps the charge into the range 1 to 100. For example, 0 and 0.5 both give 1, 150 gives
        /// 100, and 42.5 passes through.
        /// </summary>
        public double ChargePercent
        {
            get
            {
                if (Data.BatteryData.PercentCharged <= 1.0)
                {
                    return 1.0;
                }
                else if (Data.BatteryData.PercentCharged >= 100.0)
                {
                    return 100.0;
                }
                else
                {
                    return Data.BatteryData.PercentCharged;
                }
            }
        }
        public Visibility IsChargingVisible
        {
            get
            {
                if(!IsCharging)
                {
                    // Hidden rather than Collapsed, so the indicator keeps its layout space when
                    // it is not shown.
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }
        public Visibility IsOverTempVisible
        {
            get
            {
                if (!IsOverTemperature)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }
        public bool IsCharging
        {
            get
            {
                return Data.BatteryData.IsCharging;
            }
        }
        public bool IsOverTemperature
        {
            get
            {
                // The limit is strictly greater than 67 °C, so exactly 67 does not count as over
                // temperature.
                return Data.BatteryData.TemperatureC>67;
            }
        }
        /// <summary>
        /// These are computed on each read from the local clock, using the current culture's short
        /// time and short date patterns.
        /// </summary>
        public string Time { get { return DateTime.Now.ToString("t"); } }
        public string Date { get { return DateTime.Now.ToString("d"); } }

        public MeterContentViewModel()
        {
            // Data is assigned through its setter so the PropertyChanged subscription is attached.
            Data = new MeterData(4, 2, 10);
            RecordButtonImageSource = ConstantsCollection.RecordButtonPlayImage;
            FreezeButtonImageSource = ConstantsCollection.FreezeButtonStartImage;
            _NotifyTimer = new System.Timers.Timer();
            _NotifyTimer.Elapsed += NotifyTimer_Elapsed;
            // The interval is 1000 ms. A System.Timers.Timer raises Elapsed on a thread-pool
            // thread, not the UI thread.
            _NotifyTimer.Interval = 1000;
            _NotifyTimer.Start();
        }

        /// <summary>
        /// Only Date and Time are raised here; this is what makes the clock text advance.
        /// </summary>
        private void NotifyTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            NotifyPropertyChanged("Date");
            NotifyPropertyChanged("Time");
        }
    }
}
