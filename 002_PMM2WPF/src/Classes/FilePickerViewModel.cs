/*
 * Holds the state behind a two-grid file picker: the internal and external file lists, the
 * selected file, the selected directories and instrument, and which grid is active. Setters raise
 * change notifications so WPF bindings refresh. The internal directory is built from the cache
 * directory, a prefix and the instrument serial number. Construction creates that directory tree
 * and fills InternalFiles from its misc subfolder. Switching the active grid restyles both grid
 * frames at once.
 */
using System.Collections.ObjectModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Net.NetworkInformation;

using System.Windows.Forms;
using PMM2.WPF.Classes.Helpers;
using PMM2.WPF.Interfaces;
using PMM2.WPF.Collections;

namespace PMM2.WPF.Classes
{
	public class FilePickerViewModel : NotifyPropertyChangedBase
	{


		/// <summary>
		/// A public field rather than a property, so assigning it raises no change notification;
		/// nothing in this class sets it.
		/// </summary>
		public IStorage ExternalStorage;
		private ObservableCollection<FileListItem> _InternalFiles;
		private ObservableCollection<FileListItem> _ExternalFiles;
		private string _SelectedFileName;
		private string _SelectedInteralDir;
		private string _SelectedExternallDir;
		private InstrumentInfo _SelectedInstrument;

		private bool _IsInternalFilesGridActive;



		public ObservableCollection<FileListItem> InternalFiles
		{
			get => _InternalFiles;
			set
			{
				_InternalFiles = value;
				NotifyPropertyChanged("InternalFiles");
			}
		}

		public ObservableCollection<FileListItem> ExternalFiles
		{
			get => _ExternalFiles;
			set
			{
				_ExternalFiles = value;
				NotifyPropertyChanged("ExternalFiles");
			}
		}

		public string SelectedFileName
		{
			get => _SelectedFileName;
			set
			{
				_SelectedFileName = value;
				NotifyPropertyChanged("SelectedFileName");
			}
		}

		public string SelectedInteralDir
		{
			get => _SelectedInteralDir;
			set
			{
				_SelectedInteralDir = value;
				NotifyPropertyChanged("SelectedInteralDir");
				// Shortens the path for display by replacing the cache root with "...", so
				// "<cache>/<prefix>123" becomes ".../<prefix>123"; a null value throws at Replace.
				SelectedInternalDirDisp = _SelectedInteralDir.Replace(ConstantsCollection.LocalCacheInstrumentDir, "...");
				NotifyPropertyChanged("SelectedInternalDirDisp");
			}
		}

		/// <summary>
		/// Has no notification of its own; the SelectedInteralDir setter updates it and raises its
		/// notification explicitly.
		/// </summary>
		public string SelectedInternalDirDisp { get; set; }


		public string SelectedExternallDir
		{
			get => _SelectedExternallDir;
			set
			{
				_SelectedExternallDir = value;
				NotifyPropertyChanged("SelectedExternallDir");
			}
		}

		public InstrumentInfo SelectedInstrument
		{
			get => _SelectedInstrument;
			set
			{
				_SelectedInstrument = value;
				NotifyPropertyChanged("SelectedInstrument");
			}
		}

		public bool IsInternalFilesGridActive
		{
			get => _IsInternalFilesGridActive;
			set
			{
				_IsInternalFilesGridActive = value;
				// The active grid gets a blue frame 4 wide and the other a black frame 2 wide; all
				// four properties are notified after either branch.
				if(_IsInternalFilesGridActive)
				{
					InternalFilesGridFrameColor = System.Drawing.Color.Blue;
					InternalFilesGridBorderWidth = 4;
					ExternalFilesGridFrameColor = System.Drawing.Color.Black;
					ExternalFilesGridBorderWidth = 2;
				}
				else
				{
					InternalFilesGridFrameColor = System.Drawing.Color.Black;
					InternalFilesGridBorderWidth = 2;
					ExternalFilesGridFrameColor = System.Drawing.Color.Blue;
					ExternalFilesGridBorderWidth = 4;
				}
				NotifyPropertyChanged("InternalFilesGridFrameColor");
				NotifyPropertyChanged("InternalFilesGridBorderWidth");
				NotifyPropertyChanged("ExternalFilesGridFrameColor");
				NotifyPropertyChanged("ExternalFilesGridBorderWidth");
			}
		}

		/// <summary>
		/// Derived only, so it raises no notification when IsInternalFilesGridActive changes.
		/// </summary>
		public bool IsExternalFilesGridActive { get => (!_IsInternalFilesGridActive); }

		public System.Drawing.Color InternalFilesGridFrameColor { get; set; }
		public double InternalFilesGridBorderWidth { get; set; }
		public System.Drawing.Color ExternalFilesGridFrameColor { get; set; }
		public double ExternalFilesGridBorderWidth { get; set; }


		public FilePickerViewModel()
		{
			_InternalFiles = new ObservableCollection<FileListItem>();
			_ExternalFiles = new ObservableCollection<FileListItem>();
			_SelectedFileName = "";

			// Must be assigned before GetInternalInstrumentPath is called, because that method
			// reads SerialNumber.
			_SelectedInstrument = new InstrumentInfo();
			_SelectedInstrument.SerialNumber = "123";

			// CreateDirectory also creates missing parent folders and does nothing if the
			// directory already exists.
			System.IO.Directory.CreateDirectory(GetInternalInstrumentPath());
			SelectedInteralDir = GetInternalInstrumentPath();
			_SelectedExternallDir = null;

			// Both frames start black and 2 wide, so neither grid is highlighted until
			// IsInternalFilesGridActive is set.
			InternalFilesGridFrameColor = System.Drawing.Color.Black;
			InternalFilesGridBorderWidth = 2;
			ExternalFilesGridFrameColor = System.Drawing.Color.Black;
			ExternalFilesGridBorderWidth = 2;

			// Adds directly to _InternalFiles, so it must run after the collection is created.
			GenerateTestInternalFiles();
		}

		private void GenerateTestInternalFiles()
		{//generate path if does not exist
			System.IO.Directory.CreateDirectory(GetInternalInstrumentPath() + "/" + ConstantsCollection.LocalLogDir);
			System.IO.Directory.CreateDirectory(GetInternalInstrumentPath() + "/" + ConstantsCollection.LocalDataSetDir);
			System.IO.Directory.CreateDirectory(GetInternalInstrumentPath() + "/" + ConstantsCollection.LocalMiscDir);

			//create test files that do not exist
			for (int i = 1; i <= 3; i++)
			{
				string filename = GetInternalInstrumentPath() + "/" + ConstantsCollection.LocalMiscDir + "/" + "test" + i + ".txt";
				if(!System.IO.File.Exists(filename))
				{
					// File.Create returns an open stream; disposing it releases the handle.
					// Existing files are left untouched, so they keep their content and write
					// times.
					System.IO.File.Create(filename).Dispose();
				}

				var tfi = new System.IO.FileInfo(filename);
				_InternalFiles.Add(new FileListItem(tfi.FullName, tfi.LastWriteTime, false));
			}
		}

		public string GetInternalInstrumentPath()
		{
			// The parts are joined with "/". Changing SelectedInstrument later changes this result
			// but does not update SelectedInteralDir.
			return ConstantsCollection.LocalCacheInstrumentDir + "/" + ConstantsCollection.InstrumentDirPrefix +_SelectedInstrument.SerialNumber;
		}
	}
}
