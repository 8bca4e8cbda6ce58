/*
 * Drives a timer table of up to five rows and two value columns, built from the app's timer
 * configuration and live meter readings. Up to three enabled timers fill a single column. More
 * than that are split over two columns, filled down the left first and then the right. When any
 * enabled timer is in sequence mode, all configured timers are shown, in two columns. Row, label,
 * value and visibility bindings all derive from GetRowCount and from the ThereIsSequanceMode and
 * _EnabledTimersCount fields. Those fields are refreshed as a side effect of IsRowVisible and
 * GetRowCount, so results depend on which getters ran before.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using static PMM2.WPF.Classes.Settings.TimerConfigSettings;
using PMM2.WPF.LocalizationResources;

namespace PMM2.WPF.Views.Meter.ViewModel
{
    public class TimerTableViewModel : TableViewModel
    {
        private TimerConfigSettings _TimerConfig;
        /// <summary>
        /// This is the number of grid columns a label spans in single-column layout.
        /// </summary>
        private static readonly int SingleColLabelSpanVal = 5;
        /// <summary>
        /// This is cached by GetRowCount only in the non-sequence branch, and it is read by
        /// IsSingleCol and InitializeTimerTable.
        /// </summary>
        private int _EnabledTimersCount;
        /// <summary>
        /// This is set only by IsRowVisible. Until a RowNVisible getter runs, it keeps its last
        /// value, starting false.
        /// </summary>
        private bool ThereIsSequanceMode = false;
        private bool _ShowHeaders;

        public TimerTableViewModel(bool isDisplayed)
            : base(TableType.Timer, isDisplayed)
        {
            ShowHeaders = true;
            _TimerConfig = ((App)Application.Current).CommonCollections.ConfigSettings.TimerConfig;
            // Any change in the timer configuration re-announces every property with an empty
            // name, because all the table values derive from it.
            _TimerConfig.PropertyChanged += this.TimerConfig_PropertyChanged;
            TableAllowsReset = true;
        }
        private void TimerConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged(string.Empty);
        }
        //Properties for UI
        /// <summary>
        /// Set scale of row header font
        /// </summary>
        public double RowHeaderValueLabelScale { get => _HeaderValueLabelScale * 0.9; }
        /// <summary>
        /// Timer Table Used for startup
        /// </summary>
        public void InitializeTimerTable()
        {
            // Called for its side effect of refreshing _EnabledTimersCount. The returned row count
            // is not used here.
            GetRowCount();
            // Headers show only when at least one timer is enabled.
            ShowHeaders = _EnabledTimersCount > 0;            
            NotifyPropertyChanged(string.Empty);
        }
        private int GetRowCount()
        {
            // In sequence mode every configured timer counts, enabled or not, over two columns.
            // For example, 5 timers give 3 rows.
            if (ThereIsSequanceMode)
            {
                return (int)Math.Ceiling(_TimerConfig.Timers.Count / 2.0);
            }
            else
            {
                _EnabledTimersCount = _TimerConfig.Timers.Count(timer => timer.IsEnabled == true);
                if (_EnabledTimersCount <= 3)
                {
                    // Three or fewer enabled timers give one row each in a single column.
                    return _EnabledTimersCount;
                }
                else
                {
                    // More enabled timers are split over two columns. For example, 5 give 3 rows
                    // and 7 give 4 rows.
                    return (int)Math.Ceiling(_EnabledTimersCount / 2.0);
                }
            }
        }
        /// <summary>
        /// Rescans the configuration to set ThereIsSequanceMode, which the other helpers then read.
        /// In sequence mode every row is visible. Otherwise rows at or beyond the row count are
        /// hidden. For example, 2 enabled timers show rows 0 and 1 and hide rows 2 to 4.
        /// </summary>
        private Visibility IsRowVisible(int rowNdx)
        {
            ThereIsSequanceMode = false;
            for (int i = 0; i < _TimerConfig.Timers.Count; i++)
            {
                if (_TimerConfig.Timers[i].IsEnabled)
                    if (_TimerConfig.Timers[i].Mode == TimerMode.Sequence)
                    {
                        ThereIsSequanceMode = true;
                        break;
                    }
            }
            if (!ThereIsSequanceMode)
                if (GetRowCount() <= rowNdx)
                {
                    return Visibility.Hidden;
                }
            return Visibility.Visible;
        }

        private bool ConvertVisibilityToBool(Visibility visibility)
        {
            return visibility == Visibility.Visible;
        }
        private Visibility ConvertBoolToVisibility(bool isVisible)
        {
            if (isVisible)
            {
                return Visibility.Visible;
            }
            else
            {
                // Hidden keeps layout space; the separate row height properties collapse hidden
                // rows to zero.
                return Visibility.Hidden;
            }
        }
        private string GetTimerLabelString(int cellNdx)
        {
            Timer tmr = GetTimerForCell(cellNdx);
            string rslt = "";
            if (tmr != null)
            {
                // A single column allows names up to 20 characters. In two-column layout, names
                // are cut to 3 characters, so "Breaker" shows as "Bre".
                if (IsSingleCol())
                {
                    rslt = tmr.TimerName.Length > 20 ? (tmr.TimerName.Substring(0, 20) ?? "") : tmr.TimerName;
                }
                else
                {
                    rslt = tmr.TimerName.Length > 3 ? (tmr.TimerName.Substring(0, 3) ?? "") : tmr.TimerName;
                }
            }
            return rslt;
        }
        private string GetTimerString(int cellNdx)
        {
            Timer tmr = GetTimerForCell(cellNdx);
            string rslt = "";

            if (tmr != null)
            {
                // TimerNum is 1-based into ActiveMeterData.Timers. A missing index or a null
                // reading leaves the cell empty.
                if (ActiveMeterData.Timers.Count >= tmr.TimerNum && ActiveMeterData.Timers[tmr.TimerNum - 1] != null)
                {
                    double val = GetTimerUnitValue((double)ActiveMeterData.Timers[tmr.TimerNum - 1]);
                    rslt = FormatNumber(val);
                }
            }
            return rslt;
        }
        /// <summary>
        /// Format timer value
        /// </summary>
        /// <param name="formatDepth">number of recursions allowed</param>
        private string FormatNumber(double number, int formatDepth = 0)
        {
            // Format the number
            string formattedNumber;

            // The magnitude picks the decimal places, so longer integer parts get fewer decimals.
            // For example, 12.345678 gives 12.3457, 1234.567 gives 2 decimals, and 123456.7 gives
            // none. Grouping separators follow the current culture.
            double absValue = Math.Abs(number);

            if (absValue >= 100000)
            {
                formattedNumber = number.ToString("N0"); // Whole number formatting
            }
            else if (absValue >= 10000)
            {
                formattedNumber = number.ToString("N1"); // One decimal place
            }
            else if (absValue >= 1000)
            {
                formattedNumber = number.ToString("N2"); // Two decimal places
            }
            else if (absValue >= 100)
            {
                formattedNumber = number.ToString("N3"); // Three decimal place
            }
            else
            {
                formattedNumber = number.ToString("N4"); // four decimal places
            }

            // There have been occasions where the PMM sends in a large number of decimal places - this is an attempt
            // to fix these numbers in a simple way
            if (formatDepth == 0 && double.TryParse(formattedNumber, out var result2))
            {
                // Trace for 333.3333333333: N3 gives "333.333", which parses to 333.333. That
                // differs from the input, so 333.333 is formatted again once, at depth 1, which
                // stops any further recursion.
                if (result2 != number) // result2 would be what the number is formatted to
                {
                    // If you parse the formatted string and get a different number (such as 333.3333333333 becomes 333.3333)
                    // try formatting the READ NUMBER - as this may have the issue
                    formattedNumber = FormatNumber(result2, 1); // 1 recursion depth
                }
            }


            return formattedNumber;
        }
        /// <summary>
        /// Readings arrive in seconds. Milliseconds multiplies by 1000, so 0.05 s becomes 50.
        /// Cycles multiplies by the base frequency, so 0.05 s at 60 Hz becomes 3. Any other unit
        /// leaves seconds unchanged.
        /// </summary>
        private double GetTimerUnitValue(double secondsValue)
        {
            double result;
            result = secondsValue;
            if (_App.CommonCollections.ConfigSettings.TimerConfig.Unit == TimerUnit.Milliseconds)
            {
                result = result * 1000;
            }
            else if (_App.CommonCollections.ConfigSettings.TimerConfig.Unit == TimerUnit.Cycles)
            {
                result = GetUnitsInCycle(secondsValue);
            }
            return result;
        }

        public double GetUnitsInCycle(double secondsValue)
        {
            return secondsValue * ActiveMeterData.HarmonicsBaseFrequency;
        }
        /// <summary>
        /// Cells 0 to 4 form the left column and cells 5 to 9 the right, over a list sorted by
        /// TimerNum (all timers in sequence mode, only enabled ones otherwise). Left cells below
        /// the row count take the timer at the same index. Right cells continue from there at
        /// cellNdx - (5 - rowCount). For example, with 7 enabled timers and 4 rows, cells 0 to 3
        /// take timers 0 to 3, cells 5 to 7 take timers 4 to 6, and cells 4 and 8 stay null.
        /// </summary>
        private Timer GetTimerForCell(int cellNdx)
        {
            int timerCnt = GetRowCount();
            Timer rslt = null;
            List<Timer> Timers;
            if (ThereIsSequanceMode)
            {
                Timers = _TimerConfig.Timers.OrderBy(x => x.TimerNum).ToList();
            }
            else
            {
                Timers = _TimerConfig.Timers.Where(item => item.IsEnabled).OrderBy(item => item.TimerNum).ToList();
            }
            if (cellNdx < timerCnt && Timers.Count > cellNdx)
            {
                rslt = Timers[cellNdx];
            }
            else if (cellNdx >= 5)
            {
                int enbldTimerNdx = cellNdx - (5 - timerCnt);
                if (Timers.Count > enbldTimerNdx)
                {
                    rslt = Timers[cellNdx - (5 - timerCnt)];
                }
            }

            return rslt;
        }

        /// <summary>
        /// Sequence mode is always two columns. Otherwise this depends on the cached enabled count
        /// from the last GetRowCount call.
        /// </summary>
        private bool IsSingleCol()
        {
            if (ThereIsSequanceMode)
            {
                return false;
            }
            else
            {
                return _EnabledTimersCount <= 3;
            }
           
        }
        /// <summary>
        /// The fourth column is 60 px wide in two-column layout and collapsed to 0 in single-column
        /// layout.
        /// </summary>
        public GridLength ForthColWidth
        {
            get
            {
                if (!IsSingleCol())
                {
                    return new GridLength(60);
                }
                else
                {
                    return new GridLength(0);
                }
            }
        }
        public GridLength Row0DividerHeight
        {
            get
            {
                // The first divider is always 2 px. The other dividers follow their row's
                // visibility.
                return new GridLength(2);
            }
        }
        public GridLength Row1DividerHeight
        {
            get
            {
                if (!ConvertVisibilityToBool(Row1Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(2);
                }
            }
        }
        public GridLength Row2DividerHeight
        {
            get
            {
                if (!ConvertVisibilityToBool(Row2Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(2);
                }
            }
        }
        public GridLength Row3DividerHeight
        {
            get
            {
                if (!ConvertVisibilityToBool(Row3Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(2);
                }
            }
        }
        public GridLength Row4DividerHeight
        {
            get
            {
                if (!ConvertVisibilityToBool(Row4Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(2);
                }
            }
        }
        public GridLength Row0Height
        {
            get
            {
                if (!ConvertVisibilityToBool(Row0Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    // Visible rows share the remaining height equally as star sizes. Hidden rows
                    // take none.
                    return new GridLength(1, GridUnitType.Star);
                }
            }
        }
        public GridLength Row1Height
        {
            get
            {
                if (!ConvertVisibilityToBool(Row1Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(1, GridUnitType.Star);
                }
            }
        }
        public GridLength Row2Height
        {
            get
            {
                if (!ConvertVisibilityToBool(Row2Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(1, GridUnitType.Star);
                }
            }
        }
        public GridLength Row3Height
        {
            get
            {
                if (!ConvertVisibilityToBool(Row3Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(1, GridUnitType.Star);
                }
            }
        }
        public GridLength Row4Height
        {
            get
            {
                if (!ConvertVisibilityToBool(Row4Visible))
                {
                    return new GridLength(0);
                }
                else
                {
                    return new GridLength(1, GridUnitType.Star);
                }
            }
        }
        public Visibility Row0Visible
        {
            get
            {
                return IsRowVisible(0);
            }
        }
        public Visibility Row1Visible
        {
            get
            {
                return IsRowVisible(1);
            }
        }
        public Visibility Row2Visible
        {
            get
            {
                return IsRowVisible(2);
            }
        }
        public Visibility Row3Visible
        {
            get
            {
                return IsRowVisible(3);
            }
        }
        public Visibility Row4Visible
        {
            get
            {
                return IsRowVisible(4);
            }
        }
        public int DividersRowSpan
        {
            get
            {
                // This is twice the row count. For example, 3 rows give 6.
                return GetRowCount() * 2;
            }
        }
        public string MainTimerLabel
        {
            // The heading combines the localized timer caption with the unit description in
            // parentheses.
            get{ return AppResources.TimerTableViewModel_Timer + " (" + _App.CommonCollections.ConfigSettings.TimerConfig.Unit.GetDescription() + ")"; }
        }
        public string TimerLabel0Disp
        {
            get
            {
                return GetTimerLabelString(0);
            }
        }
        public string TimerLabel1Disp
        {
            get
            {
                return GetTimerLabelString(1);
            }
        }
        public string TimerLabel2Disp
        {
            get
            {
                return GetTimerLabelString(2);
            }
        }
        public string TimerLabel3Disp
        {
            get
            {
                return GetTimerLabelString(3);
            }
        }
        public string TimerLabel4Disp
        {
            get
            {
                return GetTimerLabelString(4);
            }
        }
        public string TimerLabel5Disp
        {
            get
            {
                return GetTimerLabelString(5);
            }
        }
        public string TimerLabel6Disp
        {
            get
            {
                return GetTimerLabelString(6);
            }
        }
        public string TimerLabel7Disp
        {
            get
            {
                return GetTimerLabelString(7);
            }
        }
        public string TimerLabel8Disp
        {
            get
            {
                return GetTimerLabelString(8);
            }
        }
        public string TimerLabel9Disp
        {
            get
            {
                return GetTimerLabelString(9);
            }
        }
        public string Timer0Disp
        {
            get
            {
                // In single-column layout, the left value cells stay empty, because Timer5Disp to
                // Timer7Disp show those values instead.
                if (!IsSingleCol())
                {
                    return GetTimerString(0);
                }
                else
                {
                    return "";
                    
                }
            }
        }
        public string Timer1Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(1);
                }
                else
                {
                    return "";

                }
            }
        }
        public string Timer2Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(2);
                }
                else
                {
                    return "";

                }
            }
        }
        public string Timer3Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(3);
                }
                else
                {
                    return "";

                }
            }
        }
        public string Timer4Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(4);
                }
                else
                {
                    return "";
                    
                }
            }
        }
        public string Timer5Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(5);
                }
                else
                {
                    // In single-column layout, cell 5 shows the first timer's value next to its
                    // label, which spans into that column. Without this remap, GetTimerForCell
                    // would return nothing for cell 5.
                    return GetTimerString(0);
                }
            }
        }
        public string Timer6Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(6);
                }
                else
                {
                    return GetTimerString(1);
                    
                }
            }
        }
        public string Timer7Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(7);
                }
                else
                {
                    return GetTimerString(2);
                }
            }
        }
        public string Timer8Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(8);
                }
                else
                {
                    // A single column holds at most three timers, so cells 8 and 9 have nothing to
                    // show.
                    return "";
                    
                }
            }
        }
        public string Timer9Disp
        {
            get
            {
                if (!IsSingleCol())
                {
                    return GetTimerString(9);
                }
                else
                {
                    return "";
                    
                }
            }
        }
        public bool ShowHeaders
        {
            get { return _ShowHeaders; }
            // The header and label visibilities below all read ShowHeaders, so their names are
            // raised with it. No equality check is made, so every assignment notifies.
            set
            {
                _ShowHeaders = value;
                NotifyPropertyChanged(nameof(ShowHeaders));
                NotifyPropertyChanged(nameof(ShowHeadersCol0));
                NotifyPropertyChanged(nameof(ShowHeadersCol1));
                NotifyPropertyChanged(nameof(ShowLabelCol0));
                NotifyPropertyChanged(nameof(ShowLabelCol1));
                NotifyPropertyChanged(nameof(ShowBorderCol0a));
                NotifyPropertyChanged(nameof(ShowBorderCol0b));
                NotifyPropertyChanged(nameof(ShowConfigCol1));
            }
        }
        public int SingleColLabelSpan
        {
            get
            {
                // A single column spans the label across 5 grid columns; two-column layout uses 1.
                return IsSingleCol() ? SingleColLabelSpanVal : 1;
            }
        }
        public Visibility ShowHeadersCol0
        {
            get
            {
                return ConvertBoolToVisibility(ShowHeaders);
            }
        }
        public Visibility ShowHeadersCol1
        {
            get
            {
                // The second header column appears only in two-column layout, and only when
                // headers are shown.
                return ConvertBoolToVisibility(ShowHeaders && !IsSingleCol());
            }
        }
        public Visibility ShowLabelCol0
        {
            get
            {
                return ConvertBoolToVisibility(ShowHeaders);
            }
        }
        public Visibility ShowLabelCol1
        {
            get
            {
                return ConvertBoolToVisibility(ShowHeaders && !IsSingleCol());
            }
        }
        public Visibility ShowBorderCol0a
        {
            get
            {
                return ConvertBoolToVisibility(ShowHeaders && !IsSingleCol());
            }
        }
        public Visibility ShowBorderCol0b
        {
            get
            {
                return ConvertBoolToVisibility(ShowHeaders && !IsSingleCol());
            }
        }
        public Visibility ShowConfigCol1
        {
            get
            {
                return ConvertBoolToVisibility(ShowHeaders);
            }
        }
    }
}
