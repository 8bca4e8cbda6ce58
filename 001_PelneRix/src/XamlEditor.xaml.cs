/*
 * A window for editing one XAML file in a Syncfusion edit control, with unsaved edits tracked in
 * bDirty. The constructor loads the file and OnTextChanged marks it dirty. Save and Save As go
 * through MySaveFile, while New and closing go through OfferToSave, which calls MySaveFile on yes.
 * Saving writes the control's text as UTF-8 and records the path under RegKey.XAML_FILE. FileName
 * is shared state: Save As and New replace it and then refresh the title.
 */
using System;
using System.Windows;

using Microsoft.Win32;
using System.ComponentModel;
using System.IO;
using System.Text;
using Syncfusion.Windows.Edit;
using PelneRix;

namespace PelneRix
{
    /// <summary>
    /// Pairs a name with any object in two public fields, both set by the constructor.
    /// </summary>
    public class ScriptObject
        {
            public string Name;
            public object Object;
            public ScriptObject(string name, object obj)
            {
                Name = name;
                Object = obj;
            }
        }

    /// <summary>
    /// Interaction logic for XamlEditor.xaml
    /// </summary>
    public partial class XamlEditor : Window
    {
        protected string FileName = "";
        protected bool bDirty = false;

        /// <summary>
        /// A non-empty readable file is handed to the control through DocumentSource. An empty,
        /// missing or unreadable file goes to LoadFile instead, which reports a missing file.
        /// bDirty is cleared last so that any text change raised while loading does not count as an
        /// edit.
        /// </summary>
        public XamlEditor(string fileName)
        {
            FileName = fileName;
            InitializeComponent();
            this.Owner = mg.Main;
            UpdateTitle();
            long fileSize = 0;
            try
            {
                fileSize = new FileInfo(FileName).Length;
            }
            catch { }
            // FileInfo.Length throws for a missing file; the catch leaves fileSize at 0, which
            // sends that case to LoadFile.
            if (fileSize > 0)
                this.ScriptControl.DocumentSource = FileName;
            else
                LoadFile();
            bDirty = false;
        }

        /// <summary>
        /// Only this path records the file in the registry when loading; the DocumentSource path in
        /// the constructor does not.
        /// </summary>
        protected void LoadFile()
        {
            if (!File.Exists(FileName))
            {
                mg.Message(PelneRix.Properties.Resources.FileDoesNotExist + "(" + FileName + ")");
                return;
            }
            this.ScriptControl.LoadFile(FileName);
            mg.RegistryWriteStr(RegKey.XAML_FILE, FileName);
        }

        public bool WasChanged()
        {
            return bDirty;
        }

        protected void UpdateTitle()
        {
            this.Title = PelneRix.Properties.Resources.XamlEditor + ":" + FileName;
        }

        /// <summary>
        /// Refreshes the title because Save As may have changed FileName; the saved text is the
        /// unchanged state.
        /// </summary>
        protected void MySaveFile()
        {
            SaveFile(FileName);
            mg.RegistryWriteStr(RegKey.XAML_FILE, FileName);
            UpdateTitle();
            bDirty = false;
        }

        protected void SaveFile(string fileName)
        {
            // The text is collected by selecting every line and reading SelectedText, and the
            // selection is then cleared. With zero lines nothing is written, so an existing file
            // keeps its old content.
            LineItemsCollection items = this.ScriptControl.Lines;
            int iCnt = items.Count;
            if (iCnt > 0)
            {
                LineItem last = items[iCnt - 1];
                int iColumns = last.ToString().Length;
                this.ScriptControl.SelectLines(0, iCnt, 0, iColumns);
                string txt = this.ScriptControl.SelectedText;
                this.ScriptControl.SelectLines(0, 0, 0, 0);

                // FileMode.Create truncates an existing file, and Flush(true) pushes the bytes
                // through to disk before the stream closes.
                using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    // The true flag only affects GetPreamble, so the bytes from GetBytes contain
                    // no byte-order mark.
                    Byte[] info = new UTF8Encoding(true).GetBytes(txt);
                    fileStream.Write(info, 0, info.Length);
                    fileStream.Flush(true);
                }
            }
        }

        private void OnExit(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only a confirmed dialog changes FileName. MySaveFile then writes under the new name and
        /// updates the registry and the title.
        /// </summary>
        private void OnSaveAs(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = NewSaveAsDialog();
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                FileName = dlg.FileName;
                MySaveFile();
            }
        }

        /// <summary>
        /// The file dialog Save As and New ask with.
        /// </summary>
        private SaveFileDialog NewSaveAsDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = PelneRix.Properties.Resources.SaveAsTitle;
            dlg.DefaultExt = "xaml";
            // Both the folder and the prefilled name come from the current FileName, so New and
            // Save As start where the current file lives.
            dlg.InitialDirectory = new FileInfo(FileName).Directory.FullName;
            dlg.FileName = new FileInfo(FileName).Name;
            return dlg;
        }

        /// <summary>
        /// OfferToSave runs before the base handler and e is passed on untouched, so declining
        /// skips only the save, never the close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            String currentText = this.ScriptControl.Text;
            OfferToSave();
            base.OnClosing(e);
        }

        /// <summary>
        /// After an edit, asks whether to save and saves on yes.
        /// </summary>
        protected void OfferToSave()
        {
            if (bDirty)
            {
                // With the cancel choice shown, mg.Message returns true only for OK, and only then
                // is the file saved.
                if (mg.Message(PelneRix.Properties.Resources.SaveXamlPrompt, true))
                {
                    MySaveFile();
                }
            }
        }

        // Text changed
        private void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bDirty = true;
        }

        private void OnSave(object sender, RoutedEventArgs e)
        {
            MySaveFile();
        }

        /// <summary>
        /// Asks for the new file's name; on OK offers to save an edited document first, as closing
        /// does, then starts an empty, unchanged document under that name. Cancelling changes nothing.
        /// </summary>
        private void OnNew(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = NewSaveAsDialog();
            if (dlg.ShowDialog() != true)
                return;
            OfferToSave();
            // bDirty is reset after the text is cleared, so emptying the control does not count as
            // an edit.
            this.ScriptControl.Text = "";
            FileName = dlg.FileName;
            UpdateTitle();
            bDirty = false;
        }
    }
}
