using System.Collections.Generic;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public interface IListBoxBridge : IFrameworkObjectBridge
    {
        List<string> Items { get; }
        void notifySelectionChanged(int inIndex);
        void onDoubleClick();
        void onRightClick();
    }
}
