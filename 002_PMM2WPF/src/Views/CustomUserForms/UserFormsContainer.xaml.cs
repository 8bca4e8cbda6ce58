/*
 * Hosts the user forms page. InitForm must run before the forms are used: it rebuilds the script
 * object list with the meter controller's interface object named "Pmm", then hands the list to
 * BaseUserForm.Init together with "Home", the form and form-data storage folders, and the main
 * window. The back button returns to the meter page.
 */
namespace PMM2.WPF.Views.CustomUserForms
{
    using PelneRix;
    using PMM2.WPF.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using CommonCollections = Collections.CommonCollections;

    public partial class UserFormsContainer : UserControl
    {
        private App _App;
        private List<ScriptObject> _ScriptObjects;

        public UserFormsContainer()
        {
            _App = (App)Application.Current;

            this.InitializeComponent();
            _ScriptObjects = new List<ScriptObject>();
        }

        public void InitForm()
        {
            // Clearing first means repeated calls register "Pmm" only once, with the controller's
            // current object.
            _ScriptObjects.Clear();
            _ScriptObjects.Add(new ScriptObject("Pmm", _App.CommonCollections.MeterController.GetInterfaceObj()));
            BaseUserForm.Init(_ScriptObjects, "Home", _App.Storage.GetPmmStoragePath(ConstantsCollection.UserFormFileFolder), _App.Storage.GetPmmStoragePath(ConstantsCollection.UserFormDataFileFolder), _App.MainWindow);
        }

        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            _App.MainWindow.ChangePage(Collections.CommonCollections.PMM2PageView.Meter);
        }

    }
}
