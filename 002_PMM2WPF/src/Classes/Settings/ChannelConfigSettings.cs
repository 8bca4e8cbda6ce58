/*
 * Holds the channel configuration shown in one table: one collection of current channel items and
 * one of voltage channel items, with ChannelTableItems pointing at whichever collection
 * SelectedType picks. The constructor creates empty collections, the min/max periods and the fixed
 * voltage and current range lists. InitializeChannelConfig must then run, once the app's phase
 * references exist, to add four items to each collection and set the reference channel. The
 * min/max period is kept separately for current and voltage and is read or written through
 * MinMaxDisplay as an enum description. SetAllProperty copies one property from the first table
 * row to the other rows by reflection.
 */
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.LocalizationResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace PMM2.WPF.Classes.Settings
{
    public class ChannelConfigSettings : NotifyPropertyChangedBase
    {
        private App _App;
        #region Members

        #region Channel Settings

        private MeterConfigSettings.ChannelType _SelectedType;
        /// <summary>
        /// This points at CurrentChannelItems or VoltageChannelItems itself, not a copy, so edits
        /// made through the table land in that collection.
        /// </summary>
        private ObservableCollection<ChannelConfigItem> _ChannelTableItems;
        private string _MinMaxDisplay;

        #endregion

        #endregion

        #region Properties

        #region Channel Settings

        public ObservableCollection<ChannelConfigItem> CurrentChannelItems { get; set; }
        public ObservableCollection<ChannelConfigItem> VoltageChannelItems { get; set; }
        /// <summary>
        /// True only while the SelectedType setter is swapping the table source and updating its
        /// rows.
        /// </summary>
        public bool SwitchingTableItems { get; internal set; }
        public MeterConfigSettings.ChannelType SelectedType
        {
            get { return _SelectedType; }
            set
            {
                SwitchingTableItems = true;
                _SelectedType = value;

                // The table is repointed before the loop below so the loop updates the rows of the
                // newly chosen collection; ChannelTableItems must be non-null here, which is why
                // the constructor creates both collections before setting SelectedType.
                if (_SelectedType == MeterConfigSettings.ChannelType.Current)
                    ChannelTableItems = CurrentChannelItems;
                else
                    ChannelTableItems = VoltageChannelItems;

                // update on/off switching enable before binding it to datagrid
                for (int ndx = 0; ndx < ChannelTableItems.Count; ndx++)
                {
                    // The external CT switch is shown only on current channel rows.
                    ChannelTableItems[ndx].IsExtCTSwitchVisible = (_SelectedType == MeterConfigSettings.ChannelType.Current);
                }

                NotifyPropertyChanged("SelectedType");
                // MinMaxDisplay reads the period of the active type, so its text changes whenever
                // the type does.
                NotifyPropertyChanged("MinMaxLabel");
                NotifyPropertyChanged("MinMaxDisplay");

                SwitchingTableItems = false;
            }
        }
        public ObservableCollection<ChannelConfigItem> ChannelTableItems
        {
            get { return _ChannelTableItems; }
            set
            {
                _ChannelTableItems = value;
                NotifyPropertyChanged("ChannelTableItems");
            }
        }
        /// <summary>
        /// Null until ReferenceChannelBinding is first set, so the binding getter cannot be read
        /// before InitializeChannelConfig runs.
        /// </summary>
        public PhaseReference ReferenceChannel { get; set; }
        public string ReferenceChannelBinding
        {
            get { return ReferenceChannel.ReferenceDisplay; }
            set
            {
                if (_App != null)
                {
                    // Matches the display text against the app's phase references; unknown text
                    // falls back to EmptyPhaseReference, while a null _App leaves ReferenceChannel
                    // unchanged but still raises the notification.
                    var selectedPhase = _App.CommonCollections.ConfigSettings.PhaseReferences.FirstOrDefault(p => p.ReferenceDisplay.Equals(value));
                    if (selectedPhase != null)
                        ReferenceChannel = selectedPhase;
                    else
                        ReferenceChannel = _App.CommonCollections.ConfigSettings.EmptyPhaseReference;
                }
                NotifyPropertyChanged("ReferenceChannelBinding");
            }
        }
        public MinMaxPeriodType CurrentMinMax { get; set; }
        public MinMaxPeriodType VoltageMinMax { get; set; }
        public string MinMaxDisplay
        {
            get
            {
                // The getter derives the text from the enum of the active type; the setter parses
                // the text back into that same enum and leaves the other type's period alone.
                if (_SelectedType == MeterConfigSettings.ChannelType.Current)
                {
                    return EnumHelper.GetDescription(CurrentMinMax);
                }
                else
                {
                    return EnumHelper.GetDescription(VoltageMinMax);
                }
            }
            set
            {
                _MinMaxDisplay = value;
                if (_SelectedType == MeterConfigSettings.ChannelType.Current)
                {
                    CurrentMinMax = EnumHelper.GetValueFromDescription<MinMaxPeriodType>(_MinMaxDisplay);
                }
                else
                {
                    VoltageMinMax = EnumHelper.GetValueFromDescription<MinMaxPeriodType>(_MinMaxDisplay);
                }
                NotifyPropertyChanged("MinMaxDisplay");
            }
        }
        public List<ChannelRangeSetting> VoltageChannelRanges { get; set; }
        public List<ChannelRangeSetting> CurrentChannelRanges { get; set; }

        #endregion

        #endregion

        #region Constructor

        public ChannelConfigSettings(App app)
        {
            _App = app;

            // switching
            SwitchingTableItems = false;

            CurrentChannelItems = new ObservableCollection<ChannelConfigItem>();
            VoltageChannelItems = new ObservableCollection<ChannelConfigItem>();

            // Both types start with a one-cycle min/max period.
            CurrentMinMax = MinMaxPeriodType.OneCycle;
            VoltageMinMax = MinMaxPeriodType.OneCycle;

            // Set through the property to run its switching logic; the collections are still empty
            // here, so only the table source and the notifications change.
            SelectedType = MeterConfigSettings.ChannelType.Current;

            // Each entry carries an index, a label, a limit and a channel scope; the auto entry
            // uses -1 as its limit, and voltage limits are in volts.
            VoltageChannelRanges = new List<ChannelRangeSetting>() {
                new ChannelRangeSetting(0, Collections.ConstantsCollection.ChannelRangeAuto, -1, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(1, "2V", 2, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(2, "10V", 10, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(3, "30V", 30, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(4, "150V", 150, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(5, "300V", 300, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(6, "1000V", 1000, RangeOnChannel.AllChannels)
            };

            // Current limits are in milliamps (1A is 1000); the 1mA and 20mA ranges apply only to
            // channel 4, and 100A applies to every channel except channel 4.
            CurrentChannelRanges = new List<ChannelRangeSetting>() {
                new ChannelRangeSetting(0, Collections.ConstantsCollection.ChannelRangeAuto, -1, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(1, "1mA", 1, RangeOnChannel.Channel4),
                new ChannelRangeSetting(2, "20mA", 20, RangeOnChannel.Channel4),
                new ChannelRangeSetting(3, "500mA", 500, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(4, "1A", 1000, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(5, "3A", 3000, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(6, "10A", 10000, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(7, "32A", 32000, RangeOnChannel.AllChannels),
                new ChannelRangeSetting(8, "100A", 100000, RangeOnChannel.NotChannel4),
            };
        }

        #endregion

        #region Init/Set methods

        /// <summary>
        /// Explicit values fix the integer that each mode converts to.
        /// </summary>
        public enum ChannelMode
        {
            AC = 0,
            DC = 1,
            RMS = 2,
            Average = 3
        }

        public enum TriggerType
        {
            Off,
            /// <summary>
            /// The Description attributes carry the comparison symbols; Off has no attribute.
            /// </summary>
            [Description(">")]
            GreaterThan,
            [Description("<")]
            LessThan
        }

        public enum MinMaxPeriodType
        {
            Integrated,
            OneCycle
        }

        public enum RangeOnChannel
        {
            AllChannels,
            NotChannel4,
            Channel4
        }

        /// <summary>
        /// initialize channel config
        /// </summary>
        public void InitializeChannelConfig()
        {
            // First throws if the app's phase references lack any of I1–I4 or V1–V4, so those must
            // be loaded before this runs; calling the method twice appends a second set of four
            // items to each collection.
            CurrentChannelItems.Add(new ChannelConfigItem(0, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.I1).ReferenceDisplay, MeterConfigSettings.ChannelType.Current, _App));
            CurrentChannelItems.Add(new ChannelConfigItem(1, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.I2).ReferenceDisplay, MeterConfigSettings.ChannelType.Current, _App));
            CurrentChannelItems.Add(new ChannelConfigItem(2, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.I3).ReferenceDisplay, MeterConfigSettings.ChannelType.Current, _App));
            CurrentChannelItems.Add(new ChannelConfigItem(3, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.I4).ReferenceDisplay, MeterConfigSettings.ChannelType.Current, _App));
            VoltageChannelItems.Add(new ChannelConfigItem(0, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.V1).ReferenceDisplay, MeterConfigSettings.ChannelType.Voltage, _App));
            VoltageChannelItems.Add(new ChannelConfigItem(1, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.V2).ReferenceDisplay, MeterConfigSettings.ChannelType.Voltage, _App));
            VoltageChannelItems.Add(new ChannelConfigItem(2, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.V3).ReferenceDisplay, MeterConfigSettings.ChannelType.Voltage, _App));
            VoltageChannelItems.Add(new ChannelConfigItem(3, _App.CommonCollections.ConfigSettings.PhaseReferences.First(r => r.ReferenceID == MeterConfigSettings.PhaseReferenceID.V4).ReferenceDisplay, MeterConfigSettings.ChannelType.Voltage, _App));

            // Assigned directly rather than through SelectedType, so IsExtCTSwitchVisible on the
            // rows is not set here.
            ChannelTableItems = CurrentChannelItems;
            // The reference is chosen by display text, so V1's enum description must match some
            // ReferenceDisplay; otherwise EmptyPhaseReference is used.
            ReferenceChannelBinding = EnumHelper.GetDescription(MeterConfigSettings.PhaseReferenceID.V1);
        }

        public void SetChannelItems(ObservableCollection<ChannelConfigItem> voltageChannelItems, ObservableCollection<ChannelConfigItem> currentChannelItems)
        {
            // The old collections are cleared before the references are replaced, so
            // ChannelTableItems and any other holder of them see empty lists until SelectedType is
            // set again.
            VoltageChannelItems.Clear();
            VoltageChannelItems = voltageChannelItems;
            CurrentChannelItems.Clear();
            CurrentChannelItems = currentChannelItems;
        }

        /// <summary>
        /// Update channel phase label on voltage and current table items
        /// </summary>
        public void UpdatePhaseLabelsForChannels()
        {
            // Re-reads the display text for the current reference ID so that renamed phase labels
            // show; an index below zero leaves the binding as it is.
            var phaseRefNdx = _App.CommonCollections.ConfigSettings.GetNdxOfPhaseReferencID(ReferenceChannel.ReferenceID);
            if (phaseRefNdx >= 0)
                ReferenceChannelBinding = _App.CommonCollections.ConfigSettings.PhaseReferences[phaseRefNdx].ReferenceDisplay;

            // The loop bound comes from the app's ChannelConfig, but the same index is used on
            // this object's current and voltage lists, so both lists need at least that many
            // items.
            for (int ndx = 0; ndx < _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelItems.Count; ndx++)
            {
                var currentPhaseNdx = _App.CommonCollections.ConfigSettings.GetNdxOfPhaseReferencID(CurrentChannelItems[ndx].Channel.ReferenceID);
                if (currentPhaseNdx >= 0)
                    CurrentChannelItems[ndx].ChannelBinding = _App.CommonCollections.ConfigSettings.PhaseReferences[currentPhaseNdx].ReferenceDisplay;

                var voltagePhaseNdx = _App.CommonCollections.ConfigSettings.GetNdxOfPhaseReferencID(VoltageChannelItems[ndx].Channel.ReferenceID);
                if (voltagePhaseNdx >= 0)
                    VoltageChannelItems[ndx].ChannelBinding = _App.CommonCollections.ConfigSettings.PhaseReferences[voltagePhaseNdx].ReferenceDisplay;
            }
        }

        /// <summary>
        /// Set property to all channels present on table
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="maxItems"></param>
        public void SetAllProperty(string propertyName, int maxItems = -1)
        {
            // A negative maxItems, which is the default, means every row in the table; for
            // example, maxItems 3 copies row 0's value into rows 1 and 2 only.
            maxItems = maxItems < 0 ? ChannelTableItems.Count : maxItems;

            var channelProperty = GetChannelConfigProperty(propertyName);
            var channelValue = GetChannelConfigPropertyValue(propertyName);

            // A property name that does not exist, or a first-row value that is null, leaves every
            // row unchanged.
            if (channelValue != null)
            {
                for (int ndx = 1; ndx < maxItems; ndx++)
                {
                    // set all property based on 1st channel
                    channelProperty.SetValue(ChannelTableItems[ndx], channelValue);
                }
            }
        }

        /// <summary>
        /// Get channel config property based on property name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private System.Reflection.PropertyInfo GetChannelConfigProperty(string propertyName)
        {
            // get property
            return ChannelTableItems[0].GetType().GetProperty(propertyName);
        }

        /// <summary>
        /// Get value from applicable channel config property based on property name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private object GetChannelConfigPropertyValue(string propertyName)
        {
            // Needs at least one table row; Type.GetProperty returns null for an unknown public
            // property name, which makes the result here null.
            var channelProperty = GetChannelConfigProperty(propertyName);
            if (channelProperty != null)
                return channelProperty.GetValue(ChannelTableItems[0]);

            return null;
        }

        /// <summary>
        /// notify binding
        /// </summary>
        public void NotifyChanged()
        {
            // An empty name tells WPF bindings to refresh every property of this object.
            NotifyPropertyChanged(string.Empty);
        }

        #endregion
    }
}
