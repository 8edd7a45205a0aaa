using System.Windows;
using System.Windows.Media;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    /// <summary>
    /// Bridge for a library view; items are addressed either by index or by native handle ID,
    /// depending on the member.
    /// </summary>
    public interface ILibraryViewBridge : IFrameworkObjectBridge
    {
        int SelectedIndex { get; }

        string LibraryName { get; }
        
        bool DisplayAsList { get; set; }
        
        bool HoverFeedback { get; }

        bool ForceReselect { get; }

        bool IsReadOnly { get; }
        
        bool SupportsCopy { get; }

        bool SupportsCustomPalettes { get; }

        /// <summary>
        /// fireEvent controls whether the core raises its own selection event for this change.
        /// </summary>
        void notifySelectionChanged(int inIndex, bool fireEvent);

        string GetItemName(nint itemID);
        void SetItemName(nint itemID, string newName);

        string GetItemType(nint itemID);

        void SetItemVisibility(nint itemID, Visibility visibility);
        Visibility GetItemVisibility(nint itemID);

        ImageSource GetImage(nint itemID);

        void DragOutSelectedItems(string inUniqueID, Point inScreenLocation);
        void notifyDoubleClick(int inIndex);
        bool notifyCommandClick(int inIndex);
    
        /// <summary>
        /// There are two overloads, one taking a list index and one taking a native item ID, and
        /// both return the same kind of unique ID.
        /// </summary>
        string getLibraryItemUniqueId(int inIndex);
        string getLibraryItemUniqueId(nint itemID);
        /// <summary>
        /// Move and copy take unique IDs as strings and return whether the operation succeeded.
        /// </summary>
        bool moveLibraryItem(string source, string destination);
        bool copyLibraryItem(string source, string destination);
        
        /// <summary>
        /// This can be called to find out whether a brush variant can move to the target category
        /// before moveBrushVariant is attempted.
        /// </summary>
        bool brushVariantCanBeMovedToCategory(string srcVariantKey, string dstCategoryKey);
        bool moveBrushVariant(string srcVariantKey, string dstCategoryKey);
        bool copyBrushVariant(string srcVariantKey, string dstCategoryKey);
        
        void onItemHover(nint itemID);
    }
}
