/*
 * Backs a system update view with a bindable list of files and the chosen file name and folder.
 * The folder has a second display copy that is refreshed only through the SelectedDir setter.
 */
using PMM2.WPF.Classes;
using PMM2.WPF.Classes.Helpers;
using System.Collections.ObjectModel;



namespace PMM2.WPF.ViewModels
{
    public class UpdateSystemViewModel : NotifyPropertyChangedBase
    {
        #region Private Variables
        private ObservableCollection<FileListItem> _ExternalFiles;
        private string _SelectedFileName;
        private string _SelectedlDir;
        #endregion

        #region Public Variables
        public ObservableCollection<FileListItem> ExternalFiles
        {
            get { return _ExternalFiles; }
            set
            {
                _ExternalFiles = value;
                NotifyPropertyChanged("ExternalFiles");
            }
        }

        public string SelectedFileName
        {
            get { return _SelectedFileName; }
            set 
            { 
                _SelectedFileName = value;
                NotifyPropertyChanged("SelectedFileName");
            }
        }
        /// <summary>
        /// Copies the folder into the display property and raises its notification here, because
        /// SelectedlDirDisp is an auto-property that notifies nothing itself; assigning it directly
        /// will not update the view.
        /// </summary>
        public string SelectedDir
        {
            get { return _SelectedlDir; }
            set 
            {
                _SelectedlDir = value;
                NotifyPropertyChanged("SelectedDir");
                SelectedlDirDisp = _SelectedlDir;
                NotifyPropertyChanged("SelectedlDirDisp");
            }
        }
        public string SelectedlDirDisp
        {
            get;set;
        }
        #endregion

        #region Constructors
        public UpdateSystemViewModel() : base()
        {
            _ExternalFiles = new ObservableCollection<FileListItem>();
            _SelectedFileName = "";
            // Assigned through the property so that both the folder and its display copy start as
            // empty strings.
            SelectedDir = "";
        }
        #endregion

    }
}
