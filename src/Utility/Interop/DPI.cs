namespace Cyrofen.Painter.Framework.Win.Assembly.Utility.Interop
{
    using System.Runtime.InteropServices;
    using System.Windows;

    /// <summary>
    /// Converts screen positions from device pixels into the device-independent units that WPF
    /// uses, at the system DPI.
    /// </summary>
    public class DPI
    {
        public static readonly DPI instance = new DPI();

        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        private static extern bool NativeGetCursorPos(out POINT point);

        [DllImport("user32.dll")]
        private static extern uint GetDpiForSystem();

        private DPI()
        {
        }

        /// <summary>
        /// The cursor position on the screen in device-independent units: the pixel position
        /// divided by the system DPI over 96.
        /// </summary>
        public Point GetCursorPos()
        {
            POINT point;
            NativeGetCursorPos(out point);
            double scale = GetDpiForSystem() / 96.0;
            return new Point(point.X / scale, point.Y / scale);
        }
    }
}
