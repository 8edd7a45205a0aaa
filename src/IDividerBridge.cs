using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Gives the divider view its orientation, style, stroke width and colours.
    /// </summary>
    public interface IDividerBridge : IFrameworkObjectBridge
    {
        // DividerView
        DividerOrientationType OrientationType { get; }
        DividerStyleType StyleType { get; }
        float StrokeWidth { get; }

        Color LineColor { get; }
        Color GripColor { get; }
        
        
    }
}
