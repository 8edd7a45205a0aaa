using System.Windows;


namespace Cyrofen.Painter.Framework.Win.Assembly
{
    // All Widget bridges must inherit this interface.
    public interface IFrameworkObjectBridge
    {
        long X { get; set; }
        long Y { get; set; }
        long FrameworkWidth { get; set; }
        long FrameworkHeight { get; set; }
        string Caption { get; set; }
        object ToolTip { get; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        void show();
        void hide();
        UIElement getElement();
        void create();
        void moveAndSize(long inX, long inY, long inWidth, long inHeight);
    }
}
