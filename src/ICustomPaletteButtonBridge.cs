using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for a button on a custom palette, which can also be dragged to a new screen position.
    /// </summary>
    public interface ICustomPaletteButtonBridge : IFrameworkObjectBridge
    {
        bool IsHovering { get; }
        
        int BadgeNumber { get; }
        bool IsCommandButton { get; }
        int SpanSize { get; }
        int NumSpans { get; }
        
        void mouseDown();
        void mouseUp();
        void mouseEntered();
        void mouseExited();
        void rightClick();
        void moveCustomPaletteButton(Point inScreenLocation);
    }
}
