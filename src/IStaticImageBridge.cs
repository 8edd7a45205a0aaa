namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Gives the scaling mode and border option for a static image.
    /// </summary>
    public interface IStaticImageBridge : IFrameworkObjectBridge
    {
        ImageScaleOptions ScalingMode { get; }
        bool HasBorder { get; }
    }
}
