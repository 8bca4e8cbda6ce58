// Stand-in for the Syncfusion WPF suite (written from the callers in 002): the PDF viewer control.
// It holds the document it is given and draws nothing of its own.
using System.Windows.Controls;

namespace Syncfusion.Windows.PdfViewer
{
    /// <summary>
    /// Viewer element of the help window and the file explorer preview.
    /// </summary>
    public class PdfViewerControl : Control
    {
        /// <summary>
        /// The document shown: a Stream, or null for none. The caller owns and closes the stream.
        /// </summary>
        public object ItemSource { get; set; }
    }
}
