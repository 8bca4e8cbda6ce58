/*
 * Turns one meter reading into a bindable table. The constructor fixes the table kind, row header
 * colours, title, phase labels and third-column width. Each grid cell, superscript, subscript and
 * CT flag is a getter that is worked out on demand from the current meter data and the shared
 * configuration settings. Setting ActiveMeterData stores the reading, rebuilds the column titles
 * and raises a change for every property, so bindings re-read all the computed cells. Unit
 * prefixes come from the largest reading each time they are read, and the same prefix feeds both
 * the column title and the cells. ChangeRowHeadColor sets a flag that UpdateColumnTitles reads.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.MeterDataModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace PMM2.WPF.Classes
{
    /// <summary>
    /// Grid rows 0 to 3 are bound through the fixed Row getters, and columns 0 to 2 take their
    /// meaning from MeterType. Any cell whose data is missing shows an empty string.
    /// </summary>
    public class MeterTable : TableViewModel
    {
        /// <summary>
        /// Drives nearly every switch below. The colours, title, reset permission and third-column
        /// width are derived from it only in the constructor.
        /// </summary>
        public MeterTableType MeterType { get; set; }
        /// <summary>
        /// Only the setter is overridden. The titles are rebuilt first because their unit prefixes
        /// depend on the new readings. The empty property name is the INotifyPropertyChanged
        /// convention for "all properties changed", so the Row*Disp, superscript, subscript and
        /// header getters, which have no backing fields, are re-read by bindings.
        /// </summary>
        public override MeterData ActiveMeterData
        {
            set
            {
                _ActiveMeterData = value;
                UpdateColumnTitles();
                NotifyPropertyChanged(string.Empty);
            }
        }

        
        /// <summary>
        /// Set by ChangeRowHeadColor when any of the first four voltage channels has its external
        /// CT switch on. UpdateColumnTitles then gives a plain Voltage table a current-over-voltage
        /// first column title.
        /// </summary>
        private bool ThereisExVoltage;

        private string _GridTitle;
        public string GridTitle
        {
            get
            {
                return _GridTitle;
            }
            set
            {
                _GridTitle = value;
                NotifyPropertyChanged(nameof(GridTitle));
            }
        }

        /// <summary>
        /// Five header slots. SetAllRows fills every slot, and ChangeRowHeadColor maps slots 1 to 4
        /// onto voltage channel items 0 to 3, leaving slot 0 red.
        /// </summary>
        public SolidColorBrush[] GridRowHeadColor { get; set; }

        /// <summary>
        /// Only the Voltage, VoltageFreq, Current and CurrentFreq kinds get the primary marker, and
        /// only while primary display is enabled in the CT/PT settings. Min/max, frequency and
        /// power kinds always get an empty string. It is refreshed by the all-properties change
        /// raised when ActiveMeterData is set.
        /// </summary>
        public string HeaderSuperscript
        {
            get
            {
                string superscript = "";
                switch (MeterType)
                {
                    case MeterTableType.CurrentFreq:
                    case MeterTableType.Current:
                    case MeterTableType.VoltageFreq:
                    case MeterTableType.Voltage:
                        superscript = _App.CommonCollections.ConfigSettings.CTPTConfig.IsPrimaryEnabled ? AppResources.MeterTable_HeaderSuperscript_Primary : "";
                        break;
                }
                return superscript;
            }
        }


        private string _Col0Title;
        public string Col0Title
        {
            get
            {
                return _Col0Title;
            }

            set
            {
                _Col0Title = value;
                NotifyPropertyChanged(nameof(Col0Title));
            }
        }

        private string _Col1Title;
        public string Col1Title
        {
            get
            {
                return _Col1Title;
            }

            set
            {
                _Col1Title = value;
                NotifyPropertyChanged(nameof(Col1Title));
            }
        }

        private string _Col2Title;
        public string Col2Title
        {
            get
            {
                return _Col2Title;
            }

            set
            {
                _Col2Title = value;
                NotifyPropertyChanged(nameof(Col2Title));
            }
        }

        /// <summary>
        /// Each of the twelve cell getters passes its fixed row and column to
        /// GetGridValueForDisplay. Nothing is cached, so every binding read formats the live
        /// reading again, unit lookup included.
        /// </summary>
        public string Row0Col0Disp { get { return GetGridValueForDisplay(0, 0); }}
        public string Row1Col0Disp { get { return GetGridValueForDisplay(1, 0); } }
        public string Row2Col0Disp { get { return GetGridValueForDisplay(2, 0); } }
        public string Row3Col0Disp { get { return GetGridValueForDisplay(3, 0); } }
        public string Row0Col1Disp { get { return GetGridValueForDisplay(0, 1); } }
        public string Row1Col1Disp { get { return GetGridValueForDisplay(1, 1); } }
        public string Row2Col1Disp { get { return GetGridValueForDisplay(2, 1); } }
        public string Row3Col1Disp { get { return GetGridValueForDisplay(3, 1); } }
        public string Row0Col2Disp { get { return GetGridValueForDisplay(0, 2); } }
        public string Row1Col2Disp { get { return GetGridValueForDisplay(1, 2); } }
        public string Row2Col2Disp { get { return GetGridValueForDisplay(2, 2); } }
        public string Row3Col2Disp { get { return GetGridValueForDisplay(3, 2); } }

        /// <summary>
        /// Superscripts mark the reference channel row and subscripts show the channel mode text.
        /// Both are looked up in the configuration on each read.
        /// </summary>
        public string Row0Superscript { get { return GetSuperscript(0); } }
        public string Row1Superscript { get { return GetSuperscript(1); } }
        public string Row2Superscript { get { return GetSuperscript(2); } }
        public string Row3Superscript { get { return GetSuperscript(3); } }
        public string Row0Subscript { get { return GetSubscript(0); } }
        public string Row1Subscript { get { return GetSubscript(1); } }
        public string Row2Subscript { get { return GetSubscript(2); } }
        public string Row3Subscript { get { return GetSubscript(3); } }
        /// <summary>
        /// True only for Current, CurrentFreq and Voltage tables whose channel in that row has its
        /// external CT switch on.
        /// </summary>
        public bool Row0CTEnabled
        {
            get
            {
                return IsCTEnabled(0);
            }
        }

        public bool Row1CTEnabled
        {
            get
            {
                return IsCTEnabled(1);
            }
        }

        public bool Row2CTEnabled
        {
            get
            {
                return IsCTEnabled(2);
            }
        }

        public bool Row3CTEnabled
        {
            get
            {
                return IsCTEnabled(3);
            }
        }

        /// <summary>
        /// Label set picked in the constructor from PhaseLabelsByType. The first three channel
        /// labels index it at 0, 1 and 2, so it needs at least three entries.
        /// </summary>
        private List<string> _ChannelPhaseLabels;
        public List<string> ChannelPhaseLabels
        {
            get
            {
                return _ChannelPhaseLabels;
            }
            // Notifies the three derived channel labels rather than this property, since those are
            // what the view depends on.
            set
            {
                _ChannelPhaseLabels = value;

                NotifyPropertyChanged (nameof(Channel1PhaseLabel));
                NotifyPropertyChanged (nameof(Channel2PhaseLabel));
                NotifyPropertyChanged (nameof(Channel3PhaseLabel));
            }
        }

        /// <summary>
        /// In line-to-line display mode a voltage-kind table names each row by a pair of phases:
        /// with labels A, B and C the three rows read AB, BC and CA. Current, frequency and power
        /// kinds, and any other wye/delta setting, show the single label.
        /// </summary>
        public string Channel1PhaseLabel
        {
            get
            {
                if (_App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == PhaseConfigSettings.VoltageWyeDelta.MeasLLDispLL)
                {
                    if (MeterType == MeterTableType.Voltage || MeterType == MeterTableType.VoltageMinMax || MeterType == MeterTableType.VoltageFreq)
                    {
                        return _ChannelPhaseLabels[0] + _ChannelPhaseLabels[1];
                    }
                }
                return _ChannelPhaseLabels[0];
            }
        }

        /// <summary>
        /// Second row of the pairing joins labels 1 and 2, for example BC.
        /// </summary>
        public string Channel2PhaseLabel
        {
            get
            {
                if (_App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == PhaseConfigSettings.VoltageWyeDelta.MeasLLDispLL)
                {
                    if (MeterType == MeterTableType.Voltage || MeterType == MeterTableType.VoltageMinMax || MeterType == MeterTableType.VoltageFreq)
                    {
                        return _ChannelPhaseLabels[1] + _ChannelPhaseLabels[2];
                    }
                }
                return _ChannelPhaseLabels[1];
            }
        }

        /// <summary>
        /// Third row wraps back to the first label, for example CA.
        /// </summary>
        public string Channel3PhaseLabel
        {
            get
            {
                if (_App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == PhaseConfigSettings.VoltageWyeDelta.MeasLLDispLL)
                {
                    if (MeterType == MeterTableType.Voltage || MeterType == MeterTableType.VoltageMinMax || MeterType == MeterTableType.VoltageFreq)
                    {
                        return _ChannelPhaseLabels[2] + _ChannelPhaseLabels[0];
                    }
                }
                return _ChannelPhaseLabels[2];
            }
        }

        /// <summary>
        /// The fourth channel label comes straight from configuration and is never paired in
        /// line-to-line mode.
        /// </summary>
        private string _Channel4PhaseLabel;

        public string Channel4PhaseLabel
        {
            get
            {
                return _Channel4PhaseLabel;
            }
            set
            {
                _Channel4PhaseLabel = value;
                NotifyPropertyChanged(nameof(Channel4PhaseLabel));
            }
        }


        /// <summary>
        /// Chooses the voltage prefix from the largest amplitude in the current readings. LINQ Max
        /// over nullable values skips nulls and yields null when there are none, which gives no
        /// prefix. The signed maximum is taken first, and only then is its magnitude compared: 2400
        /// gives k, 0.15 gives m, and 0 or 120 give none.
        /// </summary>
        private string VoltageUnit
        {
            get
            {
                string voltageUnit = "";
                double? max = _ActiveMeterData.VoltageChannelData.Max(voltageReading => voltageReading.Amplitude);

                if (max != null)
                {
                    double maxAbsVal = Math.Abs(max.Value);

                    if (maxAbsVal > 2000) //kV
                    {
                        voltageUnit = "k";

                    }
                    else if (maxAbsVal < .2 && max.Value != 0)
                    {
                        // Reached only for a non-zero maximum under 0.2. Zero is excluded so an
                        // all-zero table stays in volts. ApplyUnits then multiplies by 1000, so
                        // 0.15 shows as 150.
                        voltageUnit = "m";
                    }
                }
                return voltageUnit;
            }
        }

        /// <summary>
        /// Same rule as VoltageUnit, applied to the current amplitudes, but the milli threshold is
        /// 0.1. A maximum of 0.05 gives m and shows as 50, while 0.15 stays unprefixed.
        /// </summary>
        private string CurrentUnit
        {
            get
            {
                string currentUnit = "";                                
                double? max = _ActiveMeterData.CurrentChannelData.Max (currentReading => currentReading.Amplitude);

                if (max != null)
                {
                    double maxAbsVal = Math.Abs(max.Value);

                    if (maxAbsVal > 2000) //kA
                    {
                        currentUnit = "k";

                    }
                    else if (maxAbsVal < .1 && max.Value != 0)
                    {
                        currentUnit = "m";
                    }
                }
                return currentUnit;
            }
        }

        /// <summary>
        /// True when the signed maximum of the watts values exceeds 2000 in magnitude. Power has no
        /// milli step. Like the other unit getters it is recomputed on every call, including once
        /// for each cell.
        /// </summary>
        bool PowerIsInK
        {
            get
            {
                double? max = _ActiveMeterData.WattsData.Max();
                if (max != null && Math.Abs(max.Value) > 2000) //k
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same kilo test, applied to the reactive power values for the Var column.
        /// </summary>
        bool VarsIsInK
        {
            get
            {
                double? max = _ActiveMeterData.VarsData.Max();
                if (max != null && Math.Abs(max.Value) > 2000) //k
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same kilo test, applied to the apparent power values for PowerKvaPf tables.
        /// </summary>
        bool VaIsInK
        {
            get
            {
                double? max = _ActiveMeterData.VasData.Max();
                if (max != null && Math.Abs(max.Value) > 2000) //k
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Set by UpdateThirdCol: one star share when the kind has a third column, and zero width
        /// otherwise.
        /// </summary>
        private GridLength _ThirdColWidth;
        public GridLength ThirdColWidth
        {
            get
            {
                return _ThirdColWidth;
            }
            set
            {
                _ThirdColWidth = value;
                NotifyPropertyChanged(nameof(ThirdColWidth));
            }
        }

        private GridLength _ThirdColBorderWidth;
        public GridLength ThirdColBorderWidth
        {
            get
            {
                return _ThirdColBorderWidth;
            }
            set
            {
                _ThirdColBorderWidth = value;
                NotifyPropertyChanged(nameof(ThirdColBorderWidth));
            }
        }

        /// <summary>
        /// Resets every header slot to red and clears the flag, then turns slot i yellow when
        /// voltage channel item i-1 has its external CT switch on. This reads items 0 to 3 by
        /// index, so VoltageChannelItems must hold at least four items or the indexer throws.
        /// Because the flag feeds the Voltage column title, run this before UpdateColumnTitles when
        /// CT switches change.
        /// </summary>
        public void ChangeRowHeadColor()
        {
            ThereisExVoltage = false;
            SetAllRows(new AutoColor(System.Drawing.Color.Red));

            for (int i = 0; i < GridRowHeadColor.Length; i++)
            {
                if (i != 0)
                {
                    if (_App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[i - 1].IsExtCTSwitchOn)
                    {
                        ThereisExVoltage = true;
                        GridRowHeadColor[i] = new AutoColor(System.Drawing.Color.Yellow);
                        NotifyPropertyChanged(nameof(GridRowHeadColor));
                    }
                }
            }
        }

        /// <summary>
        /// Order matters. Colours and the CT flag are set in the switch, then UpdateColumnTitles
        /// reads that flag, then UpdateThirdCol runs. For every kind except Frequency, the titles
        /// read _ActiveMeterData through the unit getters, so meter data must already be present
        /// when the table is built.
        /// </summary>
        public MeterTable(MeterTableType meterType, bool isDisplayed) : base(TableType.Meter, isDisplayed)
        {
            MeterType = meterType;
            // Five slots; the loops in SetAllRows and ChangeRowHeadColor both run over this
            // length.
            GridRowHeadColor = new SolidColorBrush[5];

            // Takes the label list for the selected label style by reference from configuration;
            // it is not copied.
            _ChannelPhaseLabels = _App.CommonCollections.ConfigSettings.PhaseLabelsByType[_App.CommonCollections.ConfigSettings.SelectedPhaseLabel];
            _Channel4PhaseLabel = _App.CommonCollections.ConfigSettings.Channel4Label;

            switch (MeterType)
            {
                case MeterTableType.Voltage:
                case MeterTableType.VoltageFreq:
                case MeterTableType.VoltageMinMax:
                {
                    // Red is set here and again inside ChangeRowHeadColor, which then recolours CT
                    // rows yellow.
                    SetAllRows (new AutoColor(System.Drawing.Color.Red));
                    GridTitle = AppResources.MeterTable_VoltageTitle;
                        ChangeRowHeadColor();
                }
                break;
                case MeterTableType.Current:
                case MeterTableType.CurrentFreq:
                case MeterTableType.CurrentMinMax:
                {
                    SetAllRows (new AutoColor(System.Drawing.Color.Yellow));
                        GridTitle = AppResources.MeterTable_CurrentTitle;
                    }
                    break;
                case MeterTableType.Frequency:
                {
                    SetAllRows (new AutoColor(System.Drawing.Color.DeepSkyBlue));
                        GridTitle = AppResources.MeterTable_FrequencyTitle;
                    }
                    break;
                case MeterTableType.Power:
                {
                    SetAllRows (new AutoColor(System.Drawing.Color.Goldenrod));
                        GridTitle = AppResources.MeterTable_PowerTitle;
                    }
                    break;
                case MeterTableType.PowerKvaPf:
                {
                    SetAllRows(new AutoColor(System.Drawing.Color.Salmon));
                        GridTitle = AppResources.MeterTable_PowerKvaPfTitle;
                    }
                    break;
            }

            UpdateColumnTitles ();
            UpdateThirdCol ();

            // Only the two min/max kinds enable reset; every other kind leaves TableAllowsReset as
            // the base set it.
            if (MeterType == MeterTableType.VoltageMinMax || MeterType == MeterTableType.CurrentMinMax)
            {
                TableAllowsReset = true;
            }
        }

        /// <summary>
        /// Stores one shared AutoColor object in every slot. ChangeRowHeadColor assigns new objects
        /// to individual slots rather than changing this shared one.
        /// </summary>
        void SetAllRows(AutoColor color)
        {
            for (int i = 0; i < GridRowHeadColor.Length; i++)
            {
                GridRowHeadColor[i] = color;
            }
        }
        
        /// <summary>
        /// Builds titles from the table kind, the voltage character label, a unit prefix read from
        /// the current data and the wye/delta suffix. For example, a Voltage table whose largest
        /// amplitude is 2400 in line-to-line mode gets the voltage character followed by kV and the
        /// phase-phase suffix. Col2Title is assigned only for the Freq and MinMax kinds; the others
        /// keep its old value, and their third column has zero width.
        /// </summary>
        public void UpdateColumnTitles()
        {
            MeterConfigSettings.VoltageChar voltageChar = _App.CommonCollections.ConfigSettings.VoltageCharLabel;
            switch (MeterType)
            {
                case MeterTableType.Voltage:
                    {
                       // Only the plain Voltage kind adds the I(A)/ prefix when ThereisExVoltage
                       // is set. VoltageFreq uses the same title without it.
                       if(ThereisExVoltage)
                        Col0Title = $"I(A)/{voltageChar} ({VoltageUnit}V {GetWyeDelta()})";
                        else
                        Col0Title = $"{voltageChar} ({VoltageUnit}V {GetWyeDelta()})";
                        Col1Title = "φ (°)";
                    }
                break;

                case MeterTableType.VoltageFreq:
                    {
                        Col0Title = $"{voltageChar} ({VoltageUnit}V {GetWyeDelta()})";
                        Col1Title = "φ (°)";
                        Col2Title = "Hz";
                    }
                break;

                case MeterTableType.VoltageMinMax:
                    {
                        // Min/max voltage titles carry the unit prefix in all three columns but no
                        // wye/delta suffix.
                        Col0Title = $"{voltageChar} ({VoltageUnit}V)";
                        Col1Title = "Min (" + VoltageUnit + "V)";
                        Col2Title = "Max (" + VoltageUnit + "V)";
                    }
                break;

                case MeterTableType.Current:
                    {
                        Col0Title = "I (" + CurrentUnit + "A)";
                        Col1Title = "φ (°)";
                    }
                break;

                case MeterTableType.CurrentFreq:
                    {
                        Col0Title = "I (" + CurrentUnit + "A)";
                        Col1Title = "φ (°)";
                        Col2Title = "Hz";
                    }
                break;

                case MeterTableType.CurrentMinMax:
                    {
                        Col0Title = "I (" + CurrentUnit + "A)";
                        Col1Title = "Min (" + CurrentUnit + "A)";
                        Col2Title = "Max (" + CurrentUnit + "A)";
                    }
                break;

                // Column 0 holds current channel frequencies and column 1 voltage channel
                // frequencies, the same split GetGridValueForDisplay uses.
                case MeterTableType.Frequency:
                    {
                        Col0Title = "I (Hz)";
                        Col1Title = $"{voltageChar} (Hz)";
                    }
                break;

                // Power prefixes are only k or none, taken from PowerIsInK and VarsIsInK.
                case MeterTableType.Power:
                    {
                        Col0Title = (PowerIsInK ? "k" : "") + "W";
                        Col1Title = (VarsIsInK ? "k" : "") + "Var";
                    }
                break;

                case MeterTableType.PowerKvaPf:
                    {
                        Col0Title = (VaIsInK ? "k" : "") + "VA";
                        Col1Title = "PF";
                    }
                break;
            }

            NotifyPropertyChanged(nameof(Col0Title));
            NotifyPropertyChanged(nameof(Col1Title));
        }

        /// <summary>
        /// The four Freq and MinMax kinds show a third column taking one star share with a border
        /// of width 1. Every other kind gets zero width for both, hiding column 2.
        /// </summary>
        private void UpdateThirdCol()
        {
            if (MeterType == MeterTableType.CurrentFreq || 
                MeterType == MeterTableType.VoltageFreq ||
                MeterType == MeterTableType.CurrentMinMax || 
                MeterType == MeterTableType.VoltageMinMax)
            {
                ThirdColBorderWidth = new GridLength(1.0);
                ThirdColWidth = new GridLength(1.0, GridUnitType.Star);
            }
            else
            {
                ThirdColBorderWidth = new GridLength(0.0);
                ThirdColWidth = new GridLength(0.0);
            }
        }

        /// <summary>
        /// Voltage kinds compare the row with the reference channel ID directly, and current kinds
        /// compare it with the ID minus 4. For example, an ID whose integer value is 5 marks
        /// current row 1 and no voltage row, since the bound rows run 0 to 3. An ID of 2 marks
        /// voltage row 2 and no current row. Frequency and power kinds never get a superscript.
        /// </summary>
        private string GetSuperscript(int rowNum)
        {
            string superScript = "";

            switch (MeterType)
            {
                case MeterTableType.Voltage:
                case MeterTableType.VoltageFreq:
                case MeterTableType.VoltageMinMax:
                    {
                        if (rowNum == (int)_App.CommonCollections.ConfigSettings.ChannelConfig.ReferenceChannel.ReferenceID)
                        {
                            superScript = AppResources.MeterTable_RowSuperscript_ReferenceChannel;
                        }
                    }
                break;
            }
            switch (MeterType)
            {
                case MeterTableType.Current:
                case MeterTableType.CurrentFreq:
                case MeterTableType.CurrentMinMax:
                    {
                        if (rowNum == (int)_App.CommonCollections.ConfigSettings.ChannelConfig.ReferenceChannel.ReferenceID - 4)
                        {
                            superScript = AppResources.MeterTable_RowSuperscript_ReferenceChannel;
                        }
                    }
                break;
            }

            return superScript;
        }

        /// <summary>
        /// Picks the voltage or current channel list by table kind and returns that row's mode
        /// text. Frequency and power kinds, rows past the end of the list, and a null mode all give
        /// an empty string.
        /// </summary>
        private string GetSubscript(int rowNum)
        {
            string subscript = "";
            System.Collections.ObjectModel.ObservableCollection<ChannelConfigItem> channelItems = null;

            switch (MeterType)
            {
                case MeterTableType.Voltage:
                case MeterTableType.VoltageFreq:
                case MeterTableType.VoltageMinMax:
                {
                    channelItems = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems;
                }
                break;

                case MeterTableType.Current:
                case MeterTableType.CurrentFreq:
                case MeterTableType.CurrentMinMax:
                {
                    channelItems = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems;
                }
                break;
                case MeterTableType.Frequency:
                break;
                case MeterTableType.Power:
                break;
                case MeterTableType.PowerKvaPf:
                break;
            }

            if (channelItems != null && channelItems.Count > rowNum)
            {
                subscript = channelItems[rowNum].ModeBinding ?? "";
            }

            return subscript;
        }

        /// <summary>
        /// VoltageFreq, the min/max kinds, frequency and power always return false. Rows past the
        /// end of the channel list also return false.
        /// </summary>
        private bool IsCTEnabled(int rowNum)
        {
            bool isEnabled = false;
            switch (MeterType)
            {
                case MeterTableType.Current:
                case MeterTableType.CurrentFreq:
                    {
                        if (rowNum < _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems.Count)
                        {
                            isEnabled = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[rowNum].IsExtCTSwitchOn;
                        }
                    }
                break;
                case MeterTableType.Voltage:
                    {
                        if (rowNum < _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems.Count)
                        {
                            isEnabled = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[rowNum].IsExtCTSwitchOn;
                        }
                    }
                    break;
            }

            return isEnabled;
        }

        /// <summary>
        /// Returns an empty string whenever the row is beyond the data, the column does not apply
        /// to the kind, or the reading has no value. Amplitudes are scaled by the same prefix the
        /// column title shows: 2400 with prefix k becomes 2.4 and displays as 2.400. Phase angles
        /// are converted to the configured convention.
        /// </summary>
        public string GetGridValueForDisplay(int rowIndex, int columnIndex)
        {
            string txt = "";

            switch (MeterType)
            {
                case MeterTableType.Voltage:
                case MeterTableType.VoltageFreq:
                {
                    if (rowIndex < _ActiveMeterData.VoltageChannelData.Count)
                    {
                        ChannelVector voltageReading = _ActiveMeterData.VoltageChannelData[rowIndex];
                        if (columnIndex == 0)
                        {
                            if (voltageReading.Amplitude.HasValue)
                            {
                                txt = FormatValueForDisplay (ApplyUnits (voltageReading.Amplitude.Value, this.VoltageUnit), 0);
                            }
                        }
                        else if (columnIndex == 1)
                        {
                            if (voltageReading.PhaseAngle.HasValue)
                            {
                                txt = FormatPhaseAngleForDisplay (voltageReading.PhaseAngle.Value);
                            }
                        }
                        else if (columnIndex == 2)
                        {
                            // Column 2 is shared by Voltage and VoltageFreq but is filled only for
                            // VoltageFreq. Frequencies are formatted without any unit prefix.
                            if (MeterType == MeterTableType.VoltageFreq)
                            {
                                if (voltageReading.Frequency.HasValue)
                                {
                                    txt = FormatValueForDisplay (voltageReading.Frequency.Value, 0);
                                }
                            }
                        }
                    }
                }
                break;
                case MeterTableType.VoltageMinMax:
                    {
                        if (rowIndex < _ActiveMeterData.VoltageChannelData.Count)
                        {
                            // While the meter controller is recording, every column of each
                            // existing row shows the recording text instead of readings.
                            if(_App.CommonCollections.MeterController.IsRecording)
                            {
                                txt =  AppResources.MeterTable_Recording;
                            }
                            else 
                            { 
                                ChannelVector voltageReading = _ActiveMeterData.VoltageChannelData[rowIndex];


                            if (columnIndex == 0)
                            {
                                if (voltageReading.Amplitude.HasValue)
                                {
                                    txt = FormatValueForDisplay (ApplyUnits (voltageReading.Amplitude.Value, VoltageUnit), 0);
                                }
                            }
                            else if (columnIndex == 1)
                            {
                                if (voltageReading.MinAmplitude.HasValue)
                                {
                                    txt = FormatValueForDisplay (ApplyUnits (voltageReading.MinAmplitude.Value, VoltageUnit), 0);
                                }
                            }
                            else if (columnIndex == 2)
                            {
                                if (voltageReading.MaxAmplitude.HasValue)
                                {
                                    txt = FormatValueForDisplay (ApplyUnits (voltageReading.MaxAmplitude.Value, VoltageUnit), 0);
                                }
                            }
                         }
                      }
                }
                break;
                case MeterTableType.Current:
                case MeterTableType.CurrentFreq:
                {
                    if (rowIndex < _ActiveMeterData.CurrentChannelData.Count)
                    {
                        ChannelVector currentReading = _ActiveMeterData.CurrentChannelData[rowIndex];
                        if (columnIndex == 0)
                        {
                            if (currentReading.Amplitude.HasValue)
                            {
                                txt = FormatValueForDisplay (ApplyUnits(currentReading.Amplitude.Value, this.CurrentUnit), 0);
                            }
                        }
                        else if (columnIndex == 1)
                        {
                            if (currentReading.PhaseAngle.HasValue)
                            {
                                txt = FormatPhaseAngleForDisplay (currentReading.PhaseAngle.Value);
                            }
                        }
                        else if (columnIndex == 2)
                        {
                            if (MeterType == MeterTableType.CurrentFreq)
                            {
                                if (currentReading.Frequency.HasValue)
                                {
                                    txt = FormatValueForDisplay (currentReading.Frequency.Value, 0);
                                }
                            }
                        }
                    }
                }
                break;
                case MeterTableType.CurrentMinMax:
                    {
                        if (rowIndex < _ActiveMeterData.CurrentChannelData.Count)
                        {
                            // Same recording rule as the voltage min/max branch: every column
                            // shows the recording text.
                            if (_App.CommonCollections.MeterController.IsRecording)
                            {
                                txt = AppResources.MeterTable_Recording;
                            }
                            else
                            {
                                ChannelVector currentReading = _ActiveMeterData.CurrentChannelData[rowIndex];
                                if (columnIndex == 0)
                                {
                                    if (currentReading.Amplitude.HasValue)
                                    {
                                        txt = FormatValueForDisplay(ApplyUnits(currentReading.Amplitude.Value, CurrentUnit), 0);
                                    }
                                }
                                else if (columnIndex == 1)
                                {
                                    if (currentReading.MinAmplitude.HasValue)
                                    {
                                        txt = FormatValueForDisplay(ApplyUnits(currentReading.MinAmplitude.Value, CurrentUnit), 0);
                                    }
                                }
                                else if (columnIndex == 2)
                                {
                                    if (currentReading.MaxAmplitude.HasValue)
                                    {
                                        txt = FormatValueForDisplay(ApplyUnits(currentReading.MaxAmplitude.Value, CurrentUnit), 0);
                                    }
                                }
                            }
                        }
                    }
                 
                    break;
                case MeterTableType.Frequency:
                {
                    if (columnIndex == 0)
                    {
                        if (rowIndex < _ActiveMeterData.CurrentChannelData.Count)
                        {
                            ChannelVector currentReading = _ActiveMeterData.CurrentChannelData[rowIndex];
                            if (currentReading.Frequency.HasValue)
                            {
                                // Indexes CurrentChannelItems by the same row, so the
                                // configuration needs at least as many current channels as the
                                // data has rows. A disabled channel shows a dash, but only when a
                                // frequency value is present; otherwise the cell stays empty.
                                if (_App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[rowIndex].IsEnabled)
                                {
                                    txt = FormatValueForDisplay(currentReading.Frequency.Value, 0);
                                }
                                else
                                {
                                    txt = "-";
                                }
                            }
                        }
                    }
                    else if (columnIndex == 1)
                    {
                        if (rowIndex < _ActiveMeterData.VoltageChannelData.Count)
                        {
                            ChannelVector voltageReading = _ActiveMeterData.VoltageChannelData[rowIndex];
                            if (voltageReading.Frequency.HasValue)
                            {
                                // Same enabled check against VoltageChannelItems, with the same
                                // requirement that the configuration have at least as many voltage
                                // channels as the data has rows.
                                if (_App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[rowIndex].IsEnabled)
                                {
                                    txt = FormatValueForDisplay(voltageReading.Frequency.Value, 0);
                                }
                                else
                                {
                                    txt = "-";
                                }
                            }
                        }
                    }
                }
                break;
                case MeterTableType.Power:
                {
                    if (columnIndex == 0)
                    {
                        if (rowIndex < _ActiveMeterData.WattsData.Count)
                        {
                            if (_ActiveMeterData.WattsData[rowIndex].HasValue)
                            {                                
                                // Every watts cell is divided by 1000 when any watts value exceeds
                                // 2000 in magnitude, matching the kW title. In such a table 2500
                                // shows as 2.500 and 800 as 0.800.
                                double thisvalue = PowerIsInK ? _ActiveMeterData.WattsData[rowIndex].Value / 1000.0 : _ActiveMeterData.WattsData[rowIndex].Value;
                                txt = FormatValueForDisplay(thisvalue, 0);
                              
                            }
                        }
                    }
                    else if (columnIndex == 1)
                    {
                        if (rowIndex < _ActiveMeterData.VarsData.Count)
                        {
                            if (_ActiveMeterData.VarsData[rowIndex].HasValue)
                            {
                                
                                // Vars cells scale independently of watts, following VarsIsInK and
                                // the Var title.
                                double thisvalue = VarsIsInK ? _ActiveMeterData.VarsData[rowIndex].Value / 1000.0 : _ActiveMeterData.VarsData[rowIndex].Value;
                                txt = FormatValueForDisplay(thisvalue, 0);
                           
                            }
                        }
                    }
                }
                break;
                case MeterTableType.PowerKvaPf:
                {
                    if (columnIndex == 0)
                    {
                        if (rowIndex < _ActiveMeterData.VasData.Count)
                        {
                            if (_ActiveMeterData.VasData[rowIndex].HasValue)
                            {
                                // Same kilo scaling as for watts, tied to the VA title.
                                double thisvalue = VaIsInK ? _ActiveMeterData.VasData[rowIndex].Value / 1000.0 : _ActiveMeterData.VasData[rowIndex].Value;

                                    txt = FormatValueForDisplay(thisvalue, 0);
                                }

                            

                        }
                    }
                    else if (columnIndex == 1)
                    {


                        if (rowIndex < _ActiveMeterData.PfData.Count)
                        {
                            if (_ActiveMeterData.PfData[rowIndex].HasValue)
                            {
                                // Power factor bypasses FormatValueForDisplay and always shows two
                                // decimals, so 0.876 shows as 0.88.
                                txt = Math.Round(_ActiveMeterData.PfData[rowIndex].Value, 2).ToString("N2");

                            }
                        }
                    }
                }
                break;
            }

            return txt;
        }

        /// <summary>
        /// Converts a base-unit value to the chosen prefix. k divides by 1000 (2400 becomes 2.4)
        /// and m multiplies by 1000 (0.05 becomes 50). Any other prefix, including the empty one,
        /// leaves the value unchanged.
        /// </summary>
        private double ApplyUnits(double value, string unitPrefix)
        {
            switch (unitPrefix)
            {
                case "k":
                {
                    value /= 1000.0;
                }
                break;
                case "m":
                {
                    value *= 1000.0;
                }
                break;
            }

            return value;
        }

        /// <summary>
        /// Line-to-line display mode gives the phase-phase suffix; every other wye/delta setting
        /// gives the phase-neutral one.
        /// </summary>
        private string GetWyeDelta()
        {
            if (_App.CommonCollections.ConfigSettings.PhaseConfig.ActiveVoltageWyeDelta == PhaseConfigSettings.VoltageWyeDelta.MeasLLDispLL)
            {
                return ConstantsCollection.PhasePhase;
            }
            
            return ConstantsCollection.PhaseNeutral;            
        }

        /// <summary>
        /// Chooses decimals by magnitude: one at 1000 and above, two from 100, three below that,
        /// with group separators from the N format. The text is then parsed back, and if rounding
        /// changed the value it is formatted once more at depth 1. A value that rounds up across a
        /// threshold thus takes the rounded value's format: 999.996 gives 1,000.00 under N2, parses
        /// to 1000, and is redone as 1,000.0.
        /// </summary>
        string FormatValueForDisplay(double value, int formatDepth = 0)
        {
            string txt = "";
            double absVal = Math.Abs(value);
            if (absVal >= 1000.0)
            {
                txt = value.ToString("N1");
            }
            else if (absVal >= 100.0)
            {
                txt = value.ToString("N2");
            }
            else
            {
                txt = value.ToString("N3");
            }

            if (formatDepth == 0)
            {
                // Parsing uses the same current culture as ToString, so the group separators it
                // wrote are accepted. If parsing fails, the first text is kept.
                if (double.TryParse (txt, out double newVal))
                {
                    if (newVal != value)
                    {
                        txt = FormatValueForDisplay (newVal, 1);
                    }
                }
            }

            return txt;
        }

        /// <summary>
        /// Treats the stored angle as being in the ThreeSixtyLag convention and translates it into
        /// the convention chosen in the phase settings. The result shows two fixed decimals.
        /// </summary>
        string FormatPhaseAngleForDisplay(double phaseAngle)
        {
            string phaseAngleFormat = "F2";
            return PhaseConfigSettings.TranslatePhase (PhaseConfigSettings.PhaseConvention.ThreeSixtyLag, 
                _App.CommonCollections.ConfigSettings.PhaseConfig.Convention, phaseAngle).ToString (phaseAngleFormat);
        }

        /// <summary>
        /// The constructor gives each kind its header colour and title, and the Freq and MinMax
        /// kinds get a third column.
        /// </summary>
        public enum MeterTableType
        {
            Voltage,
            VoltageFreq,
            VoltageMinMax,
            Current,
            CurrentFreq,
            CurrentMinMax,
            Frequency,
            Power,
            PowerKvaPf
        }

        public enum MeterUnits
        {
            K,
            Default,
            m
        }
    }
}
