/*
 * Holds one row of per-phase harmonic values for a chart, with radio-style phase selection,
 * per-channel show/hide flags and display strings for the values. PhaseData and the enable list
 * both hold one entry per PQMType value up to END. PhaseA to PhaseD read the A, B, C and N slots
 * and format them with FormatValueForDisplay. Changes to the constructor's PhaseData collection
 * raise the four PhaseX notifications, and setting any PhaseXEnabled clears the others, so exactly
 * one phase stays enabled from construction on.
 */
using PMM2.WPF.Classes.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PMM2.WPF.Views.Harmonics.ViewModel
{
    public class HarmonicChartEnableRow : NotifyPropertyChangedBase
    {
        string _Label;
        List<bool> _PhaseEnables;
        bool _ChannelADisplayed;
        bool _ChannelBDisplayed;
        bool _ChannelCDisplayed;
        bool _ChannelNDisplayed;
        string _ChannelAHiddenText;
        string _ChannelBHiddenText;
        string _ChannelCHiddenText;
        string _ChannelNHiddenText;

        ObservableCollection<double> _PhaseData;

        public HarmonicChartEnableRow(string label)
        {
            this._Label = label;
            _PhaseEnables = new List<bool>();
            this.PhaseData = new ObservableCollection<double>();
            // The PhaseXEnabled accessors index 0 to 3 of _PhaseEnables, so this loop must yield
            // at least four entries.
            for (var a = 0; a < (int)PQMType.END; ++a)
            {
                this.PhaseData.Add(0.0);
                _PhaseEnables.Add(false);
            }
            // Starts with phase A selected, so SelectedChannelIndex is 0 for a fresh row.
            this.PhaseAEnabled = true;
            // Subscribed after the fill so the initial Adds raise nothing; a collection later
            // assigned through the PhaseData setter is not subscribed and only gets the setter's
            // one-off notification.
            this.PhaseData.CollectionChanged += (_Sender, _Args) => { PhaseData_CollectionChanged(); };
            this.ChannelADisplayed = true;
            this.ChannelBDisplayed = true;
            this.ChannelCDisplayed = true;
            this.ChannelNDisplayed = true;
            this.ChannelAHiddenText = "";
            this.ChannelBHiddenText = "";
            this.ChannelCHiddenText = "";
            this.ChannelNHiddenText = "";
        }

        /// <summary>
        /// Raises the names of all four formatted-value getters; PhaseD is the one reading the N
        /// slot.
        /// </summary>
        void PhaseData_CollectionChanged()
        {
            NotifyPropertyChanged("PhaseA");
            NotifyPropertyChanged("PhaseB");
            NotifyPropertyChanged("PhaseC");
            NotifyPropertyChanged("PhaseD");
        }

        public string Label
        {
            get { return _Label; }
        }

        // RETURN:  -1 if no channel is selected
        //          Index of the selected channel if one is selected
        public int SelectedChannelIndex
        {
            get
            {
                // UpdatePhaseEnables never leaves all entries false and only sets indices 0 to 3,
                // so after construction this yields 0 to 3.
                return _PhaseEnables.FindIndex(channelEnabled => (channelEnabled == true));
            }
        }

        public bool PhaseAEnabled
        {
            get { return _PhaseEnables[0]; }
            set { UpdatePhaseEnables(0, value); }
        }
        public bool PhaseBEnabled
        {
            get { return _PhaseEnables[1]; }
            set { UpdatePhaseEnables(1, value); }
        }
        public bool PhaseCEnabled
        {
            get { return _PhaseEnables[2]; }
            set { UpdatePhaseEnables(2, value); }
        }
        public bool PhaseDEnabled
        {
            get { return _PhaseEnables[3]; }
            set { UpdatePhaseEnables(3, value); }
        }

        /// <summary>
        /// Each ChannelXDisplayed setter also sets the matching hidden text ("-" when hidden, ""
        /// when shown) and sets the hidden-text visibility flag to the opposite of the value.
        /// </summary>
        public bool ChannelADisplayed
        {
            get { return _ChannelADisplayed; }
            set
            {
                _ChannelADisplayed = value;
                NotifyPropertyChanged(nameof(ChannelADisplayed));
                this.ChannelAHiddenText = ChannelText(value);
                // The visibility flag is an auto-property with no notification of its own, so its
                // change is raised explicitly on the next line.
                this.ChannelAHiddenTextVisible = !value;
                NotifyPropertyChanged(nameof(ChannelAHiddenTextVisible));
            }
        }
        public bool ChannelBDisplayed
        {
            get { return _ChannelBDisplayed; }
            set
            {
                _ChannelBDisplayed = value;
                NotifyPropertyChanged(nameof(ChannelBDisplayed));
                this.ChannelBHiddenText = ChannelText(value);
                this.ChannelBHiddenTextVisible = !value;
                NotifyPropertyChanged(nameof(ChannelBHiddenTextVisible));
            }
        }
        public bool ChannelCDisplayed
        {
            get { return _ChannelCDisplayed; }
            set
            {
                _ChannelCDisplayed = value;
                NotifyPropertyChanged(nameof(ChannelCDisplayed));
                this.ChannelCHiddenText = ChannelText(value);
                this.ChannelCHiddenTextVisible = !value;
                NotifyPropertyChanged(nameof(ChannelCHiddenTextVisible));
            }
        }
        public bool ChannelNDisplayed
        {
            get { return _ChannelNDisplayed; }
            set
            {
                _ChannelNDisplayed = value;
                NotifyPropertyChanged(nameof(ChannelNDisplayed));
                this.ChannelNHiddenText = ChannelText(value);
                this.ChannelNHiddenTextVisible = !value;
                NotifyPropertyChanged(nameof(ChannelNHiddenTextVisible));
            }
        }

        public string ChannelAHiddenText
        {
            get { return _ChannelAHiddenText; }
            set
            {
                _ChannelAHiddenText = value;
                NotifyPropertyChanged(nameof(ChannelAHiddenText));
            }
        }
        public string ChannelBHiddenText
        {
            get { return _ChannelBHiddenText; }
            set
            {
                _ChannelBHiddenText = value;
                NotifyPropertyChanged(nameof(ChannelBHiddenText));
            }
        }
        public string ChannelCHiddenText
        {
            get { return _ChannelCHiddenText; }
            set
            {
                _ChannelCHiddenText = value;
                NotifyPropertyChanged(nameof(ChannelCHiddenText));
            }
        }
        public string ChannelNHiddenText
        {
            get { return _ChannelNHiddenText; }
            set
            {
                _ChannelNHiddenText = value;
                NotifyPropertyChanged(nameof(ChannelNHiddenText));
            }
        }

        /// <summary>
        /// These raise nothing when set directly; only the ChannelXDisplayed setters announce their
        /// changes.
        /// </summary>
        public bool ChannelAHiddenTextVisible { get; set; }

        public bool ChannelBHiddenTextVisible { get; set; }

        public bool ChannelCHiddenTextVisible { get; set; }

        public bool ChannelNHiddenTextVisible { get; set; }

        string ChannelText(bool channelEnabled)
        {
            if (channelEnabled == false) return  "-";
            return "";
        }

        /// <summary>
        /// Makes the given phase the only enabled one. Example: with B on, PhaseAEnabled = true
        /// gives [true, false, false, false, ...]. PhaseCEnabled = false while C is off returns
        /// early. PhaseAEnabled = false while A is on still runs the loop and leaves A on, so a
        /// phase can't be switched off, only replaced.
        /// </summary>
        void UpdatePhaseEnables(int phaseNdx, bool newValue)
        {
            if (newValue == false && _PhaseEnables[phaseNdx] == false)
                return;

            for (var i = 0; i < _PhaseEnables.Count; ++i)
                _PhaseEnables[i] = (i == phaseNdx) ? true : false;
            // All four are raised because one call can change two flags at once.
            NotifyPropertyChanged(nameof(PhaseAEnabled));
            NotifyPropertyChanged(nameof(PhaseBEnabled));
            NotifyPropertyChanged(nameof(PhaseCEnabled));
            NotifyPropertyChanged(nameof(PhaseDEnabled));
        }

        public ObservableCollection<double> PhaseData
        {
            get { return _PhaseData; }
            set { _PhaseData = value; PhaseData_CollectionChanged(); }
        }

        /// <summary>
        /// Falls back to "0.00" only when the collection is shorter than the A slot index.
        /// </summary>
        public string PhaseA
        {
            get { return (this.PhaseData.Count > (int)PQMType.A) ? FormatValueForDisplay(this.PhaseData[(int)PQMType.A]) : "0.00"; }
        }

        public string PhaseB
        {
            get { return (this.PhaseData.Count > (int)PQMType.B) ? FormatValueForDisplay(this.PhaseData[(int)PQMType.B]) : "0.00"; }
        }

        public string PhaseC
        {
            get { return (this.PhaseData.Count > (int)PQMType.C) ? FormatValueForDisplay(this.PhaseData[(int)PQMType.C]) : "0.00"; }
        }

        public string PhaseD
        {
            get { return (this.PhaseData.Count > (int)PQMType.N) ? FormatValueForDisplay(this.PhaseData[(int)PQMType.N]) : "0.00"; }
        }

        /// <summary>
        /// Picks decimals by magnitude: N1 at 1000 or more, N2 from 100 up to 1000, and N3 below.
        /// It then parses the text back, and if rounding changed the value, formats the rounded
        /// value once more at depth 1, which stops the recursion. Example, with comma group
        /// separators: 99.9996 gives "100.000", parses to 100, and is reformatted with N2 as
        /// "100.00". Likewise 999.996 gives "1,000.00" and becomes "1,000.0".
        /// </summary>
        string FormatValueForDisplay(double value, int formatDepth = 0)
        {
            var formattedValue = "";
            if (Math.Abs(value) >= 1000.0)
            {
                formattedValue = value.ToString("N1");
            }
            else if (Math.Abs(value) < 1000 && Math.Abs(value) >= 100.0)
            {
                formattedValue = value.ToString("N2");
            }
            else
            {
                formattedValue = value.ToString("N3");
            }

            // rounding behavior for graph.
            // see if we can go back down to two or one decimal places without changing the value
            double convertedValue = 0.0;
            // ToString and TryParse both use the current culture, so group separators written by
            // the N formats parse back.
            if (formatDepth == 0 && double.TryParse(formattedValue, out convertedValue))
            {
                if (convertedValue != value)
                {
                    formattedValue = FormatValueForDisplay(convertedValue, 1);
                }
            }

            return formattedValue;
        }

        /// <summary>
        /// Raises every formatted value and every enable flag at once, for callers that changed
        /// data or flags without going through the setters or collection events.
        /// </summary>
        public void NotifyCollectionChanged()
        {
            this.PhaseData_CollectionChanged();
            NotifyPropertyChanged("PhaseAEnabled");
            NotifyPropertyChanged("PhaseBEnabled");
            NotifyPropertyChanged("PhaseCEnabled");
            NotifyPropertyChanged("PhaseDEnabled");
        }
    }
}
