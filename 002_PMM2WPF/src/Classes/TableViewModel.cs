/*
 * Base view model for one results table of type Meter, Timer or BinaryInput. It carries
 * visibility, header and value label sizes, a reset permission flag and the MeterData the table
 * shows. Each setter raises a change notification for WPF. The static defaults and scale factors
 * give the label sizes for small, medium and large tables.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.MeterDataModel;
using System;

namespace PMM2.WPF.Classes
{
    public class TableViewModel : NotifyPropertyChangedBase
    {
        // Variables 
        public enum TableType
        {
            Meter,
            Timer,
            BinaryInput
        }

        protected bool _IsVisible;
        protected Double _HeaderValueLabelScale;
        protected Double _ReadingValueLabelScale;

        protected MeterData _ActiveMeterData;
        private bool _TableAllowsReset;

        // Properties
        public TableType Type { get; set; }

        public bool IsVisible
        {
            get => _IsVisible;
            set
            {
                _IsVisible = value;
                NotifyPropertyChanged(nameof(IsVisible));
            }
        }

        //Variable font elements with default 
        public static readonly double DefaultTableHeaderSize = 23.0;
        public static readonly double SmallTableHeaderScaleFactor = 1.0;
        public static readonly double MediumTableHeaderScaleFactor = 1.2;
        public static readonly double LargeTableHeaderScaleFactor = 1.2;
        /// <summary>
        /// Virtual so that derived tables can override it. The value starts at
        /// DefaultTableHeaderSize, which is 23.0.
        /// </summary>
        public virtual Double HeaderValueLabelScale
        {
            get => _HeaderValueLabelScale;
            set
            {
                _HeaderValueLabelScale = value;
                NotifyPropertyChanged(nameof(HeaderValueLabelScale));
            }
        }

        public static readonly double DefaultTableValueSize = 28.0;
        public static readonly double SmallTableValueScaleFactor = 1.0;
        public static readonly double MediumTableValueScaleFactor = 1.5;
        public static readonly double LargeTableValueScaleFactor = 2.25;
        /// <summary>
        /// Also virtual. The value starts at DefaultTableValueSize, which is 28.0.
        /// </summary>
        public virtual Double ReadingValueLabelScale
        {
            get => _ReadingValueLabelScale;
            set
            {
                _ReadingValueLabelScale = value;
                NotifyPropertyChanged(nameof(ReadingValueLabelScale));
            }
        }

        /// <summary>
        /// The setter raises a change with an empty name, so every bound property of the table
        /// refreshes, since all of them may depend on the meter data.
        /// </summary>
        public virtual MeterData ActiveMeterData
        {
            get => _ActiveMeterData;
            set
            {
                _ActiveMeterData = value;
                NotifyPropertyChanged(string.Empty);
            }
        }

        public bool TableAllowsReset
        {
            get => _TableAllowsReset;
            set
            {
                _TableAllowsReset = value;
                NotifyPropertyChanged(nameof(TableAllowsReset));
            }
        }

        // Constructor
        protected readonly App _App = (App)System.Windows.Application.Current;
        /// <summary>
        /// The _App field initializer runs before this body. The two size fields and the meter data
        /// are written through their backing fields, so they raise no notification, while IsVisible
        /// and TableAllowsReset go through their setters.
        /// </summary>
        public TableViewModel(TableType type, bool isDisplayed)
        {
            _ReadingValueLabelScale = DefaultTableValueSize;
            _HeaderValueLabelScale = DefaultTableHeaderSize;
            IsVisible = isDisplayed;
            Type = type;
            _ActiveMeterData = new MeterData(4, 2, 10);
            TableAllowsReset = false;
        }
    }
}
