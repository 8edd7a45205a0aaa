namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Supplies the styling of the colour indicator view and receives every click on its swatches.
    /// </summary>
    public interface IColorIndicatorBridge : IFrameworkObjectBridge
    {
        // ColorIndicatorView
        float BorderWidth { get; }
        bool CircularSwatch { get; }
        bool HasSecondaryColor { get; }
        bool HasSwitchColorsButton { get; }
        bool IsPrimaryColorFocused { get; }
        string SwitchButtonImagePath { get; }
        float ActiveStrokeWidth { get; }
        float InactiveStrokeWidth { get; }
        string PrimaryColorTooltip { get; }
        string SecondaryColorTooltip { get; }

        // The following is for all mouse clicks on the View.
        void notify_PrimaryColorClick();
        void notify_SecondaryColorClick();
        void notify_PrimaryColorDoubleClick();
        void notify_SecondaryColorDoubleClick();
        void notify_SwitchSwatchesClick();
        
    }
}
