using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace PelneRix
{
    /// <summary>
    /// Hosts one scripted user form. A form is a file "name.frm" in the forms folder holding loose
    /// XAML, and its VBScript in an x:Code CDATA block, e.g.
    /// &lt;StackPanel xmlns=".../presentation" xmlns:x=".../xaml"&gt;
    ///   &lt;x:Code&gt;&lt;![CDATA[ Sub Save ... End Sub ]]&gt;&lt;/x:Code&gt;
    ///   &lt;TextBox Tag="volts;READ Pmm.V(1);FORMAT 0.00"/&gt; ...&lt;/StackPanel&gt;
    /// Every control with a Tag becomes a field (see TagValue.ParseFromControl), except:
    /// - a ContentControl tagged "FormSubform name": the form SubFormPrefix + name is loaded into it;
    /// - a DataGrid tagged "name;ROWS n;AUTOHEADER;AUTONEWROW": a table of n rows (1 by default)
    ///   whose template-column cells are its fields;
    /// - a field tagged "FormToLoad": the form its value names replaces this one, and its picker
    ///   list "Form" offers the possible forms, the .frm files of the forms folder less sub-forms.
    /// A button named SaveAsButton runs the script's Save and then saves the data. The script's
    /// Form_Load runs once the form is loaded, and LIVE_READ fields are read every second.
    /// </summary>
    public class UserForm : UserControl
    {
        public static string m_FormDirectory = "";
        public static string m_DataDirectory = "";
        protected const string FormExtension = ".frm";
        protected const string SaveButtonName = "SaveAsButton";

        protected List<ScriptObject> m_ScriptObjects = new List<ScriptObject>();
        protected TagValueConverter m_TagValueConverter = new TagValueConverter();
        protected DispatcherTimer m_LiveReadTimer;
        protected string m_Script = "";
        protected string m_FormName = "";
        public List<SubformLoadedObj> SubformsLoaded = new List<SubformLoadedObj>();

        #region Start
        /// <summary>
        /// Sets the folders, makes this the form control of mg.ValueModel and loads formName.
        /// </summary>
        public void Init(List<ScriptObject> scriptObjects, string formName, string formDir, string dataDir, Window owner)
        {
            m_FormDirectory = formDir;
            m_DataDirectory = dataDir;
            m_ScriptObjects = scriptObjects;
            mg.Main = owner;
            mg.ValueModel.UserFormWindow = owner;
            mg.ValueModel.UserFormControl = this;
            LoadForm(formName);

            if (m_LiveReadTimer == null)
            {
                m_LiveReadTimer = new DispatcherTimer(TimeSpan.FromSeconds(1), DispatcherPriority.Background,
                    (s, e) => mg.ValueModel.UpdateLiveRead(), Dispatcher);
            }
            m_LiveReadTimer.Start();
        }

        /// <summary>
        /// Re-applies the DataContext so every binding of the form, such as
        /// UserValueModel.bIdontWantThisToShowUpInThePdfs, reads its value again.
        /// </summary>
        public void UpdateDataContext()
        {
            DataContext = null;
            DataContext = mg.ValueModel;
        }
        #endregion

        #region Form loading
        /// <summary>
        /// Replaces the form on screen, with a new script engine. Load errors are collected in
        /// mg.ValueModel and shown by the next UpdateLiveRead.
        /// </summary>
        protected void LoadForm(string formName)
        {
            mg.ValueModel.ClearData();
            mg.ValueModel.BadForms.Clear();
            mg.ValueModel.m_FormImages.Clear();
            SubformsLoaded.Clear();
            m_Script = "";
            m_FormName = formName;

            mg.vbScript = new VbScript(m_ScriptObjects);
            FrameworkElement form = ReadForm(formName);
            Content = form;
            UpdateDataContext();
            if (form != null)
            {
                AttachControls(form);
                mg.vbScript.AddCode(m_Script);
                mg.vbScript.RunIfExists("Form_Load");
            }
            mg.ValueModel.UpdateLiveRead();
        }

        /// <summary>
        /// Reads name.frm from the forms folder, keeps its file for Save and its script for the
        /// engine. A missing or unreadable form gives null and a load error.
        /// </summary>
        protected FrameworkElement ReadForm(string formName)
        {
            string fileName = Path.Combine(m_FormDirectory, formName + FormExtension);
            if (!File.Exists(fileName))
            {
                mg.ValueModel.BadForms.Add(formName);
                mg.ValueModel.AddLoadErrMsg("File '" + fileName + "' does not exist!");
                return null;
            }
            try
            {
                string text = File.ReadAllText(fileName);
                SubformsLoaded.Add(new SubformLoadedObj() { m_Name = formName, m_TimeStamp = File.GetLastWriteTime(fileName), m_FileContent = text });

                // Loose XAML cannot hold x:Code, so the script is taken out before parsing.
                Regex code = new Regex(@"<x:Code>\s*<!\[CDATA\[(.*?)\]\]>\s*</x:Code>", RegexOptions.Singleline);
                foreach (Match match in code.Matches(text))
                    m_Script += match.Groups[1].Value + "\n";
                text = code.Replace(text, "");

                // Relative image sources are read from the form's own folder.
                ParserContext context = new ParserContext() { BaseUri = new Uri(Path.GetFullPath(fileName)) };
                return (FrameworkElement)XamlReader.Parse(text, context);
            }
            catch (Exception e)
            {
                mg.ValueModel.BadForms.Add(formName);
                mg.ValueModel.AddLoadErrMsg(PelneRix.Properties.Resources.XamlReadFailed + " '" + fileName + "': " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Walks the logical tree and gives every tagged control its part: sub-form, table or field.
        /// </summary>
        protected void AttachControls(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent).OfType<object>().ToList())
            {
                // A picture read from a file names that file.
                Uri imageUri;
                if (child is Image image && image.Source != null && Uri.TryCreate(image.Source.ToString(), UriKind.Absolute, out imageUri) && imageUri.IsFile
                    && !mg.ValueModel.m_FormImages.Contains(imageUri.LocalPath))
                    mg.ValueModel.m_FormImages.Add(imageUri.LocalPath);

                if (child is Button button && button.Name == SaveButtonName)
                {
                    button.Click += mg.OnSaveAsButton;
                    button.Click += (s, e) => mg.ValueModel.Save(SubformsLoaded);
                }

                Control control = child as Control;
                string tag = control == null || control.Tag == null ? "" : control.Tag.ToString().Trim();
                if (tag != "")
                {
                    string[] words = tag.Split(' ');
                    if (words[0] == mg.SubFormKey && control is ContentControl host)
                    {
                        if (words.Length > 1)
                            host.Content = ReadForm(mg.SubFormPrefix + words[1]);
                    }
                    else if (control is DataGrid grid)
                    {
                        AttachTable(grid, tag);
                        continue;
                    }
                    else
                    {
                        ShowTagValue(control);
                        if (TagValueConverter.ParseTag(tag) == mg.FormToLoadKey)
                            AttachFormToLoad(control);
                    }
                }

                if (child is DependencyObject element)
                    AttachControls(element);
            }
        }

        /// <summary>
        /// Runs a tagged control through the converter and shows what it returns: a text box's
        /// text, a check box's state ("1" checked).
        /// </summary>
        protected void ShowTagValue(Control control)
        {
            string value = (string)m_TagValueConverter.Convert(control, typeof(string), null, CultureInfo.CurrentCulture);
            if (control is TextBox box)
                box.Text = value;
            else if (control is CheckBox check)
                check.IsChecked = value == "1";
        }

        /// <summary>
        /// The field's picker list "Form" becomes the possible forms; a new value that names a form
        /// file loads that form, and one that can't be a path loads nothing.
        /// </summary>
        protected void AttachFormToLoad(Control control)
        {
            TagValue tagValue = TagValueConverter.GetTagValue(mg.FormToLoadKey, control);
            if (tagValue.PickerList == mg.PossibleKey)
            {
                string list = "";
                foreach (string file in Directory.GetFiles(m_FormDirectory, "*" + FormExtension))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    if (mg.SubFormPrefix == "" || !name.StartsWith(mg.SubFormPrefix))
                        mg.AddCommaList(ref list, name);
                }
                tagValue.PickerList = list;
            }
            if (control is TextBox box)
            {
                box.TextChanged += (s, e) =>
                {
                    string formName = box.Text.Trim();
                    if (formName != "" && formName != m_FormName && formName.IndexOfAny(Path.GetInvalidPathChars()) < 0 && File.Exists(Path.Combine(m_FormDirectory, formName + FormExtension)))
                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => LoadForm(formName)));
                };
            }
        }

        /// <summary>
        /// Makes the grid's table; the cells' controls become fields of their row when the row loads.
        /// With AUTONEWROW a row is added once a value is entered in the last one.
        /// </summary>
        protected void AttachTable(DataGrid grid, string tag)
        {
            string[] commands = tag.Split(';');
            Table table = new Table(commands[0].Trim().ToLower());
            int rows = 1;
            foreach (string command in commands.Skip(1))
            {
                string[] commandAndVar = command.Trim().Split(' ');
                string name = commandAndVar[0].ToUpper();
                if (name == "AUTOHEADER")
                    table.AutoHeader = true;
                if (name == "AUTONEWROW")
                    table.AutoNewRow = true;
                if (name == "ROWS" && commandAndVar.Length > 1)
                    int.TryParse(commandAndVar[1], out rows);
            }
            if (table.AutoHeader)
                rows++;
            for (int i = 0; i < rows; i++)
                table.Add();
            mg.ValueModel.Tables.Add(table);

            grid.AutoGenerateColumns = false;
            grid.CanUserAddRows = false;
            grid.EnableRowVirtualization = false;
            grid.LoadingRow += (s, e) => e.Row.Loaded += (r, a) => AttachCells((DependencyObject)r);
            grid.LostFocus += (s, e) =>
            {
                Control cell = e.OriginalSource as Control;
                if (table.AutoNewRow && cell != null && cell.DataContext == table.TableRows.LastOrDefault()
                    && ((TableRow)cell.DataContext).TagValues.Any(x => x.Value != ""))
                    table.Add();
            };
            grid.ItemsSource = table.TableRows;
        }

        protected void AttachCells(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is Control control && control.Tag != null && control.Tag.ToString() != "")
                    ShowTagValue(control);
                AttachCells(child);
            }
        }
        #endregion
    }
}
