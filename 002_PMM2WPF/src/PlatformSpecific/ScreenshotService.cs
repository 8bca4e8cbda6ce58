/*
 * Produces PNG bytes in two ways. CapturePrimaryScreen copies the whole primary screen through
 * GDI, after converting WPF device-independent sizes to physical pixels with the main window's
 * device transform. CaptureUI_Element renders a WPF visual into a bitmap at a fixed 96 DPI.
 */
using PMM2.WPF.Interfaces;
using System.IO;
using System.Linq;
using System.Windows;

namespace PMM2.WPF.PlatformSpecific
{
    internal class ScreenshotService : IScreenshotService
    {
        public byte[] CapturePrimaryScreen()
        {
            byte[] ret;

            // The main window must already be shown, because PresentationSource.FromVisual needs
            // it attached to a presentation source to supply the DPI transform.
            var app = System.Windows.Application.Current as App;
            var parentWindow = app.MainWindow;

            double dpiWidthFactor;
            double dpiHeightFactor;

            var source = System.Windows.PresentationSource.FromVisual(parentWindow);

            var matrix = source.CompositionTarget.TransformToDevice;
            // M11 and M22 are the horizontal and vertical DIP-to-pixel scales. At 150% scaling M11
            // is 1.5, so a 1280-unit-wide screen becomes a 1920-pixel bitmap.
            dpiWidthFactor = matrix.M11;
            dpiHeightFactor = matrix.M22;

            System.Drawing.Size finalsize = new System.Drawing.Size();
            // The (int) casts truncate any fractional pixel.
            finalsize.Height = (int)(SystemParameters.PrimaryScreenHeight * dpiHeightFactor);
            using (System.Drawing.Bitmap screenshot =
                new System.Drawing.Bitmap((int)(SystemParameters.PrimaryScreenWidth * dpiWidthFactor),
                                          finalsize.Height))
            {
                using (System.Drawing.Graphics screenGraph = System.Drawing.Graphics.FromImage(screenshot))
                {
                    //Take a picture of the screen.
                    screenGraph.CopyFromScreen(0, 0, 0, 0, screenshot.Size);

                    //Save it in a stream and then return the data byte  []
                    using (var stream = new MemoryStream())
                    {
                        screenshot.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        ret = stream.ToArray();
                    }
                }
            }

            return ret;
        }


        public byte[] CaptureUI_Element(System.Windows.Media.Visual uiElement, double width, double heigth)
        {
            // At 96 DPI one unit maps to one pixel, so the output is not scaled up on high-DPI
            // displays. Width and height are truncated, and any part of the visual beyond them is
            // cut off.
            var renderTargetBitmap = new System.Windows.Media.Imaging.RenderTargetBitmap((int)width, (int)heigth, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
            renderTargetBitmap.Render(uiElement);

            var pngImage = new System.Windows.Media.Imaging.PngBitmapEncoder();
            pngImage.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(renderTargetBitmap));

            byte[] ret;
            using (MemoryStream stream = new MemoryStream())
            {
                pngImage.Save(stream);
                ret = stream.ToArray();
            }
            return ret;
        }
    }
}
