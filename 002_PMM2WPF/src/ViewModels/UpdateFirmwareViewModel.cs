/*
 * Backs the firmware update view with version strings, status and progress text, and a progress
 * fraction. Callers set CurrentProgressNdx and MaxProgressNdx in any order; each setter recomputes
 * ProgressValue, which is the only progress property that raises a change notification.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.LocalizationResources;

namespace PMM2.WPF.ViewModels
{
    public class UpdateFirmwareViewModel : NotifyPropertyChangedBase
    {
        #region Private Variables
        private string _StatusMessage;
        private string _ProgressMessage;
        private int _CurrentProgressNdx;
        private int _MaxProgressNdx;
        private double _ProgressValue;
        #endregion

        #region Public Variables
        /// <summary>
        /// FirmwareVer and BootloaderVer are auto-properties and raise no change notification.
        /// </summary>
        public string FirmwareVer
        {
            get;set;
        }
        public string BootloaderVer
        {
            get; set;
        }
        public string StatusMessage
        {
            get { return _StatusMessage; }
            set 
            {  
                _StatusMessage = value;
                NotifyPropertyChanged("StatusMessage");
            }
        }
        public string ProgressMessage
        {
            get { return _ProgressMessage; }
            set 
            {  
                _ProgressMessage = value;
                NotifyPropertyChanged("ProgressMessage");
            }
        }

        /// <summary>
        /// No notification is raised for the index itself; the view sees progress only through
        /// ProgressValue.
        /// </summary>
        public int CurrentProgressNdx
        {
            get { return _CurrentProgressNdx; }
            set
            {
                _CurrentProgressNdx = value;
                UpdateProgressValue();
            }
        }
        public int MaxProgressNdx
        {
            get { return _MaxProgressNdx; }
            set 
            {
                _MaxProgressNdx = value;
                UpdateProgressValue();
            }
        }

        public double ProgressValue
        {
            get { return _ProgressValue; }
            set 
            { 
                _ProgressValue = value;
                NotifyPropertyChanged("ProgressValue");
            }
        }
        #endregion

        #region Constructors
        public UpdateFirmwareViewModel() : base()
        {
            FirmwareVer = "";
            BootloaderVer = "";
            // Backing fields are assigned directly, so no notifications fire, and ProgressValue
            // keeps its default of 0.0.
            _StatusMessage = "";
            _ProgressMessage = "";

            _CurrentProgressNdx = 0;
            _MaxProgressNdx = 0;
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Resets the status to the select-firmware prompt and clears the progress text, but leaves
        /// the progress indexes and ProgressValue unchanged.
        /// </summary>
        public void InitializeUpdateFirmwareVM(string firmwareVer, string bootloaderVer)
        {
            FirmwareVer = firmwareVer;
            BootloaderVer = bootloaderVer;
            StatusMessage = AppResources.UpdateFirmwareViewModel_SelectFirmware;
            ProgressMessage = "";
        }
        #endregion

        #region Private Functions
        private void UpdateProgressValue()
        {
            // Current 3 of max 12 gives 0.25. A zero max yields 0.0 instead of the Infinity or NaN
            // that the double division would produce.
            ProgressValue = _MaxProgressNdx != 0 ? ((double)_CurrentProgressNdx / _MaxProgressNdx) : 0.0;
        }
        #endregion
    }
}
