/*
 * Lists devices found by a UDP detector in a picker: the constructor sets the name filter and
 * search time, then starts detection, and each detected device becomes a picker item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace PelneRix
{
	public class DallenoDevicePicker : Picker
	{
		readonly MsUdpDeviceDetector m_DeviceDetecter = new MsUdpDeviceDetector(3000, false, 8002, 8001, "");

		public DallenoDevicePicker(string DeviceName, int Width = 500) : base(Width)
		{
			m_DeviceDetecter.nameFlag = DeviceName;
			m_DeviceDetecter.NewDeviceDetected += (updateSender, detectedDevice) => UpdateDisplay(detectedDevice);
			m_DeviceDetecter.MaxSearchTime = 120000;
			m_DeviceDetecter.DetectDevices(null);
		}

		~DallenoDevicePicker()
		{
			StopListener();
		}

		public void StopListener()
		{
			m_DeviceDetecter.StopListener();
		}
		public void UpdateDisplay(DallenoDeviceInfo Device)
		{
			// When called off the UI thread, this call is re-posted to the dispatcher, since Items
			// may only be changed there.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
				{
					UpdateDisplay(Device);
				}));
				return;
			}

			Items.Add(new PickerItem(Device.DisplayString, Device, MinWidth));
		}
	}
}
