namespace Cyrofen.Painter.Framework.Win.Assembly.Utility.Interop
{
    /// <summary>
    /// System cursor ID for the standard arrow cursor.
    /// </summary>
    public enum IDC : uint
    {
        ARROW       = 32512,
    }

    /// <summary>
    /// Field order and types follow the Win32 ICONINFO layout, so they must not be reordered.
    /// </summary>
    public struct IconInfo
    {
        public bool fIcon;
        public int xHotspot;
        public int yHotspot;
        public nint hbmMask;
        public nint hbmColor;
    }
}
