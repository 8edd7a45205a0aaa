namespace Cyrofen.Painter.Framework.Win.Assembly.Utility.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// Builds drag cursors from WPF images through Win32 icons.
    /// </summary>
    public static class CursorUtility
    {
        /// <summary>
        /// The mark drawn on a cursor to tell what kind of item it carries.
        /// </summary>
        public enum Badge
        {
            CustomPalette
        }

        [DllImport("user32.dll")]
        private static extern nint CreateIconIndirect(ref IconInfo iconInfo);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(nint icon);

        [DllImport("gdi32.dll")]
        private static extern nint CreateBitmap(int width, int height, uint planes, uint bitsPerPixel, byte[] bits);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(nint bitmap);

        /// <summary>
        /// Owns the icon behind a cursor, so that disposing the cursor destroys the icon.
        /// </summary>
        private class IconHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            public IconHandle(nint icon)
                : base(true)
            {
                SetHandle(icon);
            }

            protected override bool ReleaseHandle()
            {
                return DestroyIcon(handle);
            }
        }

        /// <summary>
        /// A size by size cursor showing the image scaled to fit (nothing for a null image) and
        /// the badge's mark, a plus in a circle at the lower right, with its hotspot at
        /// (hotspot, hotspot).
        /// </summary>
        public static Cursor CreateCustomPaletteCursor(BitmapFrame image, int size, int hotspot, Badge badge)
        {
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                if (image != null)
                {
                    double scale = Math.Min((double)size / image.PixelWidth, (double)size / image.PixelHeight);
                    context.DrawImage(image, new Rect(0, 0, image.PixelWidth * scale, image.PixelHeight * scale));
                }

                if (badge == Badge.CustomPalette)
                {
                    double radius = size / 6.0;
                    Point center = new Point(size - radius - 1, size - radius - 1);
                    Pen pen = new Pen(Brushes.Black, 1);
                    context.DrawEllipse(Brushes.White, pen, center, radius, radius);
                    context.DrawLine(pen, new Point(center.X - radius / 2, center.Y), new Point(center.X + radius / 2, center.Y));
                    context.DrawLine(pen, new Point(center.X, center.Y - radius / 2), new Point(center.X, center.Y + radius / 2));
                }
            }

            RenderTargetBitmap rendered = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Pbgra32);
            rendered.Render(visual);
            byte[] pixels = new byte[size * size * 4];
            new FormatConvertedBitmap(rendered, PixelFormats.Bgra32, null, 0).CopyPixels(pixels, size * 4, 0);

            IconInfo iconInfo = new IconInfo();
            iconInfo.fIcon = false;
            iconInfo.xHotspot = hotspot;
            iconInfo.yHotspot = hotspot;
            // The mask is all zeros (its rows are padded to 16 bits): the colour bitmap's alpha
            // says what shows.
            iconInfo.hbmMask = CreateBitmap(size, size, 1, 1, new byte[(size + 15) / 16 * 2 * size]);
            iconInfo.hbmColor = CreateBitmap(size, size, 1, 32, pixels);
            nint icon = CreateIconIndirect(ref iconInfo);

            // The icon holds its own copies of the bitmaps.
            DeleteObject(iconInfo.hbmMask);
            DeleteObject(iconInfo.hbmColor);

            return CursorInteropHelper.Create(new IconHandle(icon));
        }
    }
}
