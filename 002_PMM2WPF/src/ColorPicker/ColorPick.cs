/*
 * Represents a colour swatch drawn as a circle, built from an AutoColor or an HTML colour string,
 * that can test whether a point falls on it.
 */
using System;
using System.Drawing;
using PelneRix;
using PMM2.WPF;
using PMM2.WPF.Classes.Helpers;
using SkiaSharp;
using Syncfusion.Windows.Controls;

namespace PMM2.WPF.ColorPicker
{
  public class ColorPick
  {
    public ColorPick(AutoColor color)
    {
      this.Color = color;
    }

    public ColorPick(string hexColor)
    {
      Color = new AutoColor(ColorTranslator.FromHtml(hexColor));
    }

    public AutoColor Color { get; set; }
    public int Radius { get; set; }
    public SKPoint Position { get; set; }

    public bool IsTouched(SKPoint pt)
    {
      // True only strictly inside the circle. With Radius 0 the divisions yield NaN or infinity,
      // so nothing counts as touched.
      return Math.Pow(pt.X - Position.X, 2) / Math.Pow(Radius, 2) + Math.Pow(pt.Y - Position.Y, 2) / Math.Pow(Radius, 2) < 1;
    }
  }
}
