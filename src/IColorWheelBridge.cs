using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for the colour wheel: the view forwards mouse input and asks the core to render the
    /// hue ring and the triangle.
    /// </summary>
    public interface IColorWheelBridge : IFrameworkObjectBridge
    {
        /// <summary>
        /// The mouse calls return a bool that the view can use to decide whether the input changed
        /// anything.
        /// </summary>
        bool MouseDown(int nX, int nY);
        bool MouseDrag(int nX, int nY);
        bool MouseUp();

        void RenderRing();
        void RenderTriangle();
        void RenderGrayRing();
        void RenderGrayTriangle();
        bool HueChanged();
        /// <summary>
        /// Both offsets are passed by ref, so the core writes back a point moved to lie inside the
        /// triangle.
        /// </summary>
        void ClampToTriangle(ref float fXOffset, ref float fYOffset);

        /// <summary>
        /// PtA, PtB and PtC are the corners of the triangle that ClampToTriangle keeps the
        /// selection inside.
        /// </summary>
        Point PtA { get; }
        Point PtB { get; }
        Point PtC { get; }
        
        Color BackgroundColor { get; }
        Color BorderColor { get; }
        Color SelectionColor { get; }
        Color PrimaryColorRGB { get; }
        Color GrayColor { get; }
        
        HSV PrimaryColorHSV { get; }
        
        bool IsColorRendering { get; }
        
        // ColorWheelView
        double CHRadius { get; }
        int Diameter { get; set; }
        double MinRad { get; }
        double MaxRad { get; }
        double Thickness { get; }
        float BorderWidth { get; }
        double Center { get; }
        double Sweep { get; }
        int CenterX { get; }
        int CenterY { get; }
        double HalfEdge { get; }
        double Tan { get; }
        double PenWidth { get; }
        bool IsPreviewShowing { get; }

    }
}
