namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using Documents;

    /// <summary>
    /// Items are addressed by native handle values, in the same way as in the channel view.
    /// </summary>
    public interface IImageListViewBridge : IFrameworkObjectBridge
    {
        string GetItemName(nint itemID);
        void SetItemName(nint itemID, string newName);
        ImageBufferThumbnail GetImage(nint itemID);
        int SelectedIndex { get; set; }
        void SetSelected(nint itemID, bool visible);
    }
}
