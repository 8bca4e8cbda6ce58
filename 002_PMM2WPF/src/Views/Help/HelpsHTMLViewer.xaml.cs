/*
 * Shows a help PDF that is embedded in the executing assembly inside a PDF viewer window. The
 * constructor chooses a maximized, borderless, non-resizable layout with a top bar when the flag
 * is true, and otherwise hides the top bar. It then opens the resource stream and hands it to the
 * viewer. The stream is kept in a field so the Closed handler can dispose it.
 */
using Syncfusion.Windows.PdfViewer;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Syncfusion.Licensing;
namespace PMM2.WPF.Views.Help
{
    /// <summary>
    /// Interaction logic for HelpsHTMLViewer.xaml
    /// </summary>
    public partial class HelpsHTMLViewer : Window
    {
        /// <summary>
        /// Opened by GetHelpFile and disposed in Window_Closed, so it stays open for as long as the
        /// window is shown.
        /// </summary>
        private Stream stream;
        public HelpsHTMLViewer(bool dallenoHardware)
        {
            InitializeComponent();
            if (dallenoHardware)
            {
                this.WindowStyle = WindowStyle.None;
                this.WindowState = WindowState.Maximized;
                this.WindowStyle = WindowStyle.None;
                this.ResizeMode = ResizeMode.NoResize;
            }
            else
            {
                TopBarPanel.Visibility = Visibility.Collapsed;
            }
            try
            {
                // Any exception from opening the resource or assigning it to the viewer ends in a
                // message box; the window still opens without content.
                pdfViewer.ItemSource = GetHelpFile("Help.HelpPage.pdf");
            }
            catch(Exception)
            {
                MessageBox.Show("Issue getting Help file.");
            }
            
        }

        private Stream GetHelpFile(string name)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var resources = assembly.GetManifestResourceNames();
            foreach (var res in resources)
            {
                // This is a substring match, so the fragment can omit the namespace prefix of the
                // manifest name. The first matching name wins. If none match, the field keeps its
                // current value, which is null on the first call, and that value is returned.
                if (res.Contains(name))
                {
                    stream = assembly.GetManifestResourceStream(res);
                    break;
                }
            }
            return stream;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
