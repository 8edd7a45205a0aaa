namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Called by the check box view whenever its checked state changes.
    /// </summary>
    public interface ICheckBoxBridge : IFrameworkObjectBridge
    {
        // CheckBoxView
        void checkChanged(bool inValue);
    }
}
