/*
 * Declares the bridge interface that the clone source list talks through, and a control that shows
 * the bridge's items in a list box. The constructor takes the bridge, builds the XAML, applies the
 * framework bindings and binds the list to the bridge's Items. When the user selects an item, the
 * list passes the selection to that item, and the item forwards it to the bridge. SetSelectedIndex
 * drives the list from outside, and moveAndSize places the control on a Canvas parent.
 */
namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using Cyrofen.Painter.Framework.Win.Assembly.Utility;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    public interface ICloneSourceViewBridge : IFrameworkObjectBridge
    {
        string GetItemName(System.IntPtr itemID);
        void SetItemName(System.IntPtr itemID, string newName);
        Documents.ImageBufferThumbnail GetImage(System.IntPtr itemID);

        int SelectedIndex { get; set; }

        void SetSelected(System.IntPtr itemID, bool visible);
    }

    public partial class CloneSourceView : UserControl
    {
        protected ICloneSourceViewBridge _objectBridge;

        public CloneSourceView(IFrameworkObjectBridge bridge)
        {
            // If the object does not implement ICloneSourceViewBridge, _objectBridge is null.
            _objectBridge = bridge as ICloneSourceViewBridge;

            // This must run before lbCloneSourceView is used, because it creates the elements
            // named in XAML.
            InitializeComponent();

            FrameworkDataBindingHelper.InitializeBindings(this, _objectBridge);

            // The list shows the bridge's Items, CloneSourceItemViewModels that the core fills.
            lbCloneSourceView.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = _objectBridge, Path = new PropertyPath("Items"), Mode = BindingMode.OneWay });

            // Items is not a member of ICloneSourceViewBridge, so the binding resolves it by name
            // on the bridge's runtime type.
            lbCloneSourceView.SelectionChanged += lbCloneSourceView_SelectionChanged;
        }

        void lbCloneSourceView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CloneSourceItemViewModel item = lbCloneSourceView.SelectedItem as CloneSourceItemViewModel;

            // SelectedItem is null when the selection is cleared, so this handler only ever sends
            // SetSelected(true) and never reports a deselection.
            if (item != null)
            {
                item.SetSelected(true);
            }
        }

        public void SetSelectedIndex(int selectedIndex)
        {
            // When this changes the selection, it raises SelectionChanged, so an index set from
            // outside is also forwarded to the item's bridge.
            lbCloneSourceView.SelectedIndex = selectedIndex;
        }

        public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        {
            //Set the position of the control
            Canvas.SetLeft(this, inX);
            // The position always applies, even when the size is left alone. For example,
            // moveAndSize(10, 20, 0, 300) moves the control but keeps its size.
            Canvas.SetTop(this, inY);

            //If the width and height are larger than 0, set the size
            if (inWidth > 0 && inHeight > 0)
            {
                this.Width = inWidth;
                this.Height = inHeight;
            } //if
        }//moveAndSize
    }
}
