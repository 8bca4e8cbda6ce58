/*
 * Carries the AutoColor picked in a colour change as event data; only the constructor can set it.
 */
using System;
using System.Drawing;
using PMM2.WPF.Classes.Helpers;
using SkiaSharp;

namespace PMM2.WPF.ColorPicker
{
  public class ColorChangedEventArgs : EventArgs
  {
    public ColorChangedEventArgs(AutoColor color)
    {
      this.Color = color;
    }

    public AutoColor Color { get; private set; }
  }
}
