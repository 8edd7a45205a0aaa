namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// A static image that also takes mouse input; coordinates are whole units inside the control.
    /// </summary>
    public interface IActiveImageBridge : IStaticImageBridge
    {
        /// <summary>
        /// Returns true when the image should capture the mouse, so that drags and the release
        /// are forwarded too.
        /// </summary>
        bool MouseDown(int x, int y);
        void MouseDrag(int x, int y);
        void MouseUp();
    }
}
