using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Lets a view add, remove and enumerate WPF child elements; GetChild takes an index from zero
    /// to ChildCount minus one.
    /// </summary>
    public interface IChildContainer
    {
        void AddChild(UIElement child);
        void RemoveChild(UIElement child);
        int ChildCount { get; }
        UIElement GetChild(int index);
    }
}
