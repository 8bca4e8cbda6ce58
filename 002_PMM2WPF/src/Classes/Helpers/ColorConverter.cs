/*
 * Extension methods that convert a System.Drawing.Color to a WPF Media color with the same ARGB
 * channels, or wrap it in a new SolidColorBrush.
 */
namespace PMM2.WPF.Classes.Helpers
{
    public static class ColorConverter
    {
        public static System.Windows.Media.Color ToMediaColor(this System.Drawing.Color color) { return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B); }

        public static System.Windows.Media.Brush ToBrushesColor(this System.Drawing.Color color) { return new System.Windows.Media.SolidColorBrush(color.ToMediaColor()); }
    } 
}
