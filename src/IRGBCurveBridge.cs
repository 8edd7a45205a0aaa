namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Each curve line and the colour selection is held as a string.
    /// </summary>
    public interface IRGBCurveBridge : IFrameworkObjectBridge
    {
        string RedLine { get; set; }
        string GreenLine { get; set; }
        string BlueLine { get; set; }
        string GrayLine { get; set; }
        string ColorSelect { get; set; }
        
        void PickCurveLine(int x, int y);
        void OnMouseDrag(int x, int y);
    }
}
