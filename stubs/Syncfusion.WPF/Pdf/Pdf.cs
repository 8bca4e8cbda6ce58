// Stand-in for the Syncfusion WPF suite (written from the callers in 001): PDF documents.
// Pages and images are handed on to PDFsharp, which writes the file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Syncfusion.Pdf.Graphics;

namespace Syncfusion.Pdf
{
    /// <summary>
    /// A PDF document built page by page and written with Save.
    /// </summary>
    public class PdfDocument : IDisposable
    {
        private readonly PdfSharp.Pdf.PdfDocument m_Document = new PdfSharp.Pdf.PdfDocument();

        public PdfDocument()
        {
            Pages = new PdfDocumentPageCollection(m_Document);
        }

        public PdfDocumentPageCollection Pages { get; }

        /// <summary>
        /// Writes the document to the stream and leaves the stream open.
        /// </summary>
        public void Save(Stream stream)
        {
            foreach (PdfPage page in Pages.Items)
                page.Graphics.Flush();
            m_Document.Save(stream, false);
        }

        public void Dispose()
        {
            foreach (PdfPage page in Pages.Items)
                page.Graphics.Flush();
            m_Document.Dispose();
        }
    }

    public class PdfDocumentPageCollection
    {
        private readonly PdfSharp.Pdf.PdfDocument m_Document;

        internal PdfDocumentPageCollection(PdfSharp.Pdf.PdfDocument document)
        {
            m_Document = document;
        }

        internal List<PdfPage> Items { get; } = new List<PdfPage>();

        /// <summary>
        /// Adds an empty A4 portrait page at the end of the document.
        /// </summary>
        public PdfPage Add()
        {
            PdfPage page = new PdfPage(m_Document.AddPage());
            Items.Add(page);
            return page;
        }
    }

    /// <summary>
    /// A page; it has no margins, so its client area is the whole page, in points.
    /// </summary>
    public class PdfPage
    {
        private readonly PdfSharp.Pdf.PdfPage m_Page;

        internal PdfPage(PdfSharp.Pdf.PdfPage page)
        {
            m_Page = page;
            Graphics = new PdfGraphics(page);
        }

        public PdfGraphics Graphics { get; }

        public SizeF GetClientSize()
        {
            return new SizeF((float)m_Page.Width.Point, (float)m_Page.Height.Point);
        }
    }
}

namespace Syncfusion.Pdf.Graphics
{
    /// <summary>
    /// Draws on one page; x and y run right and down from the page's top left corner, in points.
    /// </summary>
    public class PdfGraphics
    {
        private readonly PdfSharp.Pdf.PdfPage m_Page;
        private PdfSharp.Drawing.XGraphics m_Graphics;

        internal PdfGraphics(PdfSharp.Pdf.PdfPage page)
        {
            m_Page = page;
        }

        public void DrawImage(PdfImage image, float x, float y, float width, float height)
        {
            if (m_Graphics == null)
                m_Graphics = PdfSharp.Drawing.XGraphics.FromPdfPage(m_Page);
            m_Graphics.DrawImage(image.Image, x, y, width, height);
        }

        /// <summary>
        /// Ends the drawing so far, writing it into the page's content.
        /// </summary>
        internal void Flush()
        {
            m_Graphics?.Dispose();
            m_Graphics = null;
        }
    }

    public abstract class PdfImage
    {
        internal PdfSharp.Drawing.XImage Image { get; set; }

        /// <summary>
        /// Size of the image in pixels.
        /// </summary>
        public int Width
        {
            get { return Image.PixelWidth; }
        }

        public int Height
        {
            get { return Image.PixelHeight; }
        }
    }

    /// <summary>
    /// A raster image (PNG, JPEG, ...) read whole from a stream, so the stream may be closed at once.
    /// </summary>
    public class PdfBitmap : PdfImage
    {
        public PdfBitmap(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            Image = PdfSharp.Drawing.XImage.FromStream(copy);
        }
    }
}
