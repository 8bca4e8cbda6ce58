using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using System.Collections.ObjectModel;

namespace PMM2.WPF.Views.Harmonics.ViewModel
{
    /// <summary>
    /// View model of HarmonicsTableView. HarmonicInfo holds the two distortion total rows (0: relative
    /// to the fundamental, 1: relative to the overall level) and then one row per harmonic ratio, from
    /// 0 (DC) to ConstantsCollection.ThisManyHarmonics.
    /// </summary>
    public class HarmonicsViewModel : NotifyPropertyChangedBase
    {
        protected double _BaseFrequency;

        #region Properties
        public HarmonicChartEnableRow VoltageEnableRow { get; }

        public HarmonicChartEnableRow CurrentEnableRow { get; }

        public ObservableCollection<HarmonicRow> HarmonicInfo { get; }

        public double BaseFrequency
        {
            get { return _BaseFrequency; }
            set
            {
                if (_BaseFrequency != value)
                {
                    _BaseFrequency = value;
                    NotifyPropertyChanged(nameof(BaseFrequency));
                    NotifyPropertyChanged(nameof(FrequencyLabel));
                }
            }
        }

        /// <summary>
        /// Header of the ratio column: the base frequency, written like the frequency column (no
        /// decimals for a whole number, otherwise two).
        /// </summary>
        public string FrequencyLabel
        {
            get { return ((_BaseFrequency % 1 == 0) ? _BaseFrequency.ToString() : _BaseFrequency.ToString("F2")) + " Hz"; }
        }

        /// <summary>
        /// HarmonicsTableView sets these; nothing shows them.
        /// </summary>
        public string PhaseALabel { get; set; }
        public string PhaseBLabel { get; set; }
        public string PhaseCLabel { get; set; }
        public string PhaseDLabel { get; set; }
        #endregion

        #region Constructors
        public HarmonicsViewModel()
        {
            VoltageEnableRow = new HarmonicChartEnableRow(AppResources.HarmonicTableView_Voltage_Label);
            CurrentEnableRow = new HarmonicChartEnableRow(AppResources.HarmonicTableView_Current_Label);

            // The total rows show their name in the frequency column and no ratio.
            HarmonicInfo = new ObservableCollection<HarmonicRow>
            {
                new HarmonicRow(0, 0, "THD-F") { HarmonicRatio = null },
                new HarmonicRow(1, 0, "THD-R") { HarmonicRatio = null }
            };
            for (int ratio = 0; ratio <= ConstantsCollection.ThisManyHarmonics; ratio++)
            {
                HarmonicInfo.Add(new HarmonicRow(HarmonicInfo.Count, ratio, ""));
            }
        }
        #endregion
    }
}
