/*
 * Builds a grid of colour swatches and lets a click pick one. The constructor makes a ColorPick
 * for each hex string and places it by index in six columns. It also draws an ellipse at the same
 * centre. The click handler asks each ColorPick whether the point touches it, so picks and
 * ellipses must share positions. A hit shows the colour, raises ColorChanged and closes the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using PMM2.WPF.Classes.Helpers;
using SkiaSharp;

namespace PMM2.WPF.ColorPicker
{
  /// <summary>
  /// A dialog of colour swatches, one ColorPick each. Clicking a swatch raises ColorChanged with
  /// its colour and closes the dialog.
  /// </summary>
  public partial class ColorPickerPopup : Window
  {
    private const int SwatchRadius = 20;
    private const int SwatchColumns = 6;
    /// <summary>
    /// Centre-to-centre spacing: a 40 px diameter plus a 10 px gap, giving 50.
    /// </summary>
    private const int SwatchPitch = 2 * SwatchRadius + 10;

    private static readonly string[] SwatchHexColors =
    {
      "#FF0000", "#FF6347", "#FFA500", "#FFD700", "#FFFF00", "#9ACD32",
      "#008000", "#008080", "#00FFFF", "#87CEFA", "#6495ED", "#0000FF",
      "#800080", "#FF00FF", "#FFC0CB", "#A52A2A", "#000000", "#808080",
      "#D3D3D3", "#F5F5F5", "#FFFFFF"
    };

    private readonly List<ColorPick> _ColorPicks;

    public event EventHandler<ColorChangedEventArgs> ColorChanged;

    public ColorPickerPopup()
    {
      InitializeComponent();

      _ColorPicks = new List<ColorPick>();
      for (int i = 0; i < SwatchHexColors.Length; i++)
      {
        ColorPick colorPick = new ColorPick(SwatchHexColors[i])
        {
          Radius = SwatchRadius,
          Position = new SKPoint(SwatchRadius + SwatchPitch * (i % SwatchColumns), SwatchRadius + SwatchPitch * (i / SwatchColumns))
        };
        _ColorPicks.Add(colorPick);

        Ellipse swatch = new Ellipse()
        {
          Width = 2 * SwatchRadius,
          Height = 2 * SwatchRadius,
          Fill = colorPick.Color.SolidBrushColor,
          Stroke = System.Windows.Media.Brushes.Black,
          IsHitTestVisible = false
        };
        // Canvas offsets place the ellipse's top-left corner, so the radius is taken off the
        // centre.
        Canvas.SetLeft(swatch, colorPick.Position.X - SwatchRadius);
        Canvas.SetTop(swatch, colorPick.Position.Y - SwatchRadius);
        ColorCanvas.Children.Add(swatch);
      }

      // Rounds up, so 21 colours give 4 rows; the sizes drop the trailing 10 px gap (290 by 190).
      int rows = (SwatchHexColors.Length + SwatchColumns - 1) / SwatchColumns;
      ColorCanvas.Width = SwatchColumns * SwatchPitch - 10;
      ColorCanvas.Height = rows * SwatchPitch - 10;
    }

    /// <summary>
    /// Shows the colour the picker starts from.
    /// </summary>
    public void ReinitializeColorPicker(AutoColor color)
    {
      CurrentColorBorder.Background = color.SolidBrushColor;
    }

    private void ColorCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      Point point = e.GetPosition(ColorCanvas);
      ColorPick touched = _ColorPicks.FirstOrDefault(pick => pick.IsTouched(new SKPoint((float)point.X, (float)point.Y)));
      // A click between swatches matches nothing and leaves the dialog open.
      if (touched != null)
      {
        CurrentColorBorder.Background = touched.Color.SolidBrushColor;
        ColorChanged?.Invoke(this, new ColorChangedEventArgs(new AutoColor(touched.Color.DrawingColor)));
        Close();
      }
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
