/*
 * Shows a BGRA pixel buffer supplied by the bridge as a WPF image placed on a canvas, and turns
 * mouse input into bridge calls. The constructor casts the bridge and sets up bindings.
 * setImageBuffer then sets the stretch from the bridge's scaling mode and copies each frame into
 * one reused WriteableBitmap. A press asks the bridge whether to capture the mouse; while
 * captured, moves are sent as drags, and the release ends the drag and frees capture.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Cyrofen.Painter.Framework.Win.Assembly.Utility;

namespace Cyrofen.Painter.Framework.Win.Assembly {
  public class ActiveImage : Image {
    protected IActiveImageBridge mBridge;
    protected WriteableBitmap mWritableSource;

    public ActiveImage(IFrameworkObjectBridge inBridge) {
      mBridge = inBridge as IActiveImageBridge;
      FrameworkDataBindingHelper.InitializeBindings(this, mBridge);
    }

    public void moveAndSize(long inX, long inY, long inWidth, long inHeight) {
      Canvas.SetLeft(this, inX);
      Canvas.SetTop(this, inY);
      // A negative width or height moves the image without resizing it.
      if (inWidth >= 0 && inHeight >= 0) {
        Width = inWidth;
        Height = inHeight;
        InvalidateVisual();
      }
    }

    public void setImageBuffer(System.IntPtr ptr, int x, int y, int width, int height) {
      switch (mBridge.ScalingMode) {
        case ImageScaleOptions.ImageScaleFirst:
          Stretch = Stretch.None;
          break;
        case ImageScaleOptions.ImageScaleProportionally:
          Stretch = Stretch.Uniform;
          // this option maintains aspect ratio and scales large image to a control
          StretchDirection = StretchDirection.Both;
          break;
        case ImageScaleOptions.ImageScaleIndependently:
          Stretch = Stretch.Fill;
          StretchDirection = StretchDirection.Both;
          break;
      }
      // With no buffer or a zero dimension, a 1x1 blank bitmap replaces the old image and nothing
      // is copied.
      if (ptr == System.IntPtr.Zero || width == 0 || height == 0) {
        mWritableSource = new WriteableBitmap(1, 1, 96, 96, PixelFormats.Bgra32, null);
        Source = mWritableSource;
        return;
      }

      // The bitmap is reallocated only when the frame size changes, so frames of the same size
      // reuse it.
      if (mWritableSource == null || width != mWritableSource.Width || height != mWritableSource.Height) {
        mWritableSource = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgra32, null);
        Source = mWritableSource;
      }
      var rect = new System.Windows.Int32Rect(0, 0, width, height);
      // Rows are tightly packed at 4 bytes per pixel, so a 100x50 frame has a 400-byte stride and
      // 20000 bytes in all.
      int buffer_size = width * height * 4;

      mWritableSource.WritePixels(rect, ptr, buffer_size, width * 4);
    }

    protected override void OnMouseDown(MouseButtonEventArgs e) {
      base.OnMouseDown(e);
      if (!IsEnabled)
        return;

      System.Windows.Point position = e.GetPosition(this);
      bool shouldCapture = mBridge.MouseDown((int)position.X, (int)position.Y);

      // Capture keeps move and up events coming to this image even after the pointer leaves it,
      // and the move and up handlers act only while it is held.
      if (shouldCapture && Mouse.Captured != this) {
        Mouse.Capture(this, CaptureMode.Element);
      }

      return;
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      base.OnMouseMove(e);

      if (!IsEnabled)
        return;

      if (Mouse.Captured == this) {
        System.Windows.Point position = e.GetPosition(this);
        mBridge.MouseDrag((int)position.X, (int)position.Y);
      }
    }

    protected override void OnMouseUp(MouseButtonEventArgs e) {
      base.OnMouseUp(e);

      if (!IsEnabled)
        return;

      if (Mouse.Captured == this) {
        mBridge.MouseUp();
        Mouse.Capture(this, CaptureMode.None);
      }
    }
  }
}
