namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Exposes the tree to display and reports double clicks by index.
    /// </summary>
    public interface ITreeViewBridge : IFrameworkObjectBridge
    {
        TreeNode Tree { get; }

        void onDoubleClick(int inIndex);
    }
}
