using Cyrofen.Painter.Framework.Win.Assembly.CustomControls;
using Cyrofen.Painter.Framework.Win.Assembly.Utility;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for the layer list; each item is addressed by a native handle ID and has visibility,
    /// lock, selection, expansion and mask state.
    /// </summary>
    public interface ILayerViewBridge : IFrameworkObjectBridge
    {
        // Begin LayerView methods
        LayerViewCollection Children { get; }
        string GetItemName(nint itemID);
        void SetItemName(nint itemID, string newName);
        bool GetItemVisible(nint itemID);
        void SetItemVisible(nint itemID, bool newVisibility);
        bool GetItemLocked(nint itemID);
        void SetItemLocked(nint itemID, bool newLocked);
        bool GetItemSelected(nint itemID);
        /// <summary>
        /// extendSelection tells the core whether to add the item to the current selection instead
        /// of replacing it.
        /// </summary>
        void SetItemSelected(nint itemID, bool newSelected, bool extendSelection);
        bool GetItemIsFloater(nint itemID);
        bool GetItemExpanded(nint itemID);
        void SetItemExpanded(nint itemID, bool newExpanded);
        bool GetItemHasLayerMask(nint itemID);
        bool LayerMaskHasFocus(nint itemID);
        LayerType GetLayerType(nint itemID);
        long GetItemIndentationLevel(nint itemID);
        /// <summary>
        /// setLayerMask tells the core whether focus goes to the layer's mask rather than to the
        /// layer itself.
        /// </summary>
        void SetFocusedItem(nint itemID, bool setLayerMask);
        bool GetLayerMaskDisabled(nint itemID);
        void ShowLayerMaskOptions(System.Windows.Input.MouseEventArgs eArgs);
        void ShowAttributesDialogFor(nint itemID);
        void LayerContentSelectAll();
        void LayerContentSelectFor(nint itemID);
        void LayerContentSelectAddFor(nint itemID);
        void LayerContentSelectSubtractFor(nint itemID);
        void LayerContentSelectIntersectFor(nint itemID);
        /// <summary>
        /// insertionPoint says where the source item goes relative to the drop target.
        /// </summary>
        void DoDragDrop(LayerViewItemViewModel dragSource, LayerViewItemViewModel dropTarget, 
            AbstractDragDropHelper<TreeListItem>.DropInsertionPoint     insertionPoint);
        ImageBufferThumbnail GetItemThumbnail(nint itemID, bool getLayerMask);
        /// <summary>
        /// These checks let the view ask the core whether the active tool and the document will
        /// accept a selection change before it makes one.
        /// </summary>
        bool ToolWillAcceptLayerSelectionChange();
        bool DocumentWillAcceptLayerSelectionExtension(nint itemID);
        // End LayerView methods
    }
}
