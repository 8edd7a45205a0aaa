using System.Windows.Interop;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// A palette that also exposes its HwndSource, the native window that hosts its WPF content.
    /// </summary>
    public interface IDockPaletteBridge : IPaletteBridge
    {
        HwndSource HwndSource { get; }
        
    }
}
