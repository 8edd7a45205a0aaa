using System.Windows;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Tab data and drop targets are passed as plain objects and are compared by the core.
    /// </summary>
    public interface ITabControlBridge : IFrameworkObjectBridge
    {
        Point CursorOffset { get; set; }
        bool SupportsDragDrop { get; }
        void CloseTabItem(object tabData);
        void CollapseTabItem(object tabData);
        /// <summary>
        /// These checks let the view confirm with the core that a drop is allowed before it calls
        /// the matching TabDropped method.
        /// </summary>
        bool CanDropTab(object dragged, object dropped);
        bool CanDropTabGroup(object dragged, object dropped);
        void TabDroppedAtPoint(object dragged, Point point, bool withAltKeyPressed);
        void TabDroppedBeforeTab(object dragged, object dropped);
        void TabDroppedAfterTab(object dragged, object dropped);
        void TabDroppedBeforeTabControl(object draggedTab, object droppedTabControl);
        void TabDroppedAfterTabControl(object draggedTab, object droppedTabControl);
    }
}
