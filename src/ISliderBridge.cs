namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Min, Max and Step describe the slider's range; setPreviewValue sends a value while the
    /// slider is being dragged, and setValue sends the value to commit.
    /// </summary>
    public interface ISliderBridge : IFrameworkObjectBridge
    {
        // Public properties.
        bool IsLive { get; }
        bool IsDiscrete { get; }
        bool HasTicks { get; }
        double Min { get; }
        double Max { get; }
        double Step { get; }
        bool IsFilled { get; }

        // Value handling.
        void setValue(double inValue);
        void setPreviewValue(double inValue);
    }
}
