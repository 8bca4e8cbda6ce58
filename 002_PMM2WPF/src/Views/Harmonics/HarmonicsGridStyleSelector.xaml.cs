/*
 * Chooses a cell style for the harmonics grid from the cell's column and the row's index. Four
 * cell styles are built once per selector instance and handed to every matching cell, so a change
 * to one affects all cells using it. The column checks come before the row parity test, so the
 * ratio and empty columns keep their color on every row.
 */
using PMM2.WPF.Views.Harmonics.ViewModel;
using Syncfusion.UI.Xaml.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PMM2.WPF.Views.Harmonics
{
    public class HarmonicsGridStyleSelector : StyleSelector
    {
        /// <summary>
        /// Divisor for row shading: with 2, rows with an even RowIndex get the alternating style.
        /// </summary>
        private readonly int _AlternatingRowCount = 2;
        private readonly Style _RatioColumnStyle = GetCellStyle(Colors.DeepSkyBlue);
        private readonly Style _EmptyColumnStyle = GetCellStyle(Colors.Black);
        private readonly Style _DefaultCellStyle = GetCellStyle(Colors.White);
        private readonly Style _AlternatingCellStyle = GetCellStyle(Colors.Gainsboro);

        public HarmonicsGridStyleSelector() { }

        /// <summary>
        /// Builds a GridCell style with black text and a one-pixel black border over the given
        /// background, at a default font size of 15.
        /// </summary>
        private static Style GetCellStyle(Color backgroundColor, double fontSize = 15)
        {
            return new Style(typeof(GridCell))
            {
                Setters =
                {
                    new Setter(GridCell.FontSizeProperty, fontSize),
                    new Setter(GridCell.BackgroundProperty, new SolidColorBrush(backgroundColor)),
                    new Setter(GridCell.ForegroundProperty, new SolidColorBrush(Colors.Black)),
                    new Setter(GridCell.BorderBrushProperty, new SolidColorBrush(Colors.Black)),
                    new Setter(GridCell.BorderThicknessProperty, new Thickness(1))
                }
            };
        }

        private static Style GetColHeaderStyle(Color backgroundColor, double fontSize = 20)
        {
            return new Style(typeof(GridHeaderCellControl))
            {
                Setters =
                {
                    new Setter(GridHeaderCellControl.FontSizeProperty, fontSize),
                    new Setter(GridHeaderCellControl.BackgroundProperty, new SolidColorBrush(backgroundColor)),
                    new Setter(GridHeaderCellControl.ForegroundProperty, new SolidColorBrush(Colors.Black)),
                    new Setter(GridHeaderCellControl.BorderBrushProperty, new SolidColorBrush(Colors.Black)),
                    new Setter(GridHeaderCellControl.BorderThicknessProperty, new Thickness(1)),
                    new Setter(GridHeaderCellControl.FontWeightProperty, FontWeights.Bold)
                }
            };
        }

        /// <summary>
        /// Apply a style based on the item and if its a  hader, regular column cell or regular row cell.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // For items that are not a HarmonicRow, this base result is returned unchanged.
            Style style = base.SelectStyle(item, container);

            // The column mapping name picks the ratio or empty style first. Otherwise RowIndex 0,
            // 2 and 4 get the Gainsboro style, and 1, 3 and 5 get the white one.
            if (item is HarmonicRow harmonicRow)
            {
                // Ratio column ( a little bit of hard coding )
                if ((container as GridCell).ColumnBase.GridColumn.MappingName == "HarmonicRatio")
                    style = this._RatioColumnStyle;
                else if ((container as GridCell).ColumnBase.GridColumn.MappingName == "Empty")
                    style = this._EmptyColumnStyle;
                // Highlight every N-rows with alternating style
                else if (harmonicRow.RowIndex % this._AlternatingRowCount == 0)
                    style = this._AlternatingCellStyle;
                else
                    style = this._DefaultCellStyle;
            }

            return style;
        }
    }
}
