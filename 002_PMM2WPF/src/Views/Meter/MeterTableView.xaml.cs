/*
 * A WPF control that shows one meter table, binds it as the data context, and collapses or
 * restores grid rows per channel to match which current and voltage channels are enabled in the
 * application's channel configuration. It reaches shared configuration and the meter controller
 * through the running App instance captured at construction. AssignTable has to run first: until
 * then UpdateEnabledChannels leaves the layout untouched, and the reset handler reads MeterTable's
 * type. The reset button only acts on the two min/max table types.
 */
using PMM2.WPF.Classes;
using PmmDriver;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace PMM2.WPF.Views.Meter
{
    /// <summary>
    /// Interaction logic for MeterTableView.xaml
    /// </summary>
    public partial class MeterTableView : UserControl
    {
        /// <summary>
        /// Cached once from Application.Current, so every method here works on the same
        /// application-wide collections.
        /// </summary>
        protected readonly App _App;

        #region Instance

        public MeterTableView()
        {
            InitializeComponent();

            // The cast requires the running application object to be this project's App type.
            _App = (App)Application.Current;
        }

        public void AssignTable(MeterTable meterTable)
        {
            // The table is stored before it becomes the DataContext, so bindings and later calls
            // that read MeterTable see the same instance.
            MeterTable = meterTable;
            DataContext = MeterTable;
        }

        #endregion

        #region Instance Properties

        /// <summary>
        /// Only this control sets it. It stays null until AssignTable is called.
        /// </summary>
        public MeterTable MeterTable { get; protected set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Walks at most four channels and sets the height of each channel's value row and units
        /// row. Whether a row shows depends on the table type and the enabled flags for that
        /// channel.
        /// </summary>
        public void UpdateEnabledChannels()
        {
            // The bound is the smaller of 4 and the current-channel count. The voltage list is
            // indexed with the same index, so it needs at least that many items.
            for (int index = 0; index < 4 && index < _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems.Count; index++)
            {
                bool currentEnabled = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems[index].IsEnabled;
                bool voltageEnabled = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelItems[index].IsEnabled;
                // Channel rows start at grid row 2 and take two rows each: index 0 uses rows 2 and
                // 3, and index 3 uses rows 8 and 9. The grid must contain each gridRow, because
                // only the units row is bounds-checked.
                int gridRow = index * 2 + 2;  // grid containing each channel
                int unitsRow = gridRow + 1;  // row defn for units of each channel

                // MeterTable does not change inside the loop, so this returns on the first pass
                // before any row is touched.
                if (MeterTable == null)
                {
                    return;
                }

                // Table types not listed below match no case, so their rows keep whatever heights
                // they already had.
                switch (MeterTable.MeterType)
                {
                    case MeterTable.MeterTableType.Voltage:
                    case MeterTable.MeterTableType.VoltageFreq:
                    case MeterTable.MeterTableType.VoltageMinMax:
                        if (voltageEnabled)
                        {
                            // Star sizing makes the row share the leftover space again after it
                            // was collapsed to zero.
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(1, GridUnitType.Star); // hiding can result in assigning the value in new channel to all channels
                            // The units row is optional: grids with fewer rows skip it without
                            // error.
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(1); // show units (scale, PT ratio) for each channel
                            }
                        }
                        else
                        {
                            // A height of zero hides the row while keeping the row indexes stable
                            // for later channels.
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(0);
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(0);
                            }
                        }
                        break;

                    case MeterTable.MeterTableType.Current:
                    case MeterTable.MeterTableType.CurrentFreq:
                    case MeterTable.MeterTableType.CurrentMinMax:
                        if (currentEnabled)
                        {
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(1, GridUnitType.Star); // hiding can result in assigning the value in new channel to all channels
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(1); // show units (scale, CT ratio) for each channel
                            }
                        }
                        else
                        {
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(0);
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(0);
                            }
                        }
                        break;

                    case MeterTable.MeterTableType.Frequency:
                        // Frequency rows stay visible when either input is enabled and are hidden
                        // only when both are off.
                        if (!currentEnabled && !voltageEnabled)
                        {
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(0);
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(0);
                            }
                        }
                        else
                        {
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(1, GridUnitType.Star); // hiding can result in assigning the value in new channel to all channels
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(1); // show units (scale, CT ratio) for each channel
                            }
                        }
                        break;

                    case MeterTable.MeterTableType.Power:
                    case MeterTable.MeterTableType.PowerKvaPf:
                        // A power value needs both inputs, so the row shows only when current and
                        // voltage are both enabled. On bools, the non-short-circuit & gives the
                        // same result as &&.
                        if (currentEnabled & voltageEnabled)
                        {
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(1, GridUnitType.Star); // hiding can result in assigning the value in new channel to all channels
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(1); // show units (scale, CT ratio) for each channel
                            }
                        }
                        else
                        {
                            MeterTableGrid.RowDefinitions[gridRow].Height = new GridLength(0);
                            if (MeterTableGrid.RowDefinitions.Count > unitsRow)
                            {
                                MeterTableGrid.RowDefinitions[unitsRow].Height = new GridLength(0);
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Other table types ignore the click. This handler reads MeterTable's type, so AssignTable
        /// must have run first.
        /// </summary>
        private void ResetButton_Clicked(object sender, RoutedEventArgs e)
        {
            if (MeterTable.MeterType == MeterTable.MeterTableType.CurrentMinMax || MeterTable.MeterType == MeterTable.MeterTableType.VoltageMinMax)
            {
                _App.CommonCollections.MeterController.ResetMinMax();
            }
        }        
        #endregion

    }
}
