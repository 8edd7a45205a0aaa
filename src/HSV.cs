namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// A colour as hue, saturation and value, as the colour wheel bridge gives its primary colour.
    /// </summary>
    public struct HSV
    {
        public double H;
        public double S;
        public double V;
    }
}
