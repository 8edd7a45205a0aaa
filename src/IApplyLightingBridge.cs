namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for the lighting editor: the view reports each gesture on a light, named by the
    /// light's id, and the core sends the new lights back through setUIContent.
    /// </summary>
    public interface IApplyLightingBridge : IFrameworkObjectBridge
    {
        void onControlAdd(double x, double y);
        void onControlSelected(int id);
        void onControlMove(double x, double y, int id);
        void onControlRotate(double x, double y, int id);
        void onControlDelete(int id);
    }
}
