namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Supplies the colours and the scale and power values used to draw the pressure curve.
    /// </summary>
    public interface IPressureCurveBridge : IFrameworkObjectBridge
    {
        // PressureCurve specific.
        uint BackgroundColor { get; }
        uint AxisColor { get; }
        float Scale { get; }
        float Power { get; }
    }
}
