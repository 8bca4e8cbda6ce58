/*
 * Turns WPF controls whose Tag text holds semicolon-separated commands into TagValue objects that
 * keep a string value and its control in step, either as single values or as cells in the rows of
 * named tables. ParseFromControl reads the tag commands, registers the value and hooks the
 * control's mouse, focus and check events to the handlers in UserValueModel. Those handlers copy
 * what the user entered back into the value, fill read-sourced values through ReadPmm, and defer
 * pickers, the number pad and script calls to the dispatcher. UserValueModel also clears and
 * re-reads values and writes them out as CSV text, a pdbxml file or a one-page PDF image of the
 * form.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace PelneRix
{
	/// <summary>
	/// One named value on the form, bound to at most one control. The flags and source strings are
	/// filled by ParseFromControl from the control's tag commands.
	/// </summary>
	public class TagValue
	{
		public bool IsCheckbox;
		/// <summary>
		/// Raw bytes of an image the user picked; when set, the CSV export writes these bytes as
		/// hex instead of Value.
		/// </summary>
		public byte[] m_ImageData;
		public bool IsSetting;
		public Image m_Image;
		/// <summary>
		/// The bound control. It stays null for values built from a tag and a value, so the Value
		/// setter only stores the text.
		/// </summary>
		public Control PdbBox;
		public TableRow tableRow;
		/// <summary>
		/// List this value was added to by the control constructor; ReadPmmGroup looks up group
		/// members by tag in it.
		/// </summary>
		private List<TagValue> VarList;
		public bool IsHeader;
		public bool IsString;
		public bool IsTable;

		private string _value = "";
		private string DefaultValue = "";

		public string Tag { get; set; } = "";
		/// <summary>
		/// The setter pushes the text into the bound control: a TextBox shows it as is, and a
		/// CheckBox is checked only for exactly "1", so "true" or "2" leave it unchecked.
		/// </summary>
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				if (PdbBox != null)
				{
					if (PdbBox is TextBox)
						((TextBox)PdbBox).Text = _value;
					if (PdbBox is CheckBox)
					{
						((CheckBox)PdbBox).IsChecked = _value == "1" ? true : false;
						// A CheckBox whose tag contains TouchMode also sets IsTouchMode on
						// mg.ValueModel, which OnPdbBoxClick checks before opening the number pad.
						if( Tag.Contains("TouchMode"))
						{
							mg.ValueModel.IsTouchMode = _value == "1" ? true : false;

                        }
                    }
				}
			}
		}

		/// <summary>
		/// True only for a TextBox that has neither a READ/AUTO source nor a LIVE_READ source and
		/// was not marked STRING, so the number pad is never offered for text or computed fields.
		/// </summary>
		public bool IsNumericEntryField()
		{
			bool retVal = false;
			if( PdbBox is TextBox)
			{
				if( PdbValueToRead == "" && LivePdbValueToRead == "")  // are we a read only TextBox
				{
					if( IsString == false)
						retVal = true;
				}
            }
			return retVal;
        }
        


		public string PdbValueToRead { get; set; } = "";
		public string LivePdbValueToRead { get; set; } = "";
		public string PickerList { get; set; } = "";
		/// <summary>
		/// Image file names from the FILE command; the numeric Value is an index into this list.
		/// </summary>
		protected List<string> m_FileNames = new List<string>();
		public string ClickMethod { get; set; } = "";
		public string EnterMethod { get; set; } = "";
		public string Format { get; set; } = "";
		/// <summary>
		/// Tags named after GROUP, read together by ReadPmmGroup when this value is clicked.
		/// </summary>
		public List<string> Group = new List<string>() { };

		/// <summary>
		/// Value is truncated to an int and used as an index: with files "a.png,b.png" and Value
		/// "1" the result is the form directory plus "\b.png". A negative or out-of-range index
		/// gives "".
		/// </summary>
		public string FileName
		{
			get
			{
				string retVal = "";
				int ndx = (int)dValue;
				if (ndx >= 0 && ndx < m_FileNames.Count())
					retVal = UserForm.m_FormDirectory + "\\" + m_FileNames[ndx];
				return retVal;
			}
		}

		/// <summary>
		/// Returns the file's bytes as hex text through mg.Bytes2HexString, or "" when the file
		/// does not exist; Save uses it for form images.
		/// </summary>
		public static string GetImageHexData(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] TheFileData = System.IO.File.ReadAllBytes(fileName);
				return mg.Bytes2HexString(TheFileData);
			}
			return "";
        }

        /// <summary>
        /// With FILE names the index wraps: three files and Value "2" give 3, which resets to 0.
        /// Without names, a picked file is loaded as raw bytes instead.
        /// </summary>
        public void IncrementImage()
		{
			// Used only by a button click
			if (m_FileNames.Count() == 0) // if no files, let user select one now
			{
				OpenFileDialog dialog = new OpenFileDialog();

				var result = dialog.ShowDialog();
				if (result == true)
				{
                    byte[] data = System.IO.File.ReadAllBytes(dialog.FileName);
					LoadImageFromData(data);
                }

			}
			else // increment to next image
			{
				int ndx = (int)dValue;
				ndx += 1;

				if (ndx >= m_FileNames.Count())
					ndx = 0;

				Value = ndx.ToString();
				Button button = (Button)PdbBox;

				if (System.IO.File.Exists(FileName))  // dont show missing image file entries
				{
					BitmapImage logo = new BitmapImage();
					logo.BeginInit();
					logo.UriSource = new Uri(FileName);
					logo.EndInit();
					m_Image.Source = logo;
				}
				else
				{
					mg.ValueModel.AddLoadErrMsg("File '" + FileName + "' does not exist!");
				}

            }
		}

		/// <summary>
		/// Keeps the bytes in m_ImageData so GetCsv can export them, then decodes them into the
		/// Image control; m_Image must already be set.
		/// </summary>
		public void LoadImageFromData(byte[] data)
		{
			m_ImageData = data;
			MemoryStream ms = new System.IO.MemoryStream(data);
			BitmapImage bmp = new BitmapImage();
			bmp.BeginInit();
			bmp.StreamSource = ms;
			bmp.EndInit();
			m_Image.Source = bmp;
		}


		/// <summary>
		/// Text that does not parse as a double reads as 0, since TryParse leaves the out value at
		/// 0 on failure.
		/// </summary>
		public double Num
		{
			set
			{
				Value = value.ToString();
			}
			get
			{
				double Num = 0;
				double.TryParse(Value, out Num);
				return Num;
			}
		}

		public bool IsRowNum { get { return Tag == "#"; } }
		/// <summary>
		/// A value is read-only when it is filled from a source or is the "#" row-number column,
		/// which ValueStr computes.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				if (LivePdbValueToRead != "" || PdbValueToRead != "" || IsRowNum == true)
					return true;
				else
					return false;
			}
		}

		public bool IsMatch(Control control)
		{
			return control == PdbBox;
		}
		/// <summary>
		/// Used for values with no control; PdbBox is null here, so setting Value only stores the
		/// text.
		/// </summary>
		public TagValue(string tag, string value)
		{
			Tag = tag;
			Value = value;
		}

		/// <summary>
		/// Parsing must come first so Tag and the flags are set before the value joins its list,
		/// where lookups by tag find it.
		/// </summary>
		public TagValue(Control control)
		{
			ParseFromControl(control);
			VarList = TagValueConverter.GetVarList(control);
			VarList.Add(this);

        }

		/// <summary>
		/// Each call adds another set of event handlers to the control, so it runs once per
		/// control.
		/// </summary>
		public void ParseFromControl(Control control) // control is either a PDB box or a DataGridTemplateColumn Cell Object
		{
			// The first segment, untrimmed, becomes the Tag; GetTagStr takes the same segment, so
			// event lookups match it. Each segment, including the first, is then tried as a
			// command.
			string[] tags = control.Tag.ToString().Split(';');
			Tag = tags[0];
			PdbBox = control;
			string headerValue = "";
			foreach (string temp in tags)
			{
				string str = temp.Trim();
				string[] commandAndVar = str.Split(' ');
				if (commandAndVar.Count() > 0)
				{
					// Commands compare in upper case, so "read" and "READ" match, but the offsets
					// below cut the original text.
					string Command = commandAndVar[0].ToUpper();
					if (Command == "AUTODATE")
					{
						PdbValueToRead = "AutoDate";
					}
					if (Command == "AUTOTIME")
					{
						PdbValueToRead = "AutoTime";
					}
					if (Command == "SETTING")
					{
						IsSetting = true;
					}
					if (Command == "STRING")
					{
						IsString = true;
					}
					if (Command == "AUTODATETIME")
					{
						PdbValueToRead = "AutoDateTime";
					}
					// Commands with an argument need at least one space-separated word after the
					// command word.
					if (commandAndVar.Count() > 1)
					{
						if (Command == "READ")
						{
							// Offset 5 skips "READ" and one space; unlike the other commands the
							// rest is not trimmed, so "READ  x" keeps a leading space.
							PdbValueToRead = str.Substring(5);
						}
						if (Command == "HEADER")
						{
							headerValue = str.Substring(6).Trim();
						}
						if (Command == "LIVE_READ")
						{
							LivePdbValueToRead = str.Substring(9).Trim();
						}
						if (Command == "PICKER")
						{
							PickerList = str.Substring(6).Trim();
						}
						if (Command == "CLICK")
						{
							ClickMethod = str.Substring(5).Trim();
						}
						if (Command == "ONENTER")
						{
							EnterMethod = str.Substring(7).Trim();
						}

						if (Command == "DEFAULT")
						{
							// The setter shows the default in the control; offset 8 skips "DEFAULT"
							// plus one space and the rest is kept as typed; only a CheckBox maps
							// "true"/"false" to "1"/"0", so Clear restores the same state.
							DefaultValue = str.Substring(8);
							if (control is CheckBox)
							{
								DefaultValue = DefaultValue.ToLower().Trim();
								if (DefaultValue == "true")
									DefaultValue = "1";
								if (DefaultValue == "false")
									DefaultValue = "0";

							}
							Value = DefaultValue;
						}

                        // Every word after GROUP becomes a member: "GROUP A B" gives ["A","B"].
                        if ( Command == "GROUP")
                        {
							Group = commandAndVar.ToList();
							Group.RemoveAt(0);
                        }

						// Only the second word is split on commas: "FILE a.png,b.png" gives two
						// names, while a name after a further space is dropped.
						if (Command == "FILE")
						{
							m_FileNames = commandAndVar[1].Split(',').ToList();

						}

						if (Command == "FORMAT")
						{
							Format = commandAndVar[1];

                        }


					}

				}

			}
			// Table cells take their row from DataContext; header cells show the HEADER text and
			// header and row-number cells are centred. Non-table values go to
			// mg.vbScript.AddTagValue instead.
			IsTable = TagValueConverter.IsTable(control);
			if (IsTable == true)
			{
				tableRow = (TableRow)control.DataContext;
				IsHeader = tableRow.IsHeader;
				if (IsHeader && headerValue != "")
					Value = headerValue;
				if (IsHeader || IsRowNum)
				{
					control.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
				}
			}
			else
				mg.vbScript.AddTagValue(this);

			// GotMouseCapture rather than focus drives clicks; LostFocus copies the typed text
			// back into Value.
			control.GotMouseCapture += new System.Windows.Input.MouseEventHandler(mg.ValueModel.OnPdbBoxClick);
			control.LostFocus += new System.Windows.RoutedEventHandler(mg.ValueModel.OnPdbBoxLostFocus);
			if (control is CheckBox)
			{
				((CheckBox)control).Checked += new System.Windows.RoutedEventHandler(mg.ValueModel.OnChecked);
				((CheckBox)control).Unchecked += new System.Windows.RoutedEventHandler(mg.ValueModel.OnUnChecked);
			}
			else if (control is RadioButton)
			{
				((RadioButton)control).Checked += new System.Windows.RoutedEventHandler(mg.ValueModel.OnChecked);
				((RadioButton)control).Unchecked += new System.Windows.RoutedEventHandler(mg.ValueModel.OnUnChecked);
            }

		}
		/// <summary>
		/// Same parse as Num: non-numeric text gives 0.
		/// </summary>
		public double dValue
		{
			get
			{
				double dval = 0;
				double.TryParse(Value, out dval);

				return dval;
			}
		}

		/// <summary>
		/// Only a TextBox reports read-only here; every other control counts as editable and is
		/// reset.
		/// </summary>
		public void Clear()
		{
			// clear all values and redisplay all values
			bool IsReadOnly = false;
			// The result is that an editable control, or one that has a READ/AUTO source, returns
			// to the DEFAULT text ("" when no DEFAULT was given), while a read-only TextBox
			// without a READ/AUTO source keeps its value.
			if (PdbBox is TextBox)
				IsReadOnly = ((TextBox)PdbBox).IsReadOnly;

			if (IsReadOnly == false || this.PdbValueToRead != "") // skip editable values (except 'read from pdb')
				Value = DefaultValue;
		}

		public bool IsLiveRead { get { if (LivePdbValueToRead == "") return false; else return true; } }
		public bool IsReqPmmRead { get { if (PdbValueToRead == "") return false; else return true; } }
		public bool IsPmmRead { get { return IsLiveRead || IsReqPmmRead; } }

		/// <summary>
		/// Text used for export and script calls: header cells give the column tag, the "#" column
		/// gives a 1-based row number, and a Format is applied to numeric values.
		/// </summary>
		public string ValueStr
		{
			get
			{
				if (IsHeader == true)
					return Tag;
				if (IsRowNum == true)
				{
					// With AutoHeader, row 0 is the header, so index 1 shows as 1; without it,
					// index 0 shows as 1.
					int n = this.tableRow.RowNdx + 1;
					if (tableRow.Parent.AutoHeader == true) // take away 1 because we are not keeping track of header row
						n--;
					return n.ToString();
				}
				// With Format "0.00" and Value "3.14159" this returns "3.14"; an empty Value is
				// returned unformatted.
				if (Format != "" && Value != "")
					return dValue.ToString(Format);
                return Value;

			}
		}

		/// <summary>
		/// A LIVE_READ source wins over a READ/AUTO source; the text it gets becomes Value and,
		/// with a Format, is parsed and reformatted, so "12.345" with "0.0" becomes "12.3" and
		/// non-numeric text becomes "0.0".
		/// </summary>
		public void ReadPmm()
		{

			// Called from another thread, it re-queues itself on the form's dispatcher at
			// Background priority and returns at once, so the control is only touched on the UI
			// thread.
			if ( !mg.ValueModel.UserFormControl.Dispatcher.CheckAccess() )
			{ 
				mg.ValueModel.UserFormControl.Dispatcher.BeginInvoke( DispatcherPriority.Background, new Action(() => ReadPmm() ) );
				return;
			}
			if (this.LivePdbValueToRead != "")
				Value = mg.ValueModel.GetPmmReading(this.LivePdbValueToRead);
            else
                Value = mg.ValueModel.GetPmmReading(this.PdbValueToRead);

            if (this.Format != "")
				Value = this.dValue.ToString(this.Format);
        }

        /// <summary>
        /// ReadPmmGroup will call ReadPmm on all the tags in the group attribute
        /// </summary>
        public void ReadPmmGroup()
        {
            // Tags not found in the list are skipped.
            foreach( string tag in Group)
            {
				TagValue tagValue = TagValueConverter.GetTagValue(tag, VarList);
				if( tagValue != null)
				{
					tagValue.ReadPmm();
                }
            }

        }

		public bool IsLoaded()
		{
			return PdbBox != null;
		}

	}

	/// <summary>
	/// A named set of rows whose cells are TagValues; the constructor passes the new table to
	/// mg.vbScript.AddTable.
	/// </summary>
	public class Table
	{
		public bool AutoHeader = false;
		public bool AutoNewRow = false;
		public string Name = "";
		public ObservableCollection<TableRow> TableRows = new ObservableCollection<TableRow>();

		public Table(string name)
		{
			Name = name;
			mg.vbScript.AddTable(this);
		}

		/// <summary>
		/// Renumbering after the append keeps RowNdx equal to each row's position, which IsHeader
		/// and the row-number column rely on.
		/// </summary>
		public void Add()
		{
			TableRows.Add(new TableRow(this));
			Renumber();
		}
		public void Clear()
		{
			// clear all values and redisplay all values
			foreach (TableRow row in TableRows)
			{
				row.Clear();
			}
		}


		/// <summary>
		/// A bad index is swallowed and gives "" here and 0 in Get.
		/// </summary>
		public string GetStr(int Ndx, string tag)
		{
			string retVal = "";
			try
			{
				retVal = TableRows[Ndx].GetStr(tag);
			}
			catch { }
			return retVal;
		}
		public double Get(int Ndx, string tag)
		{
			double retVal = 0;
			try
			{
				retVal = TableRows[Ndx].Get(tag);
			}
			catch { }
			return retVal;
		}
		public void Renumber()
		{
			for (int i = 0; i < TableRows.Count(); i++)
				TableRows[i].RowNdx = i;

		}

		/// <summary>
		/// Only row 0 counts as a header, and only when AutoHeader is on.
		/// </summary>
		public bool IsHeader(TableRow item)
		{
			bool headerRow = false; ;
			if (this.AutoHeader == true)
			{
				if (item.RowNdx == 0)
					headerRow = true;
			}
			return headerRow;

		}

		/// <summary>
		/// An empty table writes nothing; otherwise a line of mg.TableKey, the name and the row
		/// count ends with CRLF, followed by one line per row. TableNum is not used in the text.
		/// </summary>
		public string GetCsv(int TableNum)
		{
			string retVal = "";
			if ( TableRows.Count() > 0)
			{
				retVal = retVal + mg.TableKey + "," + Name + "," + TableRows.Count().ToString() + "\r\n";
				foreach (TableRow row in TableRows)
				{
					retVal += row.GetCsv();
				}
            }
			return retVal;
        }

	}

	/// <summary>
	/// One row of a table; RowNdx is its position, set by Table.Renumber.
	/// </summary>
	public class TableRow
	{

		public Table Parent;
		public int RowNdx;

		public List<TagValue> DataLoadTagValues = new List<TagValue>();
		public List<TagValue> TagValues = new List<TagValue>();


		public TableRow(Table parent)
		{
			Parent = parent;
		}


		public TableRow ThisRecord
		{
			get
			{
				return this;
			}
		}
		public bool IsHeader
		{
			get
			{
				return Parent.IsHeader(this);
			}
		}

		/// <summary>
		/// Unknown tags give "" here and 0 in Get.
		/// </summary>
		public string GetStr(string tag)
		{
			TagValue tagval = TagValueConverter.GetTagValue(tag, TagValues);
			if (tagval != null)
				return tagval.Value;
			return "";
		}
		public double Get(string tag)
		{

			TagValue tagval = TagValueConverter.GetTagValue(tag, TagValues);
			if (tagval != null)
				return tagval.dValue;
			return 0;
		}

		/// <summary>
		/// Settings keep their values; other cells follow TagValue.Clear.
		/// </summary>
		public void Clear()
		{
			// clear all values and redisplay all values
			foreach (TagValue tv in TagValues)
			{
				if (!tv.IsSetting)
				{
					tv.Clear();
				}
			}
		}


		/// <summary>
		/// Each cell contributes its ValueStr, so header cells give their tag and the "#" column
		/// its computed number.
		/// </summary>
		public string GetCsv()
		{

			string retVal = "";

			string comma = "";  // skip the comma for the first value in row
            foreach (TagValue var in this.TagValues)
			{
                // Live readings are left out of the CSV, and commas in a value become 'æ', as for single values.
                if (!var.IsLiveRead)
                {
                    retVal = retVal + comma + var.ValueStr.Replace(',', 'æ');
                    comma = ",";
                }
			}

			retVal += "\n";

			return retVal;
		}


	}





	/// <summary>
	/// Holds the single values and tables of the loaded form and handles the events that
	/// ParseFromControl wires to each control.
	/// </summary>
	public class UserValueModel : INotifyPropertyChanged
	{
		public UserForm UserFormControl;
		public Window UserFormWindow;

		/// <summary>
		/// Static, so every instance shares one hide state, which the static Visibility property
		/// reads.
		/// </summary>
		private static bool _HideButtonsForPDF;
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The setter raises PropertyChanged with the name of the static Visibility property so
		/// bound buttons re-read it.
		/// </summary>
		public bool HideButtonsFroPDF
		{
			get { return _HideButtonsForPDF; }
			set { _HideButtonsForPDF = value;  OnPropertyChanged("bIdontWantThisToShowUpInThePdfs" ); }
        }
		/// <summary>
		/// Hidden keeps the buttons' layout space, so the form does not shift while it is captured
		/// for the PDF.
		/// </summary>
		public static System.Windows.Visibility bIdontWantThisToShowUpInThePdfs
        {
			get
			{
				if (_HideButtonsForPDF == false)
					return Visibility.Visible;
				else
					return Visibility.Hidden;
			}
        }

		public bool IsTouchMode { get; set; }

        protected void DoNumberPad( TagValue tagValue)
        {
			NumberPad numberPad = new NumberPad(null);
			numberPad.ShowDialog();
			// The exact text "discard" leaves the value as it was.
			if( numberPad.ResultValue != "discard")
            {
				tagValue.Value = numberPad.ResultValue;
            }
        }

		/// <summary>
		/// Choices come from PICKER, split on commas; the chosen text is only written when the
		/// dialog returns true.
		/// </summary>
		public void DisplayPicker(TagValue tagValue)
		{
			Picker picker = new Picker(tagValue.PickerList.Split(',').ToList() , 200);

			bool? result = picker.ShowDialog();
			if (result == true)
			{
				tagValue.Value = picker.RetValStr;
			}

		}

		/// <summary>
		/// Buttons step their image, sourced values are read together with their group, then the
		/// picker, the click script and the number pad are queued at Background priority so they
		/// run after this event returns.
		/// </summary>
		public void OnPdbBoxClick(object sender, System.Windows.RoutedEventArgs e)  // NOTE some control types require mouse click, not got focus event, see TagValueConvert
		{
			Control control = (Control)sender;
			string tag = TagValueConverter.ParseTag(control.Tag.ToString());
            TagValue tagValue = TagValueConverter.GetTagValue(tag, control);
            if ( tagValue != null)
			{
                if (control is Button)
                    tagValue.IncrementImage();

                if (tagValue.IsPmmRead)
                {
                    tagValue.ReadPmm();
                    tagValue.ReadPmmGroup();

                }

                if (tagValue.PickerList.Length > 0)
                {
                    mg.ValueModel.UserFormControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => DisplayPicker(tagValue)));
                }
                if (tagValue.ClickMethod.Length > 0)
                {
                    // ClickMethod "DoIt" on tag "Temp" runs the text Call DoIt("Temp").
                    mg.ValueModel.UserFormControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => mg.vbScript.Exec("Call " + tagValue.ClickMethod + "(\"" + tagValue.Tag + "\")")));
                }

				if( mg.ValueModel.IsTouchMode && tagValue.IsNumericEntryField())
                {
					mg.ValueModel.UserFormControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action( () => DoNumberPad(tagValue) ));

                }


				// Raising PropertyChanged with a null name tells bindings that all properties may
				// have changed; RefreshCount changes on each such refresh.
				mg.ValueModel.RefreshCount++;
				mg.ValueModel.OnPropertyChanged(null);
            }

        }
        public int RefreshCount { get; set; }

		public void AddRow(string TableName)
        {
			Table tbl = GetTable(TableName);
			if (tbl != null)
				tbl.Add();
        }
		/// <summary>
		/// Removing the last row leaves the other indices unchanged, so no renumbering is needed.
		/// </summary>
		public void DeleteRow(string TableName)
		{
			Table tbl = GetTable(TableName);
			if (tbl != null)
				tbl.TableRows.Remove(tbl.TableRows.Last());
		}

        /// <summary>
        /// The name is lower-cased before matching; no match makes First throw, which is caught and
        /// gives null.
        /// </summary>
        public Table GetTable(string TableName)
		{
			TableName = TableName.ToLower();
			Table tableHit = null;
			try
			{
				tableHit = (mg.ValueModel.Tables.Where(x => x.Name == TableName)).ToList().First();
			}
			catch { }
			return tableHit;
        }
		/// <summary>
		/// Check boxes and radio buttons give "1" only when IsChecked is true (null counts as
		/// unchecked); other non-TextBox controls keep the stored value.
		/// </summary>
		protected string GetValue(TagValue tv, Control control)
		{
			if (control is CheckBox)
			{
				CheckBox box = (CheckBox)control;
				if (box.IsChecked != true)
					return "0";
				else
					return "1";
			}
			if (control is RadioButton)
			{
				RadioButton box = (RadioButton)control;
				if (box.IsChecked != true)
					return "0";
				else
					return "1";
			}

			if (control is TextBox)
			{
				TextBox box = (TextBox)control;
				return box.Text;
			}
			return tv.Value;
		}
		/// <summary>
		/// A control with no Tag gives ""; otherwise the untrimmed text before the first ';',
		/// matching TagValue.Tag.
		/// </summary>
		public static string GetTagStr(Control control)
		{
			if (control.Tag == null)
				return "";

			return control.Tag.ToString().Split(';').ToList().First();
		}
		/// <summary>
		/// Setting Value sets IsChecked to the state it already has, which does not raise Checked
		/// again.
		/// </summary>
		public void OnChecked(object sender, System.Windows.RoutedEventArgs e)
		{
			System.Windows.Controls.Control control = (Control)sender;
			TagValue tv = TagValueConverter.GetTagValue(GetTagStr(control), control);
			if ( tv != null)
			{
				tv.Value = "1";
                mg.ValueModel.RefreshCount++;
                mg.ValueModel.OnPropertyChanged(null);
            }


		}
		public void OnUnChecked(object sender, System.Windows.RoutedEventArgs e)
		{
			Control control = (Control)sender;
			TagValue tv = TagValueConverter.GetTagValue(GetTagStr(control), control);
			if (tv != null)
			{
				tv.Value = "0";
                mg.ValueModel.RefreshCount++;
                mg.ValueModel.OnPropertyChanged(null);
            }


        }

        /// <summary>
        /// The text sent to the enter script is ValueStr, so a Format is applied first.
        /// </summary>
        public void OnPdbBoxLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            Control control = (Control)sender;
            string tag = GetTagStr(control);
            TagValue tagValue = TagValueConverter.GetTagValue(tag, control);
            if(tagValue != null)
            {
                tagValue.Value = GetValue(tagValue, control);
                if (tagValue.EnterMethod.Length > 0)
                {
                    // Quotes in the value are doubled: the value He said "hi" is passed as "He
                    // said ""hi""".
                    mg.ValueModel.UserFormControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => mg.vbScript.Exec("Call " + tagValue.EnterMethod + "(\"" + tagValue.Tag + "\",\"" + tagValue.ValueStr.Replace("\"", "\"\"") + "\" )")));
                }
            }

        }
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        //
        // #### Variable get/set operations #####################
        //
        public string GetVar(string tag)
        {
            // Only single values are searched, not table cells; an unknown tag gives "".
            TagValue tg = TagValueConverter.GetTagValue(tag, SingleValues);
            if (tg != null)
                return tg.Value;
            return "";
        }
        public void SetVar(string tag, string value)
        {
            // An unknown tag is ignored.
            TagValue tg = TagValueConverter.GetTagValue(tag, SingleValues);
            if (tg != null)
            {
                tg.Value = value;
                if (tg.PdbBox is TextBox)
                    ((TextBox)tg.PdbBox).Text = value;
                if (tg.PdbBox is CheckBox)
                    ((CheckBox)tg.PdbBox).IsChecked = (value == "1") ? true : false;
            }
        }


        /// <summary>
        /// Single values in the order they were added, which is also their CSV order.
        /// </summary>
        public List<TagValue> SingleValues = new List<TagValue>();
        public List<Table> Tables { get; set; } = new List<Table>();
        public List<string> BadForms = new List<string>();
        public List<string> m_FormImages = new List<string>();


        public string LoadErrors = "";
        public UserValueModel()
        {}

        /// <summary>
        /// Drops all values and tables and any pending load errors; the controls themselves are
        /// left as they are.
        /// </summary>
        public void ClearData()
        {
            SingleValues.Clear();
            Tables.Clear();
            LoadErrors = "";

        }
        /// <summary>
        /// Each single value writes a line of tag,value ending in "\n": tag "Name" with "a,b" gives
        /// "Name,aæb". An image value writes its bytes as hex. Live readings are skipped, and every
        /// table follows.
        /// </summary>
        public string GetCsv()
		{

            string retVal = "";

			int TableNum = 1;

			foreach(TagValue var in SingleValues )
			{
                if (!var.IsLiveRead)
                {
                    retVal = retVal + var.Tag + ",";
                    if (var.m_ImageData != null)
                    {
                        retVal = retVal + mg.Bytes2HexString(var.m_ImageData) + "\n";

                    }
                    else
                    {
                        retVal = retVal + var.Value.Replace(',', 'æ') + "\n";
                    }
                }
			}

            // TableNum counts from 1 and is passed to each table's GetCsv.
            foreach (Table table in Tables)
            {
                retVal += table.GetCsv(TableNum++);
            }
			return retVal;
        }

		/// <summary>
		/// Only single values are written, each as a data tag with its raw Value; tables are not
		/// included.
		/// </summary>
		public void GetPDBXML(string path)
        {
			PelneRix.PdbVarClasses.PdbXmlFolder.PdbXmlGenerator pdbXmlGenerator = new PelneRix.PdbVarClasses.PdbXmlFolder.PdbXmlGenerator();
			pdbXmlGenerator.SetPdbXmlDocAttributes();
			pdbXmlGenerator.SetAssetAttributesForDoc("{1546BFB5-2F85-4A8F-836B-9FCB955A440E}", "", "");
			foreach (TagValue var in SingleValues)
			{
				pdbXmlGenerator.AddDataTagVar(var.Tag, var.Value, "");

			}
			pdbXmlGenerator.WritePdbXml(path);
		}


		/// <summary>
		/// Runs on the UI thread like ReadPmm. Pending load errors are cleared before they are
		/// shown, so a later call does not repeat them.
		/// </summary>
		public void UpdateLiveRead()
		{
			if (!mg.ValueModel.UserFormControl.Dispatcher.CheckAccess())
			{
				mg.ValueModel.UserFormControl.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => UpdateLiveRead()));
				return;
			}
            if (mg.ValueModel.LoadErrors != "")
            {
                string msg = mg.ValueModel.LoadErrors;
                mg.ValueModel.LoadErrors = "";
                mg.Message(msg);
            }

            // Only values with a LIVE_READ source are refreshed here.
            foreach (TagValue var in mg.ValueModel.SingleValues)
            {
                if (var.IsLiveRead)
                    var.ReadPmm();
                
            }
        }


        public virtual void OnPropertyChanged(string propertyName = null)
		{
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// The keywords are matched in lower case after trimming and return the current time with
        /// the standard "d", "g" and "t" formats; any other text goes, untrimmed, to
        /// mg.vbScript.Calc.
        /// </summary>
        public string GetPmmReading(string ValueToRead)
        {
            string dateTime = ValueToRead.ToLower().Trim();

            if (dateTime == "autodate")
                return (DateTime.Now).ToString("d");
            if (dateTime == "autodatetime")
                return (DateTime.Now).ToString("g");
            if (dateTime == "autotime")
                return (DateTime.Now).ToString("t");
			return mg.vbScript.Calc(ValueToRead);
        }


		/// <summary>
		/// Each message ends with "\n", so UpdateLiveRead shows them one per line.
		/// </summary>
		public void AddLoadErrMsg(string v)
        {
			LoadErrors = LoadErrors + v + "\n";

        }

        //
        //  #### Data save and load operations ####################
        //

        async public void Save(List<SubformLoadedObj> SubformsLoaded)
		{
			// The data CSV is built before the dialog opens, so it holds the values as they were
			// when Save was called.
			string dataCsv = mg.ValueModel.GetCsv();

            string formInfoCsv = "";

			XamlSaveDialog dlg = new XamlSaveDialog(UserForm.m_DataDirectory);

            bool? bResult = dlg.ShowDialog();

			if (bResult == true)
			{
                // Save the Form info if desired
                if (dlg.IsSaveFormInfo == true)
                {
                    // The leading CRLF separates form info from the data lines; each subform
                    // writes a key line and then its content, and each image a key line with "|"
                    // before its hex data.
                    formInfoCsv += "\r\n";
                    foreach( SubformLoadedObj subform in SubformsLoaded)
                    {
                        formInfoCsv = formInfoCsv + mg.SubFormKey + "," + subform.m_Name + "," + subform.m_TimeStamp.ToString() + "\r\n";
                        formInfoCsv = formInfoCsv + subform.m_FileContent + "\r\n";
                    }
                    foreach ( string imageFileName in m_FormImages)
                    {
						// Image names are stored relative to the form directory.
						string imageFileShortName = imageFileName.Replace(UserForm.m_FormDirectory + "\\","");
						DateTime dateTimeFileSaved = System.IO.File.GetLastWriteTimeUtc(imageFileName);
						formInfoCsv = formInfoCsv + mg.ImageKey + "," + imageFileShortName + "," + dateTimeFileSaved.ToString() + ",|" + TagValue.GetImageHexData(imageFileName) + "\r\n";

                    }
                }
                string FileName = dlg.FilePath;

                // CSV and pdbxml exclude each other, while a PDF can be written as well as either
                // one.
                if ( dlg.IsSaveAsCsv == true)
                {
                    try
                    {
                        using (var stream = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite))
                        {
                            byte[] buffers = System.Text.Encoding.UTF8.GetBytes(dataCsv + formInfoCsv);
                            stream.Write(buffers, 0, buffers.Length);
                            stream.Flush(true);
                        }

                    }
                    catch
                    {
						mg.Message(PelneRix.Properties.Resources.FailedToSave + " '" + FileName +"'");
                    }
                }
                else if (dlg.IsSaveAsPdbXml == true)
                {
                    // A name such as "report.csv" becomes "report.pdbxml".
                    if (!Path.GetExtension(FileName).Equals(".pdbxml", StringComparison.OrdinalIgnoreCase))
                    {
                        FileName = Path.ChangeExtension(FileName,".pdbxml");
                    }
                    try
                    {
						GetPDBXML(FileName);
                    }
                    catch
                    {
                        mg.Message(PelneRix.Properties.Resources.FailedToSave + " '" + FileName + "'");
                    }
                }
                //
                //  #### PDF needs to be rendered on UI thread after hiding the dynamic header and footer buttons
                //
                if (dlg.IsSavePdf == true)
                {
                    // hide buttons in header/footer 
                    HideButtonsFroPDF = true;
                    // The form is rebound with the buttons hidden and the method waits before
                    // capturing; since it was started on the UI thread, it resumes there after the
                    // delay, which GetPDF's rendering needs. A failure is reported and the buttons
                    // are still restored.
                    UserFormControl.UpdateDataContext();
                    // wait for UI update to complete
                    await Task.Delay(80);

                    // Check file name, if not pdf, append the extension
                    if (!Path.GetExtension(FileName).Equals(".pdf", StringComparison.OrdinalIgnoreCase))
                    {
                        FileName = Path.ChangeExtension(FileName, ".pdf");
                    }
                    // Now perform the save
                    try
                    {
                        byte[] barray = GetPDF();
                        using (var stream = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite))
                        {
                            stream.Write(barray, 0, barray.Length);
                            stream.Flush(true);
                        }

                    }
                    catch (Exception)
                    {
                        mg.Message(PelneRix.Properties.Resources.FailedToSave + " '" + FileName + "'");
                    }
                    // Show the buttons and refresh
                    HideButtonsFroPDF = false;
                    UserFormControl.UpdateDataContext();
                }
            }

		}

		/// <summary>
		/// Renders the form to PNG bytes and draws them on one page at the page's client width.
		/// </summary>
		public byte[] GetPDF()
		{
			byte[] bytes = null;

			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				using (Syncfusion.Pdf.PdfDocument document = new Syncfusion.Pdf.PdfDocument())
				{
					PdfPage page = document.Pages.Add();

					PdfGraphics g = page.Graphics;

					// The form is captured at its current ActualWidth and ActualHeight.
					using (Stream stream = new MemoryStream(CaptureUI_Element(UserFormControl, UserFormControl.ActualWidth, UserFormControl.ActualHeight)))
					{
						PdfBitmap image = new PdfBitmap(stream);

						// Height follows the aspect ratio: an 800 by 1200 image has ratio 1.5, so
						// a page width W gives a drawn height of 1.5W.
						double aspectRatio = (double)image.Height / (double)image.Width;
						g.DrawImage(image, 0, 0, page.GetClientSize().Width, page.GetClientSize().Width * (float)aspectRatio);
					}

					document.Save(ms);

				}
				bytes = ms.ToArray();
			}
			return bytes;
		}


		/// <summary>
		/// At 96 DPI one bitmap pixel matches one device-independent unit, so a form 800.7 units
		/// wide renders 800 pixels wide after the int cast.
		/// </summary>
		public byte[] CaptureUI_Element(System.Windows.Media.Visual uiElement, double width, double heigth)
		{
			byte[] imageBytesArray;
			// Pbgra32 keeps transparency through the PNG encoding.
			var rtb = new RenderTargetBitmap((int)width, (int)heigth, 96, 96, PixelFormats.Pbgra32);
			rtb.Render(uiElement);

			var encoder = new PngBitmapEncoder(); // uses Png format because it seems better looking than jpg for pdf's.
			encoder.Frames.Add(BitmapFrame.Create(rtb));
			using (MemoryStream stream = new MemoryStream())
			{
				encoder.Save(stream);
				imageBytesArray = stream.ToArray();
			}
			return imageBytesArray;
		}


		public void Edit()
		{
			System.Windows.MessageBox.Show("TBD Edit");

		}
        //
        //  #### unit startup functions #################
        //

        public void ResetData()
        {
            // Settings keep their values; other single values follow TagValue.Clear, and every
            // table is cleared as well.
            foreach (TagValue var in SingleValues)
            {
                if (!var.IsSetting)
                {
                    var.Clear();
                }
            }

            foreach (Table tbl in Tables)
            {
                tbl.Clear();
            }

        }
        /// <summary>
        /// Takes a comma-separated list of tags and reads only those with a READ/AUTO source;
        /// unknown tags are skipped. All tables are cleared afterwards.
        /// </summary>
        public void ReadFields(string CsvList)
        {
			string[] values = CsvList.Split(',');
			foreach( string value in values)
            {
				TagValue tagValue = TagValueConverter.GetTagValue(value, SingleValues);
                if (tagValue != null)
                    if (tagValue.PdbValueToRead != "")
                        tagValue.ReadPmm();

            }

			foreach (Table tbl in Tables)
			{
				tbl.Clear();
			}

		}

        /// <summary>
        /// Reads every single value that has a READ/AUTO source; live readings are left to
        /// UpdateLiveRead, and all tables are cleared.
        /// </summary>
        public void ReadAll()
        {
            foreach (TagValue var in SingleValues)
            {
                if (var.PdbValueToRead != "")
                    var.ReadPmm();

            }

            foreach (Table tbl in Tables)
            {
                tbl.Clear();
            }

        }

    }
}
