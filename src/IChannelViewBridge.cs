namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using Documents;

    /// <summary>
    /// Items are addressed by native handle values rather than by list position, so an ID stays
    /// valid when the list is reordered.
    /// </summary>
    public interface IChannelViewBridge : IFrameworkObjectBridge
    {
        string GetItemName(nint itemID);
        void SetItemName(nint itemID, string newName);
        ImageBufferThumbnail GetImage(nint itemID);

        int SelectedIndex { get; set; }
        bool IsVisible(nint itemID);
        void SetVisible(nint itemID, bool visible);
        void SetSelected(nint itemID, bool visible);
    }
}
