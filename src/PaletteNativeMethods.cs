using System.Runtime.InteropServices;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// P/Invoke declarations used to set the background brush of a palette window class.
    /// </summary>
    internal static class PaletteNativeMethods
    {
    
        /// <summary>
        /// This index selects the background brush slot when passed to SetClassLongPtr.
        /// </summary>
        internal const int GCL_HBRBACKGROUND = -10;
        internal const int COLOR_WINDOW = 5;

        /// <summary>
        /// The entry point is the pointer-sized SetClassLongPtr, which is the export in 64-bit
        /// user32.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetClassLongPtr")]
        internal static extern nint SetClassLongPtr64(nint hWnd, int nIndex, nint dwNewLong);

        [DllImport("user32.dll")]
        internal static extern nint GetSysColorBrush(int nIndex);
    }
}
