namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Called when the simple button is clicked.
    /// </summary>
    public interface ISimpleButtonBridge : IFrameworkObjectBridge
    {
        void onClick();
    }
}
