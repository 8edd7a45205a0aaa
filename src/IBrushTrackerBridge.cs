using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge between the brush tracking view and the native core; the view reports pointer input
    /// here and reads its display settings back.
    /// </summary>
    public interface IBrushTrackerBridge : IFrameworkObjectBridge
    {
        // BrushTrackerView
        bool IsRTSEnabled { get; }
        nint HostedHWND { set; }
        Rect TrackingRegion { set; }
        uint BackgroundColor { get; }
        string LabelText { get; }

        /// <summary>
        /// Mouse events pass coordinates as doubles plus an int timestamp so the core can order and
        /// time the samples of one stroke.
        /// </summary>
        void MouseDown(double nX, double nY, int timestamp);
        void MouseDrag(double nX, double mY, int timestamp);
        void MouseUp(double nX, double nY, int timestamp);

    }
}
