// Stand-in for the Syncfusion WPF suite (written from the callers in 002): the data grid.
// Plain WPF elements that hold what the views set on them and draw nothing of their own.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid
{
    public enum GridLinesVisibility { None }

    /// <summary>
    /// The grid element: its columns, its rows' source and its row heights.
    /// </summary>
    public class SfDataGrid : Control
    {
        public Columns Columns { get; } = new Columns();

        public object ItemsSource { get; set; }

        public double HeaderRowHeight { get; set; }

        public double RowHeight { get; set; }

        public GridLinesVisibility GridLinesVisibility { get; set; }
    }

    public class Columns : ObservableCollection<GridColumn>
    {
    }

    public abstract class GridColumnBase : DependencyObject
    {
        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register(nameof(HeaderText), typeof(string), typeof(GridColumnBase),
                new PropertyMetadata(null));

        public string HeaderText
        {
            get { return (string)GetValue(HeaderTextProperty); }
            set { SetValue(HeaderTextProperty, value); }
        }

        /// <summary>
        /// Name of the row property shown in this column.
        /// </summary>
        public string MappingName { get; set; }

        public StyleSelector CellStyleSelector { get; set; }

        public Style HeaderStyle { get; set; }

        public double Width { get; set; }

        public double MinimumWidth { get; set; }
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
        public int NumberDecimalDigits { get; set; }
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
