using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// The label text colour is read through a method so the core can return a different colour
    /// when the label is disabled.
    /// </summary>
    public interface ILabelBridge : IFrameworkObjectBridge
    {
        void onClick();
        
        //properties used to style a label
        Color getDisabledOrEnabledTextColor();
        Color InitTextColor { get; }
    }
}
