/*
 * A dialog that proposes a data-file name and builds its full path in a data directory. The
 * extension is chosen by IsSaveAsCsv. Before the window is built, the constructor picks the first
 * free DataFileNNN name. FilePath is recomputed from the directory, name and flag on every read,
 * so later changes to the name or flag change the path.
 */
using System;
using System.Windows;

namespace PelneRix
{
    /// <summary>
    /// Interaction logic for XamlSaveDialog.xaml
    /// </summary>
    public partial class XamlSaveDialog : Window
    {
        public string m_FileName { get; set; } = "";
        public bool IsSaveAsCsv { get; set; } = true;
        public bool IsSavePdf { get; set; } = true;
        public bool IsSaveAsPdbXml { get; set; }
        public bool IsSaveFormInfo { get; set; } = true;
        string m_DataDirectory = "";

        public XamlSaveDialog(string DataDir, string FileName="")
        {
            this.Owner = mg.GetActiveWindow();

            m_DataDirectory = DataDir;
            m_FileName = FileName;
            if (FileName == "")
            {
                // Counts from 001 upward and stops at the first name whose path does not exist.
                // Because IsSaveAsCsv starts true, the check uses .csv. For example, if
                // DataFile001.csv and DataFile002.csv exist, the name becomes DataFile003.
                int nos = 1;
                while (true)
                {
                    m_FileName = "DataFile" + nos.ToString("000");
                    if (System.IO.File.Exists(FilePath))
                        nos = nos + 1;
                    else
                        break;
                }
            }
            InitializeComponent();
            this.DataContext = this;
        }

        public string FilePath
        {
            get
            {
                // A missing extension is appended and a different one is replaced, compared
                // without case. For example, "a.txt" becomes "a.csv" and "b" becomes "b.csv",
                // while "a.CSV" is kept as it is.
                string nm = m_DataDirectory + "\\" + m_FileName;

                String ext = System.IO.Path.GetExtension(m_FileName).ToLower();
                if (ext == "")
                {
                    nm += TargetExtension;
                }
                else if (ext != TargetExtension.ToLower())
                {
                    nm = System.IO.Path.ChangeExtension(nm, TargetExtension);
                }

                return nm;
            }
        }

        public string TargetExtension
        {
            get
            {
                // Every case other than IsSaveAsCsv gives .PdbXml; IsSavePdf and IsSaveAsPdbXml
                // are not consulted here.
                if (IsSaveAsCsv)
                    return ".csv";
                else
                    return ".PdbXml";
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
