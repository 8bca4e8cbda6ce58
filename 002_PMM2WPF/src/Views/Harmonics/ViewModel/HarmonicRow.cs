/*
 * Holds one row of a harmonic table: index, ratio and frequency text, plus per-phase voltage and
 * current values in two collections sized to PQMType.END. VA to VD and IA to ID read the A, B, C
 * and N slots, returning 0.0 if a collection is shorter. No collection events are hooked, so code
 * that writes values must call VoltageHarmonicData_CollectionChanged,
 * CurrentHarmonicData_CollectionChanged or NotifyCollectionChanged for bound views to refresh.
 */
using PMM2.WPF.Classes.Helpers;
using System;
using System.Collections.ObjectModel;

namespace PMM2.WPF.Views.Harmonics.ViewModel
{
    public class HarmonicRow : NotifyPropertyChangedBase
    {
        protected int _RowIndex;
        protected int? _HarmonicRatio;
        protected string _HarmonicFrequency;

        public string Empty
        {
            get
            {
                return "";
            }
        }

        public int RowIndex
        {
            get { return _RowIndex; }
            // Setters notify only on an actual change; writing the same value is silent.
            set
            {
                if (_RowIndex != value)
                {
                    _RowIndex = value;
                    NotifyPropertyChanged(nameof(RowIndex));
                }
            }
        }

        public int? HarmonicRatio
        {
            get { return _HarmonicRatio; }
            set
            {
                // Comparing int? values treats null versus a number as a change, and null to null
                // as none.
                if (_HarmonicRatio != value)
                {
                    _HarmonicRatio = value;
                    NotifyPropertyChanged(nameof(HarmonicRatio));
                }
            }
        }
        public string HarmonicFrequency
        {
            get { return _HarmonicFrequency; }
            set
            {
                if (_HarmonicFrequency != value)
                {
                    _HarmonicFrequency = value;
                    NotifyPropertyChanged(nameof(HarmonicFrequency));
                }
            }
        }

        /// <summary>
        /// Public setters allow swapping the collections; the getters below just read whichever
        /// collection is current, and nothing is notified on a swap.
        /// </summary>
        public ObservableCollection<double> VoltageHarmonicData { get; set; }

        public ObservableCollection<double> CurrentHarmonicData { get; set; }

        public double VA
        {
            get { return (this.VoltageHarmonicData.Count > (int)PQMType.A) ? this.VoltageHarmonicData[(int)PQMType.A] : 0.0; }
        }

        public double VB
        {
            get { return (this.VoltageHarmonicData.Count > (int)PQMType.B) ? this.VoltageHarmonicData[(int)PQMType.B] : 0.0; }
        }

        public double VC
        {
            get { return (this.VoltageHarmonicData.Count > (int)PQMType.C) ? this.VoltageHarmonicData[(int)PQMType.C] : 0.0; }
        }

        public double VD
        {
            get { return (this.VoltageHarmonicData.Count > (int)PQMType.N) ? this.VoltageHarmonicData[(int)PQMType.N] : 0.0; }
        }

        public double IA
        {
            get { return (this.CurrentHarmonicData.Count > (int)PQMType.A) ? this.CurrentHarmonicData[(int)PQMType.A] : 0.0; }
        }

        public double IB
        {
            get { return (this.CurrentHarmonicData.Count > (int)PQMType.B) ? this.CurrentHarmonicData[(int)PQMType.B] : 0.0; }
        }

        public double IC
        {
            get { return (this.CurrentHarmonicData.Count > (int)PQMType.C) ? this.CurrentHarmonicData[(int)PQMType.C] : 0.0; }
        }

        public double ID
        {
            get { return (this.CurrentHarmonicData.Count > (int)PQMType.N) ? this.CurrentHarmonicData[(int)PQMType.N] : 0.0; }
        }

        /// <summary>
        /// The property setters run before the collections exist, which works because they only
        /// compare and notify. HarmonicRatio is non-null here, so a row built this way always
        /// starts with a ratio.
        /// </summary>
        public HarmonicRow(int rowIndex, int harmonicRatio, string harmonicFrequency)
        {
            RowIndex = rowIndex;
            HarmonicRatio = harmonicRatio;
            HarmonicFrequency = harmonicFrequency;
            VoltageHarmonicData = new ObservableCollection<double>();
            CurrentHarmonicData = new ObservableCollection<double>();

            // Pre-fills one zero per PQMType slot so the indexed getters read real entries from
            // the start.
            for (int i = 0; i < (int)PQMType.END; ++i)
            {
                VoltageHarmonicData.Add(0.0);
                CurrentHarmonicData.Add(0.0);
            }
        }

        /// <summary>
        /// Raises only the four voltage getters; IA to ID are left untouched.
        /// </summary>
        public void VoltageHarmonicData_CollectionChanged()
        {
            NotifyPropertyChanged(nameof(VA));
            NotifyPropertyChanged(nameof(VB));
            NotifyPropertyChanged(nameof(VC));
            NotifyPropertyChanged(nameof(VD));
        }

        public void CurrentHarmonicData_CollectionChanged()
        {
            NotifyPropertyChanged(nameof(IA));
            NotifyPropertyChanged(nameof(IB));
            NotifyPropertyChanged(nameof(IC));
            NotifyPropertyChanged(nameof(ID));
        }

        public void NotifyCollectionChanged()
        {
            // WPF bindings take String.Empty as the property name to mean a change to every
            // property of the row.
            NotifyPropertyChanged(String.Empty);
        }
    }
}
