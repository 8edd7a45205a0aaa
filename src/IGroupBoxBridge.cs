using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Supplies the styling of a group box and takes the drop notifications when palettes are
    /// docked.
    /// </summary>
    public interface IGroupBoxBridge : IFrameworkObjectBridge
    {
        //properties used to style a group box
        Brush BorderBrush { get; }
        Brush BackgroundBrush { get; }
        Thickness BorderThickness { get; }
        CornerRadius CornerRadius { get; }
        Thickness Padding { get;}
        Color GrabbersGradientInsideDockedGroupBoxStartColor { get; }
        Color GrabbersGradientInsideDockedGroupBoxEndColor { get; }
        Color ThinBorderColor { get; }

        // Docking Palettes methods
        void DroppedAtPoint(Point point, bool withAltKeyPressed);
        /// <summary>
        /// When a group box is dropped beside another one, the core is told which group box it now
        /// sits before or after.
        /// </summary>
        void DroppedBeforeGroupBox(IGroupBoxBridge before);
        void DroppedAfterGroupBox(IGroupBoxBridge after);
        bool IsValidDockArea(DockingArea dockArea);
        bool IsDockedInHorizontalOrientation();

    }
}
