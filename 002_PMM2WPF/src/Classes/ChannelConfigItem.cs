/*
 * Holds the editable settings of one measurement channel for a configuration grid. Each value is
 * kept twice: a stored field, and a Binding property that the grid shows and edits. Binding
 * getters return an empty string or null while the channel is disabled, and IsEnabled runs
 * EnableChannel or DisableChannel to blank or restore them without losing the stored values. Edits
 * through Binding setters call MarkAsUpdated, which sets NeedsUpdate unless the shared
 * ChannelConfig is switching table items, while plain setters such as IntegrationCycles fill both
 * fields without flagging. Mode, trigger type and the external CT switch in turn enable or disable
 * the inputs that depend on them.
 */
using Newtonsoft.Json;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Classes.Settings;
using PMM2.WPF.Collections;
using PMM2.WPF.Views.Popups;
using System.Linq;
using System.Windows;
using static PMM2.WPF.Classes.Settings.ChannelConfigSettings;
using static PMM2.WPF.Classes.Settings.MeterConfigSettings;

namespace PMM2.WPF.Classes
{
	public class ChannelConfigItem : NotifyPropertyChangedBase
	{
		// due to binding, the actual settings are stored in separate fields
		// the currently representing value gets stored in one or the ather field, depending on the binding
		public int ChannelItemNdx { get; set; }
		public ChannelType Type { get; set; }
		
		/// <summary>
		/// Source of the shared phase reference and range lists. MarkAsUpdated reads it without a
		/// null check, and the constructor reaches MarkAsUpdated through ModeBinding, so the item
		/// needs a non-null App.
		/// </summary>
		private readonly App _App;

		private double _AnalogZeroThreshold;
		public double AnalogZeroThreshold
		{
			get => _AnalogZeroThreshold;
			set
			{
				_AnalogZeroThreshold = value;
				// Changing the threshold sets the separate analog-zero flag rather than
				// NeedsUpdate, and raises no change notification.
				NeedsAnalgZeroUpdate = true;
			}
		}

		private double _AnalogDebounceMs;
		public double AnalogDebounceMs
		{
			get => _AnalogDebounceMs;
			set
			{
				// Values from 1 to 6 inclusive are kept; anything else, such as 0.5 or 7, shows a
				// fading message and leaves the previous value in place.
				if (value >= 1 && value <= 6)
				{
					_AnalogDebounceMs = value;
					NeedsAnalgZeroUpdate = true;
				}
				else
				{
					FadingSelfClosingMessageBox f = new("1ms Min - 6ms Max");
					f.Show();
				}

				// Raised in both branches, so after a rejected entry the bound box re-reads and
				// shows the unchanged value.
				NotifyPropertyChanged("AnalogDebounceMs");
			}
		}



		public PhaseReference Channel { get; set; }
		public string ChannelBinding
		{
			get => Channel.ReferenceDisplay;
			set
			{
				// Without an App the text is ignored and Channel keeps its current reference.
				if (_App != null)
				{
					PhaseReference? newVal = _App.CommonCollections.ConfigSettings.PhaseReferences.FirstOrDefault(p => p.ReferenceDisplay.Equals(value));
					if (newVal != null)
					{
						Channel = newVal;
					}
					else
					{
						// Text that matches no ReferenceDisplay falls back to the shared empty
						// reference rather than keeping the old one.
						Channel = _App.CommonCollections.ConfigSettings.EmptyPhaseReference;
					}
				}
				
				NotifyPropertyChanged("ChannelBinding");
			}
		}


		public bool IsEnabledRange
		{
			// Voltage channels accept a range whenever they are enabled; other channel types lose
			// range selection while the external CT switch is on.
			get => _IsEnabled && (Type == ChannelType.Voltage || !IsExtCTSwitchOn);
		}
		private bool _IsEnabled;
		public bool IsEnabled
		{
			get => _IsEnabled;
			set
			{
				_IsEnabled = value;
				NotifyPropertyChanged("IsEnabled");
				// IsEnabledRange is computed from _IsEnabled, so it has to be re-announced here.
				NotifyPropertyChanged("IsEnabledRange");

				// Enabling re-assigns each Binding from its stored value. Disabling nulls the
				// Binding fields, whose setters then leave the stored values alone, so a later
				// enable brings them back.
				if(_IsEnabled)
				{
					EnableChannel();
				}
				else
				{
					DisableChannel();
				}

				SetExternalCTScaleEnableStatus();
				SetTriggerLevelEnableStatus();

				MarkAsUpdated();
			}
		}


		public ChannelMode Mode { get; set; }
		public string ModeBinding
		{
			get
			{
				// A disabled channel shows a blank mode cell while Mode keeps its value.
				if (IsEnabled)
				{
					return EnumHelper.GetDescription(Mode);
				}
				return "";
			}
			set
			{
				Mode = EnumHelper.GetValueFromDescription<ChannelMode>(value);

				// Cycle-based modes allow only integration cycles, DC allows only integration
				// seconds, and any other mode allows both.
				if(Mode == ChannelMode.AC || Mode == ChannelMode.Average || Mode == ChannelMode.RMS)
				{
					IsIntegrationCyclesEnabled = true;
					IsIntegrationSecondsEnabled = false;
				}
				else if(Mode == ChannelMode.DC)
				{
					IsIntegrationCyclesEnabled = false;
					IsIntegrationSecondsEnabled = true;
				}
				else
				{
					IsIntegrationCyclesEnabled = true;
					IsIntegrationSecondsEnabled = true;
				}

				MarkAsUpdated();
				NotifyPropertyChanged("ModeBinding");
			}
		}

		private int _IntegrationCycles;
		public int IntegrationCycles
		{
			get => _IntegrationCycles;
			set
			{
				_IntegrationCycles = value;
				_IntegrationCyclesBinding = value;
				NotifyPropertyChanged("IntegrationCyclesBinding");
			}
		}
		private int? _IntegrationCyclesBinding;
		public int? IntegrationCyclesBinding
		{
			get => _IntegrationCyclesBinding;
			set
			{
				_IntegrationCyclesBinding = value;
				// A null entry, from a cleared box or from DisableChannel, leaves
				// _IntegrationCycles unchanged for EnableChannel to restore.
				if (_IntegrationCyclesBinding.HasValue)
				{
					_IntegrationCycles = _IntegrationCyclesBinding.Value;
				}

				MarkAsUpdated();
				NotifyPropertyChanged("IntegrationCyclesBinding");
			}
		}

		private bool _IsIntegrationCyclesEnabled;
		public bool IsIntegrationCyclesEnabled
		{
			get => _IsIntegrationCyclesEnabled;
			set
			{
				_IsIntegrationCyclesEnabled = value;
				MarkAsUpdated();
				NotifyPropertyChanged("IsIntegrationCyclesEnabled");
			}
		}


		private double _IntegrationSeconds;
		public double IntegrationSeconds
		{
			get => _IntegrationSeconds;
			set
			{
				_IntegrationSeconds = value;
				_IntegrationSecondsBinding = value;
				NotifyPropertyChanged("IntegrationSecondsBinding");
			}
		}
		private double? _IntegrationSecondsBinding;
		public double? IntegrationSecondsBinding
		{
			get => _IntegrationSecondsBinding;
			set
			{
				_IntegrationSecondsBinding = value;
				// Same rule as the cycles binding: null keeps the last stored seconds.
				if(_IntegrationSecondsBinding.HasValue)
				{
					_IntegrationSeconds = _IntegrationSecondsBinding.Value;
				}

				MarkAsUpdated();
				NotifyPropertyChanged("IntegrationSecondsBinding");
			}
		}
		private bool _IsIntegrationSecondsEnabled;
		public bool IsIntegrationSecondsEnabled
		{
			get => _IsIntegrationSecondsEnabled;
			set
			{
				_IsIntegrationSecondsEnabled = value;
				MarkAsUpdated();
				NotifyPropertyChanged("IsIntegrationSecondsEnabled");
			}
		}



		public ChannelRangeSetting SelectedRange { get; set; }
		public string RangeBinding
		{
			get
			{
				if (IsEnabled)
				{
					return SelectedRange.RangeName;
				}
				return "";
			}
			set
			{
				if (_App != null)
				{
					ChannelRangeSetting? newVal = null;
					// Voltage channels look the name up in the voltage range list; every other
					// channel type uses the current range list.
					if (Type == ChannelType.Voltage)
					{
						newVal = _App.CommonCollections.ConfigSettings.ChannelConfig.VoltageChannelRanges.FirstOrDefault(r => r.RangeName == value);
					}
					else
					{
						newVal = _App.CommonCollections.ConfigSettings.ChannelConfig.CurrentChannelRanges.FirstOrDefault(r => r.RangeName == value);
					}

					// A name that is not in the list, such as the null sent by DisableChannel when
					// every range has a name, keeps SelectedRange as it was.
					if (newVal != null)
					{
						SelectedRange = newVal;
					}
				}
				
				MarkAsUpdated();
				NotifyPropertyChanged("RangeBinding");
			}
		}


		public TriggerType TriggerType { get; set; }
		public string TriggerTypeBinding
		{
			get
			{
				if (IsEnabled)
				{
					return EnumHelper.GetDescription(TriggerType);
				}
				return "";
			}
			set
			{
				TriggerType = EnumHelper.GetValueFromDescription<TriggerType>(value);
				// The trigger level input is enabled only for an enabled channel whose trigger is
				// not Off.
				SetTriggerLevelEnableStatus();

				// Off is shown as text at font size 24 with no padding; any other type is shown as
				// a symbol at size 48, lifted by a -17 top margin.
				if (TriggerType == TriggerType.Off)
				{
					TriggerTypeButtonFontSize = ConstantsCollection.ChannelConfigTriggerTypeButtonTextFontSize;
					TriggerTypeButtonPadding = ConstantsCollection.ChannelConfigTriggerTypeButtonTextSpacing;
				}
                else
                {
					TriggerTypeButtonFontSize = ConstantsCollection.ChannelConfigTriggerTypeButtonSymbolFontSize;
					TriggerTypeButtonPadding = ConstantsCollection.ChannelConfigTriggerTypeButtonSymbolSpacing;
				}

				MarkAsUpdated();
				NotifyPropertyChanged("TriggerTypeBinding");
			}
		}

		public double TriggerLevel { get; set; }
		public double? TriggerLevelBinding
		{
			get
			{
				if (IsEnabled)
				{
					return TriggerLevel;
				}
				// Null blanks the level box while the channel is disabled; a null written back
				// leaves TriggerLevel unchanged.
				return null;
			}
			set
			{
				if (value.HasValue)
				{
					TriggerLevel = value.Value;
				}

				MarkAsUpdated();
				NotifyPropertyChanged("TriggerLevelBinding");
			}
		}


		private bool _IsTriggerLevelEnabled;
		public bool IsTriggerLevelEnabled
		{
			get => _IsTriggerLevelEnabled;
			set 
			{
				_IsTriggerLevelEnabled = value;
				MarkAsUpdated();
				NotifyPropertyChanged(nameof(IsTriggerLevelEnabled));
			}
		}

		private bool _IsLowPassEnabled;
		public bool IsLowPassEnabled
		{
			get => _IsLowPassEnabled;
			set 
			{
				_IsLowPassEnabled = value;
				MarkAsUpdated();
				NotifyPropertyChanged(nameof(IsLowPassEnabled));
			}
		}

		private bool _IsExtCTSwitchOn;
		public bool IsExtCTSwitchOn
		{
			get => _IsExtCTSwitchOn;
			set
			{
				_IsExtCTSwitchOn = value;
				MarkAsUpdated();
				NotifyPropertyChanged("IsExtCTSwitchOn");
				NotifyPropertyChanged("IsEnabledRange");

				// Re-evaluated here, although the CT section follows only _IsEnabled and not the
				// switch.
				SetExternalCTScaleEnableStatus();
			}
		}


		private double _ExternalCTScale;
		public double ExternalCTScale
		{
			get => _ExternalCTScale;
			set
			{
				_ExternalCTScale = value;
				_ExternalCTScaleBinding = value;
				NotifyPropertyChanged("ExternalCTScaleBinding");
			}
		}
		private double? _ExternalCTScaleBinding;
		public double? ExternalCTScaleBinding
		{
			get => _ExternalCTScaleBinding;
			set
			{
				_ExternalCTScaleBinding = value;
				if (_ExternalCTScaleBinding.HasValue)
				{
					// Only reached when a value is present, so GetValueOrDefault returns that
					// value.
					_ExternalCTScale = _ExternalCTScaleBinding.GetValueOrDefault();
				}

				MarkAsUpdated();
				NotifyPropertyChanged("ExternalCTScaleBinding");
			}
		}


		private bool _IsExternalCTSectionEnabled = true;
		public bool IsExternalCTSectionEnabled
		{
			get => _IsExternalCTSectionEnabled;
			// This setter raises no notification; SetExternalCTScaleEnableStatus raises it after
			// assigning.
			set => _IsExternalCTSectionEnabled = value;
		}

		private bool _IsExtCTSwitchVisible;
		public bool IsExtCTSwitchVisible
		{
			get => _IsExtCTSwitchVisible;
			set 
			{ 
				_IsExtCTSwitchVisible = value;
				MarkAsUpdated();
				NotifyPropertyChanged("IsExtCTSwitchVisible");
			}
		}

		private int _TriggerTypeButtonFontSize;
		public int TriggerTypeButtonFontSize
        {
			get => _TriggerTypeButtonFontSize;
			set
			{
				_TriggerTypeButtonFontSize = value;
				NotifyPropertyChanged("TriggerTypeButtonFontSize");
			}
        }

		private Thickness _TriggerTypeButtonPadding;
		public Thickness TriggerTypeButtonPadding
		{
			get => _TriggerTypeButtonPadding;
			set
			{
				_TriggerTypeButtonPadding = value;
				NotifyPropertyChanged("TriggerTypeButtonPadding");
			}
		}

		public bool NeedsUpdate { get; set; }
		public bool NeedsAnalgZeroUpdate { get; set; }

		// constructor
		public ChannelConfigItem(int ndx, string channelName, ChannelType type, App app)
		{
			_App = app;
			ChannelItemNdx = ndx;
			Type = type;

			// Voltage channels start with a zero threshold of 1.0, other types with 0.1.
			AnalogZeroThreshold = (type == ChannelType.Voltage) ? 1.0 : 0.1;
			AnalogDebounceMs = 2;

			ChannelBinding = channelName;
			ModeBinding = "AC";
			RangeBinding = ConstantsCollection.ChannelRangeAuto;
			IsEnabled = true; // channel is enabled by default
			IntegrationCycles = 1;
			IntegrationSeconds = 0.1; // 0.1 seconds
			TriggerTypeBinding = EnumHelper.GetDescription(TriggerType.Off);
			TriggerLevel = 1.0;
			IsLowPassEnabled = true;			// eDevKeyIdBF4 Switches into 50Hz analog low pass filter. Note: Filter is defaulted to 'ON' if 80mV range is selected.
			ExternalCTScale = 2.0;				// this should be 2.0 for most applications

			// Set last, so a new item is flagged even if MarkAsUpdated skipped the flag because
			// ChannelConfig was switching table items.
			NeedsUpdate = true;
			NeedsAnalgZeroUpdate = true;

			SetExternalCTScaleEnableStatus();
			SetTriggerLevelEnableStatus();
		}

		private void DisableChannel()
		{
			// Turning the CT switch off first makes IsEnabledRange and the CT section re-evaluate
			// before the other bindings are blanked.
			IsExtCTSwitchOn = false;
			
			// ModeBinding's getter now returns empty, so only a notification is needed; calling
			// its setter would change Mode.
			NotifyPropertyChanged("ModeBinding");
			IsIntegrationCyclesEnabled = false;
			IsIntegrationSecondsEnabled = false;

			IntegrationCyclesBinding = null;
			IntegrationSecondsBinding = null;
			RangeBinding = null;
			ExternalCTScaleBinding = null;
			// Notified rather than assigned, so TriggerType and TriggerLevel survive while their
			// cells go blank.
			NotifyPropertyChanged("TriggerTypeBinding");
			NotifyPropertyChanged("TriggerLevelBinding");
		}

		private void EnableChannel()
		{
			// Each assignment goes through a Binding setter, so enabling also reapplies the mode
			// rules and the trigger layout and marks the item updated.
			ModeBinding = EnumHelper.GetDescription(Mode);
			IntegrationCyclesBinding = _IntegrationCycles;
			IntegrationSecondsBinding = _IntegrationSeconds;
			RangeBinding = SelectedRange.RangeName;
			TriggerTypeBinding = EnumHelper.GetDescription(TriggerType);
			TriggerLevelBinding = TriggerLevel;
			ExternalCTScaleBinding = _ExternalCTScale;
		}

		// this will be called when list of met channels are loaded
		// applies to instruments with 9 channel
		private void SetExternalCTScaleEnableStatus()
		{
			IsExternalCTSectionEnabled = _IsEnabled;
			NotifyPropertyChanged("IsExternalCTSectionEnabled");
		}

		private void SetTriggerLevelEnableStatus()
		{
			if (_IsEnabled && TriggerType != TriggerType.Off)
			{
				IsTriggerLevelEnabled = true;
			}
			else
			{
				IsTriggerLevelEnabled = false;
			}
		}

		// Note that this is to prevent simple server updates from overwriting existing UI information
		// and being flagged as needing update - as happens in the bindings above
		// Only manual changes should mark this as "needing update"
		public void MarkAsUpdated()
		{
			// While the shared SwitchingTableItems flag is true, changes leave NeedsUpdate as it
			// is; nothing in this class resets it to false.
			if(!_App.CommonCollections.ConfigSettings.ChannelConfig.SwitchingTableItems)
			{
				NeedsUpdate = true;
			}
		}

		public void NotifyChanged()
		{
			// WPF treats an empty property name as a change to every property, so all of the
			// item's bindings re-read.
			NotifyPropertyChanged(string.Empty);
		}
	}
}
