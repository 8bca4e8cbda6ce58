/*
 * Shows the timer table bound to a TimerTableViewModel, lets callers toggle its headers, and sends
 * resets to the app-wide meter controller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Charts;
using PMM2.WPF.Views.Meter.ViewModel;
using PMM2.WPF.ViewModels;
using PMM2.WPF.Classes;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.Collections;

namespace PMM2.WPF.Views.Meter
{
    public partial class TimerTableView : UserControl
    {
        private TimerTableViewModel _ViewModel;
        public MeterData Data { get; protected set; }
        protected readonly App _App = (App)Application.Current;

        public TimerTableView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null or any other TableViewModel type is ignored, keeping the previous view model and
        /// data context.
        /// </summary>
        public void AssignTable(TableViewModel viewModel)
        {
            if (viewModel != null)
            {
                if (viewModel is TimerTableViewModel)
                {
                    _ViewModel = (TimerTableViewModel)viewModel;
                    this.DataContext = _ViewModel;
                }
            }
        }

        /// <summary>
        /// Needs an earlier AssignTable with a TimerTableViewModel; otherwise _ViewModel is null
        /// and this throws.
        /// </summary>
        public void SetHeadersDisplay(bool isDisplayed)
        {
            _ViewModel.ShowHeaders = isDisplayed;
        }

        // Reset clicked
        private void ResetButton_Clicked(object sender, EventArgs e)
        {
            _App.CommonCollections.MeterController.ResetTimers();
        }
    }
}
