using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Supplies palette window capabilities and styling, and receives notifications when the
    /// palette moves, resizes or changes modifier state.
    /// </summary>
    public interface IPaletteBridge : IFrameworkObjectBridge
    {
        bool IsHorizontalOrientation { get; }
        bool HasCloseButton { get; }
        bool IsMoveable { get; }
        bool IsResizeable { get; }
        bool HasWindowChrome { get; }
        bool SupportsDragDrop { get; }
        bool SupportsSnapping { get; }
        bool SupportsDocking { get; }

        DockingArea LogicalDockingPositions { get; }

        Color MyBackgroundColor { get; }
        int MyExtraPadding { get; }
        float CornerRadius { get; }
        Color PalettesGrabbersGradientStartColor { get; }
        Color PalettesGrabbersGradientEndColor { get; }
        Color FlyoutBackgroundColor { get; }

        /// <summary>
        /// LastPressedKey is passed by ref, so the core can change it; vKeyID carries the virtual
        /// key code.
        /// </summary>
        void SendKeyToApp(ref Key LastPressedKey, int vKeyID);

        void notifyModifierChanged();
        /// <summary>
        /// The view calls isValidSize before it accepts a new width and height.
        /// </summary>
        bool isValidSize(double inWidth, double inHeight);
        bool notifyLocationChanged();
        void notifyResizeComplete();
        
        bool isDockableAtPosition(DockingArea dockingArea);
    }
}
