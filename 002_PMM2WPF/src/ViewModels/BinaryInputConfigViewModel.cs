/*
 * Exposes the binary input list from the application's shared configuration settings, plus a
 * localized column header that raises change notification, as the binding source for the binary
 * input configuration view.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.LocalizationResources;
using PMM2.WPF.Views;
using System.Collections.Generic;
using System.Windows;

namespace PMM2.WPF.ViewModels
{
    public class BinaryInputConfigViewModel : NotifyPropertyChangedBase
    {
        protected readonly App _App = (App)System.Windows.Application.Current;

        /// <summary>
        /// No change notification here, so replacing the list after the view has bound to it does
        /// not update the view.
        /// </summary>
        public List<BinaryInput> BinaryInputs { get; set; }

        private string _VoltageThresholdHeader;
        public string VoltageThresholdHeader { get { return _VoltageThresholdHeader; } set { _VoltageThresholdHeader = value; NotifyPropertyChanged("VoltageThresholdHeader"); } }
        public BinaryInputConfigViewModel()
        {
            BinaryInputs = _App.CommonCollections.ConfigSettings.BinaryInputs;
            VoltageThresholdHeader = AppResources.BinaryInputConfigViewModel_Threshold;
        }
    }
}
