namespace Cyrofen.Painter.Framework.Win.Assembly.Documents
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Thumbnail of a BGRA32 pixel buffer handed over by the core, read as ActiveImage reads its
    /// buffer: 4 bytes a pixel, rows of width * 4 bytes.
    /// </summary>
    public class ImageBufferThumbnail
    {
        public ImageBufferThumbnail(IntPtr pixels, int width, int height)
        {
            // A null pointer or zero size gives a blank 1x1 bitmap, as in ActiveImage.
            if (pixels == IntPtr.Zero || width == 0 || height == 0)
            {
                Source = new WriteableBitmap(1, 1, 96, 96, PixelFormats.Bgra32, null);
                return;
            }

            WriteableBitmap bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgra32, null);
            bitmap.WritePixels(new Int32Rect(0, 0, width, height), pixels, width * height * 4, width * 4);
            Source = bitmap;
        }

        public ImageSource Source { get; private set; }
    }
}
