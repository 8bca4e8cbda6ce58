using PMM2.WPF.ColorPicker;
using SkiaSharp;
using Xunit;

namespace PMM2.WPF.Tests
{
    /// <summary>
    /// ColorPickerPopup picks the swatch whose ColorPick is touched by the click.
    /// </summary>
    public class ColorPickTests
    {
        [Fact]
        public void OnlyPointsStrictlyInsideTheSwatchTouchIt()
        {
            var pick = new ColorPick("#FF0000") { Radius = 20, Position = new SKPoint(20, 20) };

            Assert.True(pick.IsTouched(new SKPoint(25, 25)));
            Assert.False(pick.IsTouched(new SKPoint(32, 36)));   // 12² + 16² = 20²: on the edge
        }
    }
}
