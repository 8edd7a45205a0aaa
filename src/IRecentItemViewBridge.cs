using System;
using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// A library view that also supplies primary and secondary images for recently used items.
    /// </summary>
    public interface IRecentItemViewBridge : ILibraryViewBridge
    {
        ImageSource GetPrimaryImage(nint itemID);
        ImageSource GetSecondaryImage(nint itemID);
        void DragItem(string source, Point inScreenLocation);
        Color PaletteBackgroundColor { get; }
        Color ImageBackgroundColor { get; }

    }
}
