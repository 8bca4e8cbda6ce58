/*
 * Shows the binary-input table. The constructor creates a BinaryInputViewModel and makes it the
 * DataContext. UpdateData passes each new MeterData to that view model. It returns false and
 * changes nothing when the control is hidden or when another update still holds the single-slot
 * semaphore.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.Logging;
using PMM2.WPF.MeterDataModel;
using PMM2.WPF.Views.Meter.ViewModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace PMM2.WPF.Views.Meter
{
    /// <summary>
    /// Interaction logic for BinaryInputTableView.xaml
    /// </summary>
    public partial class BinaryInputTableView : UserControl, IUpdatableContentView
    {
        /// <summary>
        /// One slot, so at most one UpdateData call can be assigning data at a time.
        /// </summary>
        private SemaphoreSlim _Semaphore = new SemaphoreSlim(1, 1);
        private BinaryInputViewModel _ViewModel;

        public BinaryInputTableView()
        {
            _ViewModel = new BinaryInputViewModel();
            InitializeComponent();
            DataContext = _ViewModel;
        }

        public async void UpdateConfigurableStyles(MeterConfigSettings configSettings)
        {
        }

        /// <summary>
        /// Passes the latest meter data to the view model.
        /// </summary>
        public async Task<bool> UpdateData(MeterData data)
        {
            // A hidden view skips the update and returns false, so the caller can tell that no
            // data was applied.
            if (!IsVisible)
            {
                return false;
            }

            // Wait(0) tries to take the slot without blocking. A call that arrives while another
            // update holds it returns false at once instead of queueing.
            if (!_Semaphore.Wait(0))
            {
                LogHelper.LogInfo("BinaryInputTableView:Failed to update table, resource in use.");
                return false;
            }

            LogHelper.LogInfo("BinaryInputTableView:Update Started");
            var watch = new Stopwatch();
            watch.Start();

            _ViewModel.Data = data;

            LogHelper.LogInfo($"BinaryInputTableView:Update Completed in {watch.ElapsedMilliseconds} ms");
            _Semaphore.Release();
            return true;
        }
    }
}
