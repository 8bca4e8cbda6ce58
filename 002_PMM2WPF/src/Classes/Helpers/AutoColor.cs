/*
 * Stores one color as a System.Drawing.Color and converts it on demand to a WPF Media color, a
 * Brush or a SolidColorBrush. Each property setter routes through a SetColor overload that writes
 * the ARGB channels into _DrawingColor. It then raises PropertyChanged only under the name of the
 * property that was written, so bindings on the other views of the same color get no notice.
 * Getters and the implicit conversions build new Media colors and new brushes on every read.
 */
using System.Windows.Media;

namespace PMM2.WPF.Classes.Helpers
{
    public class AutoColor : NotifyPropertyChangedBase
    {

        /// <summary>
        /// Holds the color behind every view; after the parameterless constructor it holds the
        /// default Color struct, whose ARGB is zero, so it reads as transparent black.
        /// </summary>
        protected System.Drawing.Color _DrawingColor { get; set; }

        public AutoColor() { }

        public System.Drawing.Color DrawingColor
        {
            get => GetDrawingColor();

            set
            {
                SetColor(value);
                NotifyPropertyChanged(nameof(DrawingColor));
            }
        }

        public System.Windows.Media.Color MediaColor
        {
            get => GetMediaColor();

            set
            {
                SetColor(value);
                NotifyPropertyChanged(nameof(MediaColor));
            }
        }

        public System.Windows.Media.Brush BrushColor
        {
            get => GetBrushColor();

            set
            {
                SetColor(value);
                NotifyPropertyChanged(nameof(BrushColor));
            }
        }

        public System.Windows.Media.SolidColorBrush SolidBrushColor
        {
            get => GetSolidBrushColor();

            set
            {
                SetColor(value);
                NotifyPropertyChanged(nameof(SolidBrushColor));
            }
        }

        public AutoColor(System.Drawing.Color color) { SetColor(color); }

        public AutoColor(System.Windows.Media.Color color) { SetColor(color); }

        private void SetColor(System.Drawing.Color color)
        {
            _DrawingColor = color;
        }

        private void SetColor(System.Windows.Media.Color color)
        {
            _DrawingColor = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private void SetColor(System.Windows.Media.Brush color)
        {
            // Only a SolidColorBrush can be stored: any other Brush makes this cast throw
            // InvalidCastException, and a null brush fails when .Color is read.
            SetColor(((SolidColorBrush)color).Color);
        }

        private void SetColor(System.Windows.Media.SolidColorBrush color)
        {
            SetColor(color.Color);
        }


        /// <summary>
        /// ColorTranslator.ToHtml leaves out the alpha channel and may return a color name instead
        /// of a hex code for named Drawing colors.
        /// </summary>
        public string GetHexColor() { return System.Drawing.ColorTranslator.ToHtml(_DrawingColor); }


        /// <summary>
        /// Packs the channels as 0xAARRGGBB, so opaque red (A 255, R 255, G 0, B 0) gives -65536 as
        /// a signed int.
        /// </summary>
        public int GetArgb() { return _DrawingColor.ToArgb(); }


        private System.Windows.Media.Color GetMediaColor() { return System.Windows.Media.Color.FromArgb(_DrawingColor.A, _DrawingColor.R, _DrawingColor.G, _DrawingColor.B); }

        private System.Drawing.Color GetDrawingColor() { return _DrawingColor; }


        private System.Windows.Media.Brush GetBrushColor() { return _DrawingColor.ToBrushesColor(); }

        private System.Windows.Media.SolidColorBrush GetSolidBrushColor() { return new System.Windows.Media.SolidColorBrush(GetMediaColor()); }


        public static implicit operator System.Windows.Media.Color(AutoColor color) { return color.GetMediaColor(); }

        public static implicit operator System.Drawing.Color(AutoColor color) { return color.GetDrawingColor(); }

        public static implicit operator System.Windows.Media.SolidColorBrush(AutoColor color) { return new System.Windows.Media.SolidColorBrush(color.GetMediaColor()); }

    }
}
