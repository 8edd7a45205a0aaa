namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// The Is...Handled queries let the view ask the core whether it handles a given mouse action
    /// itself.
    /// </summary>
    public interface IImageButtonBridge : IFrameworkObjectBridge
    {
        void mouseDown();
        void mouseUp();
        void mouseDoubleClicked();
        void rightMouseDown();
        void rightMouseUp();
        void mouseEntered();
        void mouseExited();
        void timerDidFire();
        bool isFlyoutButton();
        bool IsLeftButtonDownHandled();
        bool IsLeftButtonHoldHandled();
        bool IsRightButtonDownHandled();
        bool IsClickHandled();
    }
}
