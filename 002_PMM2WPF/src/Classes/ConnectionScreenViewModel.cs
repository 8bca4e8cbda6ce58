/*
 * Holds the instrument list, the selection and the search flag for a connection screen, wrapping
 * each detected device in a grid row that exposes its device text and label color. Refresh
 * re-announces all properties, but only while IsConnectionScreenOpen is true, so that flag has to
 * be set while the screen is open.
 */
using PMM2.WPF.Classes.Helpers;
using System.Collections.ObjectModel;
using PmmDriver;
using System.Drawing;

namespace PMM2.WPF.Classes
{
	public class ConnectionScreenViewModel : NotifyPropertyChangedBase
	{
		// fixed properties
		ObservableCollection<DetectedInstrumentGridItem> _DetectedInstruments;
		public ObservableCollection<DetectedInstrumentGridItem> DetectedInstruments
		{
			get => _DetectedInstruments;
			set 
			{
				_DetectedInstruments = value;
				NotifyPropertyChanged("DetectedInstruments");
			}
		}
		DetectedInstrumentGridItem _SelectedInstrument;
		public DetectedInstrumentGridItem SelectedInstrument { 
			get => _SelectedInstrument;
			set
			{
				_SelectedInstrument = value;
				NotifyPropertyChanged("SelectedInstrument");
			}
		}
		private bool _SearchForBFDevices;
		public bool SearchForBFDevices
		{
			get => _SearchForBFDevices;
			set
			{
				_SearchForBFDevices = value;
				NotifyPropertyChanged("SearchForBFDevices");
			}
		}

		public bool IsConnectionScreenOpen { get; set; } // so updates on table only happen while connection screen is open

		public ConnectionScreenViewModel()
		{
			DetectedInstruments = new ObservableCollection<DetectedInstrumentGridItem>();
			SelectedInstrument = null;
			// Assigned through the field, so construction raises no SearchForBFDevices
			// notification.
			_SearchForBFDevices = false;
			IsConnectionScreenOpen = false;
		}

		// this is called whenever a device is detected
		public void Refresh()
		{
			if(IsConnectionScreenOpen)
			{
				// An empty property name tells WPF bindings that every property may have changed.
				NotifyPropertyChanged(string.Empty);
			}
		}

		// note that the Instrument prop contains the driver name and whether the device needs to be updated
		public class DetectedInstrumentGridItem : NotifyPropertyChangedBase
		{
			DeviceInfo _Instrument;
			public DeviceInfo Instrument
			{
				get => _Instrument;
				set
				{
					_Instrument = value;
					NotifyPropertyChanged("Instrument");
				}
			}
			public string DeviceId
			{
				// Reads m_PmmDeviceInfo from the current DeviceInfo on each access, so replacing
				// Instrument changes the id that is shown.
				get => _Instrument.m_PmmDeviceInfo;
			}

			Color _DataGridLabelColor;
			public Color DataGridLabelColor
			{
				get => _DataGridLabelColor;
				set
				{
					_DataGridLabelColor = value;
					NotifyPropertyChanged("DataGridLabelColor");
				}
			}

			public DetectedInstrumentGridItem(DeviceInfo instrument)
			{
				SetItemToDetectedInstrument(instrument);
				// Set through the field, so a new row starts black without a change notification.
				_DataGridLabelColor = System.Drawing.Color.Black;
			}

			public void SetItemToDetectedInstrument(DeviceInfo instrument)
			{
				Instrument = instrument;
			}
		}
	}
}
