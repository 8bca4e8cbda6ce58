/*
 * Exposes the first two binary input states of a MeterData instance as open and closed booleans
 * for binding. The Data setter moves the PropertyChanged subscription from the old instance to the
 * new one. Any change raised by MeterData is re-raised here with an empty name, so bindings
 * re-read every input property, because each of them derives from Data.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.MeterDataModel;
using System.ComponentModel;

namespace PMM2.WPF.Views.Meter.ViewModel
{
    public class BinaryInputViewModel : NotifyPropertyChangedBase
    {
        private MeterData _Data;
        public BinaryInputViewModel()
        {
            // A default MeterData is created so the input getters have a non-null Data from the
            // start.
            Data = new MeterData(4, 2, 10);
        }
        public MeterData Data
        {
            get => _Data;
            set
            {
                if (_Data != null)
                {
                    _Data.PropertyChanged -= Data_PropertyChanged;
                }
                _Data = value;
                if (_Data != null)
                {
                    _Data.PropertyChanged += Data_PropertyChanged;
                }
                NotifyPropertyChanged("");
            }
        }
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("");
        }
        public bool InputClosed0
        {
            get
            {
                // An unknown (null) state counts as not closed, so InputOpen0 reports true until a
                // reading arrives.
                if(Data.BinaryInputStates[0]==null)
                {
                    return false;
                }
                else
                {
                    return ((bool)Data.BinaryInputStates[0]);
                }
            }
        }
        public bool InputOpen0
        {
            get
            {
                return !InputClosed0;
            }
        }
        public bool InputClosed1
        {
            get
            {
                // This applies the same null-as-not-closed rule to the second input.
                if (Data.BinaryInputStates[1] == null)
                {
                    return false;
                }
                else
                {
                    return ((bool)Data.BinaryInputStates[1]);
                }
            }
        }
        public bool InputOpen1
        {
            get
            {
                return !InputClosed1;
            }
        }
    }
}
