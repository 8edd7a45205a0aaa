namespace Cyrofen.Painter.Framework.Win.Assembly
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Cyrofen.Painter.Framework.Win.Assembly.Utility;

    /// <summary>
    /// The palette that holds tab groups, stacked as the bridge's orientation says. Tabs and whole
    /// groups can be dropped on it.
    /// </summary>
    public class DockPalette : StackPanel, IChildContainer
    {
        #region Constructors

        public DockPalette(IFrameworkObjectBridge inBridge)
        {
            mBridge = inBridge as IDockPaletteBridge;

            this.Orientation = mBridge.IsHorizontalOrientation ? Orientation.Horizontal : Orientation.Vertical;
            this.Background = new SolidColorBrush(mBridge.MyBackgroundColor);

            this.AllowDrop = true;
            this.SetValue(TabDragDropHelper.IsTabDropTargetProperty, true);
            this.SetValue(TabGroupDragDropHelper.IsTabGroupDropTargetProperty, true);

            FrameworkDataBindingHelper.InitializeBindings(this, mBridge);
        }
        #endregion

        #region Methods

        public bool IsHorizontalOrientation
        {
            get { return mBridge.IsHorizontalOrientation; }
        }

        /// <summary>
        /// The last child, where a group dropped on the palette goes after; null when empty.
        /// </summary>
        public UIElement GetLastVisualChild()
        {
            return (Children.Count > 0) ? Children[Children.Count - 1] : null;
        }

        public void moveAndSize(long inX, long inY, long inWidth, long inHeight)
        {
            //Set the position of the control
            Canvas.SetLeft(this, inX);
            Canvas.SetTop(this, inY);

            //If the width and height are larger than -1, set the size
            if (inWidth >= 0 && inHeight >= 0)
            {
                this.Width = inWidth;
                this.Height = inHeight;
            }//if
        }//moveAndSize
        #endregion

        #region IChildContainer implementation

        public void AddChild(UIElement child)
        {
            Children.Add(child);
        }

        public void RemoveChild(UIElement child)
        {
            Children.Remove(child);
        }

        public int ChildCount
        {
            get { return Children.Count; }
        }

        public UIElement GetChild(int index)
        {
            return Children[index];
        }
        #endregion

        #region Members
        protected IDockPaletteBridge mBridge;
        #endregion
    }
}
