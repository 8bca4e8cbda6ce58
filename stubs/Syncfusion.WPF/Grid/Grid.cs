// Stand-in for the Syncfusion WPF suite (written from the callers in 002): the data grid.
// It hands on to WPF's own DataGrid: each column is a text column bound to its MappingName under its
// HeaderText, the rows come from ItemsSource. The cell and header styles, the style selector and the
// text alignment are held as set and not applied.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public enum GridLinesVisibility { None = DataGridGridLinesVisibility.None }

    /// <summary>
    /// The grid element: WPF's DataGrid showing only the columns it is given, read-only and without
    /// row headers.
    /// </summary>
    public class SfDataGrid : DataGrid
    {
        public SfDataGrid()
        {
            AutoGenerateColumns = false;
            IsReadOnly = true;
            HeadersVisibility = DataGridHeadersVisibility.Column;
        }

        public double HeaderRowHeight
        {
            get { return ColumnHeaderHeight; }
            set { ColumnHeaderHeight = value; }
        }

        public new GridLinesVisibility GridLinesVisibility
        {
            get { return (GridLinesVisibility)base.GridLinesVisibility; }
            set { base.GridLinesVisibility = (DataGridGridLinesVisibility)value; }
        }
    }

    public abstract class GridColumnBase : DataGridTextColumn
    {
        private string m_MappingName;

        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register(nameof(HeaderText), typeof(string), typeof(GridColumnBase),
                new PropertyMetadata(null, (d, e) => ((GridColumnBase)d).Header = e.NewValue));

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        /// <summary>
        /// Name of the row property shown in this column: the cells bind to it.
        /// </summary>
        public string MappingName
        {
            get { return m_MappingName; }
            set { m_MappingName = value; UpdateBinding(); }
        }

        /// <summary>
        /// Format of the cells' text; null shows the value as it is.
        /// </summary>
        protected virtual string CellFormat => null;

        protected void UpdateBinding()
        {
            Binding = new Binding(m_MappingName) { StringFormat = CellFormat };
        }

        public StyleSelector CellStyleSelector { get; set; }

        /// <summary>
        /// Held only: it styles the suite's header cell, not WPF's column header.
        /// </summary>
        public new Style HeaderStyle { get; set; }

        public double MinimumWidth
        {
            get { return MinWidth; }
            set { MinWidth = value; }
        }
    }

    public abstract class GridColumn : GridColumnBase
    {
        public TextAlignment TextAlignment { get; set; }
    }

    public class GridTextColumn : GridColumn
    {
    }

    public class GridNumericColumn : GridColumn
    {
        private int m_NumberDecimalDigits;

        public int NumberDecimalDigits
        {
            get { return m_NumberDecimalDigits; }
            set { m_NumberDecimalDigits = value; UpdateBinding(); }
        }

        protected override string CellFormat => "N" + m_NumberDecimalDigits;
    }

    /// <summary>
    /// Ties a cell to the column it stands in.
    /// </summary>
    public class DataColumnBase
    {
        public GridColumn GridColumn { get; set; }
    }

    public class GridCell : ContentControl
    {
        public DataColumnBase ColumnBase { get; set; }
    }

    public class GridHeaderCellControl : ContentControl
    {
    }
}
