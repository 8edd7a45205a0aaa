using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for a dockable panel whose height can be resized by a delta.
    /// </summary>
    public interface IPanelBridge : IFrameworkObjectBridge
    {
        bool isValidDockArea(DockingArea area);

        bool isHeightResizable { get; }

        void resizeHeight(double inDelta);

        Color GripColor { get; }
        Brush BackgroundBrush { get; }
        bool isCloseable { get; }
        
        
    }
}
