namespace Cyrofen.Painter.Framework.Win.Assembly.Utility
{
    /// <summary>
    /// Marks a window whose content can be the source of an adorned drag; it has no members.
    /// </summary>
    public interface IAdornerDragSource
    {
    }
}
