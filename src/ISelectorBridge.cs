using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for a selector control that opens a flyout and accepts drops at a screen position.
    /// </summary>
    public interface ISelectorBridge : IFrameworkObjectBridge
    {
        void showFlyout();
        void drop(Point inScreenLocation);
        float CornerRadius { get; }
        void gotFocus();
        void lostFocus();
        Color disabledColor { get; }
        Color selectedColor { get; }
        Color hoverColor { get; }

    }
}
