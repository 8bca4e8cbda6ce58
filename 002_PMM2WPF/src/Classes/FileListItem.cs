/*
 * Describes one file or directory row for a data grid, with a label color that notifies bound
 * views when it changes.
 */
using PMM2.WPF.Classes.Helpers;
using System;
using System.Drawing;
using System.IO;

namespace PMM2.WPF.Classes
{
	public class FileListItem : NotifyPropertyChangedBase
	{
		public string ItemPath { get; set; }
		public string ItemName
		{
			// Recomputed from ItemPath on each read, so Snapshots\shot1.png gives shot1.png, and a
			// path ending in a separator gives an empty name.
			get => Path.GetFileName(ItemPath);
		}
		public DateTime ModDate { get; set; }
		public bool IsDirectory { get; set; }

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

		public FileListItem(string itemPath, DateTime modDate, bool isDir)
		{
			ItemPath = itemPath;
			ModDate = modDate;
			IsDirectory = isDir;
			_DataGridLabelColor = System.Drawing.Color.Black;
		}
	}
}
