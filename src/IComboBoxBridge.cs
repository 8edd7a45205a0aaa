using System.Collections.Generic;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Items and ItemsEnabled are parallel lists, so the same index in each refers to the same
    /// entry.
    /// </summary>
    public interface IComboBoxBridge : IFrameworkObjectBridge
    {
        List<string> Items { get; }
        List<bool> ItemsEnabled { get; }
        
        void notifySelectionChanged(int inIndex);
        void setAppFocus();
    }
}
