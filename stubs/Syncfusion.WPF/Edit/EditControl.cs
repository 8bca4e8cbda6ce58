// Stand-in for the Syncfusion WPF suite (written from the callers in 001): the text editor control.
// It shows the text of a file in an editable WPF TextBox and gives it as lines and a selection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Edit
{
    /// <summary>
    /// An editor holding one document. Lines and columns count from 0; a selection past the end
    /// of the text stops at the end.
    /// </summary>
    public class EditControl : ContentControl
    {
        #region Fields

        private string m_DocumentSource;
        private int m_SelectionStart;
        private int m_SelectionLength;
        private readonly TextBox m_TextBox = new TextBox() { AcceptsReturn = true, AcceptsTab = true,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };

        #endregion

        /// <summary>
        /// The box shows the text, and an edit in it becomes the new text.
        /// </summary>
        public EditControl()
        {
            m_TextBox.TextChanged += (s, e) => SetValue(TextProperty, m_TextBox.Text);
            Content = m_TextBox;
        }

        #region Text

        private static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(EditControl),
                new PropertyMetadata(string.Empty, OnTextPropertyChanged));

        /// <summary>
        /// The whole document, line breaks as they were in the file; setting it replaces the document.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Raised each time the text changes, loading and edits in the box included.
        /// </summary>
        public event PropertyChangedCallback TextChanged;

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EditControl editor = (EditControl)d;
            editor.m_SelectionStart = 0;
            editor.m_SelectionLength = 0;
            editor.m_TextBox.Text = (string)e.NewValue;
            editor.TextChanged?.Invoke(d, e);
        }

        #endregion

        #region Loading

        /// <summary>
        /// The file shown; setting it loads the file.
        /// </summary>
        public string DocumentSource
        {
            get { return m_DocumentSource; }
            set
            {
                m_DocumentSource = value;
                LoadFile(value);
            }
        }

        /// <summary>
        /// Reads the whole file as the new text; a byte order mark gives the encoding, else UTF-8.
        /// </summary>
        public void LoadFile(string fileName)
        {
            SetValue(TextProperty, File.ReadAllText(fileName));
            m_DocumentSource = fileName;
        }

        #endregion

        #region Lines and selection

        /// <summary>
        /// The lines of the text, without their line breaks. An empty text has one empty line.
        /// </summary>
        public LineItemsCollection Lines
        {
            get
            {
                List<LineItem> lines = new List<LineItem>();
                foreach (int[] span in GetLineSpans())
                    lines.Add(new LineItem(Text.Substring(span[0], span[1])));
                return new LineItemsCollection(lines);
            }
        }

        /// <summary>
        /// Selects from column startColumn of line startLine to column endColumn of line endLine;
        /// a line past the last one stands for the last one, a column past a line's end for its end.
        /// </summary>
        public void SelectLines(int startLine, int endLine, int startColumn, int endColumn)
        {
            int start = GetOffset(startLine, startColumn);
            int end = GetOffset(endLine, endColumn);
            m_SelectionStart = Math.Min(start, end);
            m_SelectionLength = Math.Abs(end - start);
        }

        public string SelectedText
        {
            get { return Text.Substring(m_SelectionStart, m_SelectionLength); }
        }

        /// <summary>
        /// Offset in Text of a column of a line, both kept within the text.
        /// </summary>
        private int GetOffset(int line, int column)
        {
            List<int[]> spans = GetLineSpans();
            int[] span = spans[Math.Max(0, Math.Min(line, spans.Count - 1))];
            return span[0] + Math.Max(0, Math.Min(column, span[1]));
        }

        /// <summary>
        /// Start and length of each line in Text; "\r\n", "\n" and "\r" end a line.
        /// </summary>
        private List<int[]> GetLineSpans()
        {
            string text = Text;
            List<int[]> spans = new List<int[]>();
            int lineStart = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\n' && text[i] != '\r')
                    continue;
                spans.Add(new int[] { lineStart, i - lineStart });
                if (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                lineStart = i + 1;
            }
            spans.Add(new int[] { lineStart, text.Length - lineStart });
            return spans;
        }

        #endregion
    }

    public class LineItem
    {
        private readonly string m_Text;

        public LineItem(string text)
        {
            m_Text = text;
        }

        /// <summary>
        /// The text of the line without its line break.
        /// </summary>
        public override string ToString()
        {
            return m_Text;
        }
    }

    public class LineItemsCollection : System.Collections.ObjectModel.ReadOnlyCollection<LineItem>
    {
        public LineItemsCollection(IList<LineItem> lines) : base(lines)
        {
        }
    }
}
